// Stand-in for Chilkat.Zip (Chilkat zip component), only the members Archiving calls.
// How far it goes: the component is licensed by UnlockComponent; this stand-in knows no unlock
// code, always refuses, and stays locked, so every call that follows fails the way a locked
// component does (false, -1, null). Settings (Encryption, EncryptKeyLength, password) are kept.
namespace Chilkat
{
	public class Zip
	{
		private bool unlocked;
		private string password;

		public int Encryption { get; set; }

		public int EncryptKeyLength { get; set; }

		public bool UnlockComponent(string unlockCode)
		{
			// No unlock code is known to the stand-in: the licence check refuses every code.
			unlocked = false;
			return unlocked;
		}

		public void SetPassword(string password)
		{
			this.password = password;
		}

		public bool NewZip(string zipFileName)
		{
			return unlocked;
		}

		public bool OpenZip(string zipPath)
		{
			return unlocked;
		}

		public bool OpenFromMemory(byte[] data)
		{
			return unlocked;
		}

		public bool AppendData(string fileName, byte[] data)
		{
			return unlocked;
		}

		public byte[] WriteToMemory()
		{
			return null;
		}

		public int Unzip(string dirPath)
		{
			return -1;
		}

		public ZipEntry GetEntryByName(string entryName)
		{
			return null;
		}

		public bool CloseZip()
		{
			return unlocked;
		}
	}

	public class ZipEntry
	{
		private readonly byte[] data;

		internal ZipEntry(byte[] data)
		{
			this.data = data;
		}

		public byte[] Inflate()
		{
			return data;
		}
	}
}
