/*
 * Keeps lists of number strings in the local machine registry under Software\EPS2. Each
 * WriteNumbers call serializes the array into a new value named by a fresh GUID, so earlier lists
 * are kept. ReadNumbers deserializes all of these values and merges them.
 */
using Evvetia.Serializer.Serializer;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scanner.Engine.Services
{
    public class RegistryService
    {
        private readonly IBSerializer _serializer;
        public RegistryService(IBSerializer serializer)
        {
            _serializer = serializer;
        }

        /// <summary>
        /// Any exception, for example when the process lacks write access to HKLM, is swallowed, so
        /// the caller gets no sign that the write failed.
        /// </summary>
        public void WriteNumbers(string[] nums)
        {
            try
            {
                using (var regLm = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    var key = regLm.CreateSubKey("EPS2", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    var serialized = _serializer.Serialize(nums);
                    key.SetValue(Guid.NewGuid().ToString(), serialized);
                    key.Flush();
                    key.Close();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// An error while opening the keys returns an empty sequence, while a single unreadable
        /// value is skipped without dropping the others.
        /// </summary>
        public IEnumerable<string> ReadNumbers()
        {
            var nums = new List<string>();
            try
            {
                using (var regLm = Registry.LocalMachine.OpenSubKey("Software"))
                {
                    // OpenSubKey opens the key read-only and returns null until the first write creates it.
                    using (var key = regLm.OpenSubKey("EPS2"))
                    {
                    if (key == null)
                        return Enumerable.Empty<string>();
                    var values = key.GetValueNames();

                    foreach (var valueName in values)
                    {
                        var val = key.GetValue(valueName);
                        if (val != null)
                        {
                            // A value that is not a byte array is passed as null to the
                            // serializer. A value that cannot be read this way is skipped.
                            try
                            {
                                var serialized = _serializer.Deserialize<string[]>(val as byte[]);
                                nums.AddRange(serialized);
                            }
                            catch (Exception)
                            {
                                // skip this value
                            }
                        }
                        
                    }
                    
                    key.Close();
                    }

                }
            }
            catch (Exception)
            {
                return Enumerable.Empty<string>();
            }
            // Distinct removes duplicates across the stored lists: ["1","2"] and ["2","3"] yield
            // 1, 2, 3.
            return nums.Distinct();
        }
    }
}
