/*
 * One row of the printed list held in EvvetiaProtokolData.AllKims, linked to its protocol through
 * EvvetiaProtocolDataKey.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    public class PrintedEvvetiaItemReport : GuidEntity
    {
        /// <summary>
        /// The three text columns start empty rather than null, so a row left unfilled renders
        /// blank.
        /// </summary>
        public PrintedEvvetiaItemReport()
        {
            EvvetiaName = TimePrint = IsBad = string.Empty;
        }

        [ForeignKey("EvvetiaProtokolData")]
        public Guid EvvetiaProtocolDataKey { get; set; }
        public EvvetiaProtokolData EvvetiaProtokolData { get; set; }

        public bool StartTr { get; set; }

        public bool EndTr { get; set; }

        public string EvvetiaName { get; set; }

        public string TimePrint { get; set; }

        public string IsBad { get; set; }
    }
}
