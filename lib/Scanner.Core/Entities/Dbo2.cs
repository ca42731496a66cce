using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Enums.Common;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Printer chosen for DBO-2 blanks.
    /// </summary>
    public class Dbo2Printer
    {
        public int Id { get; set; }
        public string Printer { get; set; }
    }

    /// <summary>
    /// Loaded DBO-2 numbers key of the station.
    /// </summary>
    public class Dbo2Key
    {
        public int Id { get; set; }
        public bool IsDeleted { get; set; }
        public string FileName { get; set; }
        public bool IsStandartWaveType { get; set; }
        public int RegionCode { get; set; }
        public int StationCode { get; set; }
        public string ComputerUniqueHash { get; set; }
        public ICollection<Dbo2Numbers> Dbo2Numbers { get; set; }
    }

    /// <summary>
    /// One DBO-2 blank number of a key.
    /// </summary>
    public class Dbo2Numbers
    {
        public int Id { get; set; }
        public int Dbo2KeyId { get; set; }
        public Dbo2Key Dbo2Key { get; set; }
        public string Number { get; set; }
        public bool IsPrinted { get; set; }
        public BlankKind BlankKind { get; set; }
    }

    /// <summary>
    /// Print of one DBO-2 number in a print session.
    /// </summary>
    public class Dbo2PrintStatictic
    {
        public int Id { get; set; }
        public int Dbo2NumberId { get; set; }
        public Guid PrintSesstionId { get; set; }
        public DateTime PrintDate { get; set; }
        public DboPrintStatus Status { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Outcome of a DBO-2 print; the values match Scanner.Engine.Dto.PrintStatus
    /// (NotConfirmed, Success, Reject).
    /// </summary>
    public enum DboPrintStatus
    {
        NotDefined = 0,
        Success = 1,
        Rejected = 2
    }
}
