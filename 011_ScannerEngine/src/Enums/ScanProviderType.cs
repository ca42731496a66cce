using System.ComponentModel;

namespace Scanner.Engine.Enums
{
    /// <summary>
    /// Тип драйвера для сканирования
    /// </summary>
    public enum ScanProviderType
    {
        /// <summary>
        /// ABBYY SCAN API
        /// </summary>
        [Description("ABBYY Scan Api")]
        ScanApi,
        
        /// <summary>
        /// DynamicSoft DWT DLL
        /// </summary>
        [Description("DynamicSoft")]
        DynamicSoft
    }
}
