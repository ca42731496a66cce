/*
 * Plain record of the station's crypto token container: its provider, the container names, its
 * region and station codes, and the binary contents. It only holds values and checks none of them.
 */
namespace Scanner.Core.Entities
{
    /// <summary>
    /// Crypto token container of the station.
    /// </summary>
    public class Token
    {
        public int Id { get; set; }
        public string Provider { get; set; }
        public int ProviderNumber { get; set; }
        public string Container { get; set; }
        public string UNIQUE_CONTAINER { get; set; }
        public int RegionCode { get; set; }
        public int StationCode { get; set; }
        public byte[] Pfx { get; set; }
        public string RegNumber { get; set; }
        public string FileName { get; set; }
        public byte[] TokenBinary { get; set; }
    }
}
