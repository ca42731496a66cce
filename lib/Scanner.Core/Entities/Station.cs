using System;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Station settings; zero codes mean "not set".
    /// </summary>
    public class Station
    {
        public Guid Id { get; set; }
        public int Region { get; set; }
        public int Msu { get; set; }
        public int Ppe { get; set; }
        public int ComputerNumber { get; set; }
        public bool IsReserve { get; set; }
        public bool IsLocked { get; set; }
    }
}
