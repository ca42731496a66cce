namespace Scheduler.Core.Enums
{
    /// <summary>
    /// Kind of exam the station works for. The lower-case <c>ege</c> is spelled as its callers use it.
    /// </summary>
    public enum ExamType
    {
        Main = 0,
        Exam = 1,
        Inspection = 2,
        Check = 3,
        IndependentExam = 4,
        Oge = 5,
        ege = 6
    }
}
