/*
 * Describes a Dbo2 key record by region and station codes, computer hash, flags and file name,
 * with counts nested in Dbo2NumbersInfo.
 */
namespace Scanner.Engine.Dto
{
    public class Dbo2KeyInfo
    {
        public int Id { get; set; }
        public int RegionCode { get; set; }
        public int StationCode { get; set; }
        public string ComputerUniqueHash { get; set; }
        public bool IsStandartWaveType { get; set; }
        public bool IsDeleted { get; set; }
        public string FileName { get; set; }
        public Dbo2NumbersInfo Dbo2NumbersInfo { get; set; }
    }

    public class Dbo2NumbersInfo
    {
        /// <summary>
        /// Nullable, so an unknown count stays null rather than reading as 0.
        /// </summary>
        public int? AvalibleStandart { get; set; }    
        public int? TotalStandart { get; set; }    
        public int? AvalibleChine { get; set; }    
        public int? TotalChine { get; set; }   
    }
}
