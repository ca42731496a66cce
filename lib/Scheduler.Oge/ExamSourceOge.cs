namespace Scheduler.Oge
{
    /// <summary>
    /// OGE list of exams (Data\Exams.txt).
    /// </summary>
    public class ExamSourceOge : ExamSource
    {
        protected override byte[] GetResource() => OgeResource.Get("Exams.txt");
    }
}
