/*
 * Wraps one X509Certificate2 as an element of certificate lists.
 */
using System.Security.Cryptography.X509Certificates;

namespace Scanner.Engine.Dto
{
    public class Cert
    {
        public X509Certificate2 Certificate2 { get; set; }
    }
}
