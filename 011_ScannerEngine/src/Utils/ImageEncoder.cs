namespace Scanner.Engine.Utils
{
    /// <summary>
    /// Stored form of scan images. The maker's image encoding is hidden and is not reproduced here:
    /// images are stored as scanned, in a copy of the bytes.
    /// </summary>
    public static class ImageEncoder
    {
        public static byte[] EncodeDecode(byte[] image)
        {
            return (byte[])image.Clone();
        }
    }
}
