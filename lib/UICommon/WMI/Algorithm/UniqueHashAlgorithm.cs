using System.Security.Cryptography;
using System.Text;

namespace Evvetia.Common.WMI.Algorithm
{
    /// <summary>
    /// Hash of a computer's identity value: SHA-256 of its UTF-8 bytes, as upper-case hex.
    /// </summary>
    public static class UniqueHashAlgorithm
    {
        public static string Compute(string value)
        {
            using (var sha = SHA256.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)))
                {
                    sb.Append(b.ToString("X2"));
                }

                return sb.ToString();
            }
        }
    }
}
