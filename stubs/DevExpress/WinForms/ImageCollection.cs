// Stand-in for DevExpress.Utils.ImageCollection (DevExpress image list component).
// How far it goes: a component holding a list of images (Images with Count and indexer).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
	public class ImageCollection : Component
	{
		private readonly List<Image> images = new List<Image>();

		public List<Image> Images
		{
			get { return images; }
		}
	}
}
