using System;

namespace Evvetia.Entities.Entity
{
    /// <summary>
    /// Blank templates and barcodes that come with a decrypted variant; a missing template is null.
    /// </summary>
    public class Oge20MetaData
    {
        public int RegionCode { get; set; }

        public DateTime ExamDate { get; set; }

        public string VariantCode { get; set; }

        public int SubjectCode { get; set; }

        public byte[] BlankR { get; set; }

        public byte[] Blank1 { get; set; }

        public byte[] Blank2 { get; set; }

        public byte[] BlankDop { get; set; }

        public byte[] CheckPage { get; set; }

        public byte[] BlankDbo2 { get; set; }

        public BlankNumbers[] BlankNumbers { get; set; }
    }

    /// <summary>
    /// Barcodes of the blanks printed with one variant number.
    /// </summary>
    public class BlankNumbers
    {
        public string EvvetiaNumber { get; set; }

        public string BarcodeR { get; set; }

        public string BarcodeAB { get; set; }

        public string BarcodeC { get; set; }

        public string BarcodeC2 { get; set; }
    }

    /// <summary>
    /// A decrypted variant: its metadata and the variant PDF.
    /// </summary>
    public class Oge20Evvetia
    {
        public Oge20MetaData MetaData { get; set; }

        public byte[] Evvetia { get; set; }
    }
}
