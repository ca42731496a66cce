using System.IO;

namespace Scheduler.Oge
{
    /// <summary>
    /// Reads an OGE schedule list shipped in this assembly (Data\*.txt, UTF-8, one entity per line).
    /// </summary>
    internal static class OgeResource
    {
        public static byte[] Get(string fileName)
        {
            var name = "Scheduler.Oge.Data." + fileName;
            using (var stream = typeof(OgeResource).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                    throw new FileNotFoundException("Не найден ресурс расписания ОГЭ", name);
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
