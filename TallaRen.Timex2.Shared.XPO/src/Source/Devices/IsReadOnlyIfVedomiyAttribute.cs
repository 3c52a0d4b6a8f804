/*
 * Marker attribute with no members; only its presence on a member matters.
 */
using System;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
	public sealed class IsReadOnlyIfVedomiyAttribute : Attribute
	{
		public IsReadOnlyIfVedomiyAttribute()
		{
		}
	}
}
