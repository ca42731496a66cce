/*
 * Identifies which station application is running: scanning or printing.
 */
namespace Scanner.Engine.Enums
{
    public enum App
    {
        ScanStation,
        PrintStation
    }
}
