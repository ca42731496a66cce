namespace Scheduler.Oge
{
    /// <summary>
    /// OGE list of subjects (Data\Subjects.txt).
    /// </summary>
    public class SubjectSourceOge : SubjectSource
    {
        protected override byte[] GetResource() => OgeResource.Get("Subjects.txt");
    }
}
