/*
 * Keeps counts of each kind of sheet and each problem found among one room's scans. It is stored
 * as a dependent row that shares its key with the room. ScanDb maps it as the room's optional
 * Statistic and deletes it together with the room.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Sheet counters of one room; keyed by the room.
    /// </summary>
    public class AuditoryStatistic
    {
        /// <summary>
        /// This is both the primary key and the link to Auditory.Id. The database does not generate
        /// it, so it must be set to the room's Id.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid AuditoryId { get; set; }

        public int All { get; set; }
        public int Registration { get; set; }
        public int Answer1 { get; set; }
        public int Answer2Sh1 { get; set; }
        public int Answer2Sh2 { get; set; }
        public int Dop { get; set; }
        public int Vedomost { get; set; }
        public int Sochinenie { get; set; }
        public int Mash18 { get; set; }
        public int Mash1204 { get; set; }
        public int ShapePpe { get; set; }
        public int ShapePpeOther { get; set; }
        public int Dubli { get; set; }
        public int Empty { get; set; }
        public int Unknown { get; set; }
        public int FullWorks { get; set; }
        public int NotFullWorks { get; set; }
        public int OtherSubject { get; set; }
        public int OtherStation { get; set; }
        public int Blanks { get; set; }
        public int BlanksGve { get; set; }
        public int NotFullMash { get; set; }
        public int NotFullVedomost { get; set; }
        /// <summary>
        /// The only non-counter field. Being a string, it can be null, while every int counter
        /// defaults to zero.
        /// </summary>
        public string MissingMandatoryForms { get; set; }
        public int StaffForms { get; set; }
        public int WrongGeometry { get; set; }
        public int WrongSequence { get; set; }
        public int QrNotDetected { get; set; }
        public int EanNotDetected { get; set; }
        public int BadFormatWithoutComment { get; set; }
        public int BadFormat { get; set; }
    }
}
