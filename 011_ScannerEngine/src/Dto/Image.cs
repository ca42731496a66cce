/*
 * Holds a scan's image bytes with its current rotation and an MD5 hash string.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class Image
    {
        public Guid ScanId { get; set; }
        public byte[] Data { get; set; }
        public int CurrentRotation { get; set; }
        public string Md5Hash { get; set; }
    }
}
