namespace Scheduler.Oge
{
    /// <summary>
    /// OGE list of regions (Data\Regions.txt).
    /// </summary>
    public class RegionSourceOge : RegionSource
    {
        protected override byte[] GetResource() => OgeResource.Get("Regions.txt");
    }
}
