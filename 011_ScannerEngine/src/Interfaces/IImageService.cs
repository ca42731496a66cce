using System.Collections.Generic;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис изображений
    /// </summary>
    public interface IImageService
    {
        /// <summary>
        /// Перобразование полученных изображений в мультитиф для сохранения в БД
        /// </summary>
        byte[] TransformMultiTiff(IEnumerable<byte[]> listTiff);

        /// <summary>
        /// Overload that builds the multi-page TIFF straight from scans rather than raw page
        /// images.
        /// </summary>
        byte[] TransformMultiTiff(List<Scan> scans);

        /// <summary>
        /// Takes and returns raw image bytes, so callers never hold a decoded bitmap.
        /// </summary>
        byte[] CompressImage(byte[] image);
    }
}
