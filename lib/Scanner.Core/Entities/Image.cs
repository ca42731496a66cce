using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Image of a scan, keyed by the scan.
    /// </summary>
    public class Image
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ScanId { get; set; }

        public byte[] Data { get; set; }

        public int CurrentRotation { get; set; }

        public string Md5Hash { get; set; }
    }
}
