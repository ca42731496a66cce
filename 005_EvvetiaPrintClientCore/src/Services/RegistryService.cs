/*
 * Stores a set of strings under HKEY_LOCAL_MACHINE\Software, in a key named by examType and a
 * subkey named Data plus a date-and-wave suffix. Each string is encrypted with Rijndael into a
 * byte[] value stored under a fresh GUID name. ReadEvvetia decrypts every value into a set,
 * RemoveEvvetia deletes every value whose decrypted text matches, and WriteEvvetia adds one value.
 * All three swallow errors: the read returns an empty result, while the write and the removal log
 * the error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Microsoft.Win32;

namespace Evvetia.Print.Client.Core.Services
{
    internal class RegistryService
    {
        /// <summary>
        /// Encrypt and Decrypt share this Key and IV, so data written with them can only be read
        /// back with the same pair.
        /// </summary>
        private static readonly byte[] Key = new byte[16];
        private static readonly byte[] IV = new byte[16];

        /// <summary>
        /// The subkey name is "Data", then the two-digit year of examDate, then the wave code
        /// formatted "00". Wave 3 becomes 03, wave 12 stays 12, and 123 keeps all three digits.
        /// </summary>
        public static IEnumerable<string> ReadEvvetia(int waveCode, DateTime examDate, string examType)
        {
            // Using a set means one string written several times under different GUID names comes
            // back once. Values that fail to decrypt add a single null entry.
            var kims = new HashSet<string>();

            try
            {
                // Opened read-only, so an ordinary user can read them; a key not yet written reads as empty.
                using (RegistryKey software = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey("Software"))
                using (RegistryKey examKey = software.OpenSubKey(examType))
                using (RegistryKey sourceCode = examKey?.OpenSubKey("Data" + examDate.ToString("yy") + waveCode.ToString("00")))

                foreach (var name in sourceCode?.GetValueNames() ?? new string[0])
                {
                    var readEvvetia = sourceCode.GetValue(name);
                    // A value that is not a byte[] reaches Decrypt as null and also decrypts to
                    // null.
                    if (readEvvetia != null)
                        kims.Add(Decrypt(readEvvetia as byte[]));

                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing Software key, throws away strings already
                // collected and returns an empty sequence.
                return Enumerable.Empty<string>();
            }

            return kims;
        }

        /// <summary>
        /// Adds one encrypted value under a new GUID name and creates the exam and Data keys if
        /// they are missing. It never replaces an existing value.
        /// </summary>
        public static void WriteEvvetia(string evvetia, int waveCode, DateTime examDate, string examType)
        {
            try
            {
                using (RegistryKey software = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey examKey = software.CreateSubKey(examType, RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey dataKey = examKey.CreateSubKey("Data" + examDate.ToString("yy") + waveCode.ToString("00")))
                    dataKey.SetValue(Guid.NewGuid().ToString(), Encrypt(evvetia));
            }
            catch (Exception e)
            { AutofacBuilder.Get<ILogger>().Error(e); }
        }

        /// <summary>
        /// Deletes every value whose decrypted text equals removekim, so duplicates written by
        /// WriteEvvetia are all removed. The keys are created if missing and then stay empty.
        /// </summary>
        public static void RemoveEvvetia(string removekim, int waveCode, DateTime examDate, string examType)
        {
            try
            {
                using (RegistryKey software = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey examKey = software.CreateSubKey(examType, RegistryKeyPermissionCheck.Default))
                using (RegistryKey sourceCode = examKey.CreateSubKey("Data" + examDate.ToString("yy") + waveCode.ToString("00")))
                foreach (var name in sourceCode.GetValueNames())
                {
                    var readEvvetia = sourceCode.GetValue(name);
                    // The false argument makes DeleteValue return quietly if the value is already
                    // gone.
                    if (readEvvetia != null && removekim == Decrypt(readEvvetia as byte[]))                        
                        sourceCode.DeleteValue(name, false);
                }
            }
            catch (Exception e)
            { AutofacBuilder.Get<ILogger>().Error(e); }
        }

        /// <summary>
        /// Returns null instead of throwing when encryption fails.
        /// </summary>
        private static byte[] Encrypt(string value)
        {
            try
            {
                using (RijndaelManaged rijAlg = new RijndaelManaged())
                {
                    using (var ms = new MemoryStream())
                    {
                        // WriteLine adds a line break that Decrypt's ReadLine strips, so a string
                        // without line breaks comes back whole. A string with line breaks inside
                        // returns only its first line.
                        using (var sw = new StreamWriter(new CryptoStream(ms, rijAlg.CreateEncryptor(Key, IV), CryptoStreamMode.Write)))
                        {
                            //Write all data to the stream.
                            sw.WriteLine(value);
                        }
                        // Runs after the writer is disposed, which flushes the CryptoStream's
                        // final padded block into ms. ToArray still works on the closed stream.
                        return ms.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Null input, a wrong key or damaged data all give null rather than an exception.
        /// </summary>
        private static string Decrypt(byte[] value)
        {
            try
            {
                using (RijndaelManaged rijAlg = new RijndaelManaged())
                using (var ms = new MemoryStream(value))
                using (var sr = new StreamReader(new CryptoStream(ms, rijAlg.CreateDecryptor(Key, IV), CryptoStreamMode.Read)))
                    return sr.ReadLine();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
