/*
 * Wraps the Chilkat Zip component to extract an archive file into a directory, and to compress or
 * extract one named entry entirely in memory with an optional password. Each method creates and
 * unlocks its own Zip instance and does its work inside try. It closes the archive in finally, so
 * the instance is closed even when a call throws.
 */
using System;
using System.Security.Cryptography;
using Chilkat;

namespace TallaRen.GalnoRen.ZalmefenCommon
{
    public static class Archiving
    {
        /// <summary>
        /// Encryption mode written to Zip.Encryption when ZipToMemory gets a password, used
        /// together with the 128-bit key length below.
        /// </summary>
        public const int AESEncriptingCode = 4;
        public const Int32 AESEncriptingKeyLength = 128;

        public static int Unzip(string archiveFilePath, string address)
        {
            Zip zip = new Zip();
            bool success = zip.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
            try
            {
                success = zip.OpenZip(archiveFilePath);
                // The component's own Unzip result goes straight back to the caller.
                return zip.Unzip(address);
            }
            finally
            {
                success = zip.CloseZip();
            }
        }

        public static byte[] ZipToMemory(byte[] data, string fileName, string password = null)
        {
            Zip zip = new Zip();
            bool success = zip.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");

            try
            {
                success = zip.NewZip("InMemory");

                // A null or empty password leaves encryption off, so the archive is written
                // without protection.
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Encryption = AESEncriptingCode;
                    zip.EncryptKeyLength = AESEncriptingKeyLength;
                    zip.SetPassword(password);
                }

                success = zip.AppendData(fileName, data);
                return zip.WriteToMemory();
            }
            finally
            {
                success = zip.CloseZip();
            }
        }

        public static byte[] UnzipFromMemory(byte[] data, string fileName, string password = null)
        {
            Zip zip = new Zip();
            bool success = zip.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");

            try
            {
                // The password is set before opening so that Inflate can decrypt a protected
                // entry.
                if (!string.IsNullOrEmpty(password))
                {
                    zip.SetPassword(password);
                }

                success = zip.OpenFromMemory(data);
                return zip.GetEntryByName(fileName).Inflate();
            }
            finally
            {
                success = zip.CloseZip();
            }
        }


    }
}
