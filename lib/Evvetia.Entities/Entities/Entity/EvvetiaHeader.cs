using System;
using System.Collections.Generic;

namespace Evvetia.Entities.Entity
{
    /// <summary>
    /// Open part of a variant file: what exam the encrypted variants are for and which variant
    /// numbers the file holds.
    /// </summary>
    public class EvvetiaHeader
    {
        public int Region { get; set; }

        public int SubjectCode { get; set; }

        public DateTime ExamDate { get; set; }

        public IEnumerable<EvvetiaNumberInfo> EvvetiaNumbers { get; set; }
    }

    public class EvvetiaNumberInfo
    {
        public string EvvetiaNumber { get; set; }
    }
}
