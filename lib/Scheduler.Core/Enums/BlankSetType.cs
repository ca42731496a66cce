namespace Scheduler.Core.Enums
{
    /// <summary>
    /// Set of blanks a subject is examined with.
    /// </summary>
    public enum BlankSetType
    {
        Unknown = 0,
        C = 1,
        O = 2,
        L = 3,
        R = 4,
        Voice = 5,
        Form2 = 6,
        Full = 7,
        NotRecruitStaff = 8,
        Calibration = 9,
        Gve10 = 10,
        Gve11 = 11,
        Gve10Dbo = 12,
        Gve11Dbo = 13,
        Ege = 14,
        Gia9 = 15,
        Kege = 16,
        Gvve = 17,
        ID = 18,
        Special2 = 19
    }
}
