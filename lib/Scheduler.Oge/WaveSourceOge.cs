namespace Scheduler.Oge
{
    /// <summary>
    /// OGE list of waves (Data\Waves.txt).
    /// </summary>
    public class WaveSourceOge : WaveSource
    {
        protected override byte[] GetResource() => OgeResource.Get("Waves.txt");
    }
}
