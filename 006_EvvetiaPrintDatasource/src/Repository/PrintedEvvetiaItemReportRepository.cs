using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class PrintedEvvetiaItemReportRepository
    {
        private readonly PrintDbWrapper _printDb;

        public PrintedEvvetiaItemReportRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        /// <summary>
        /// Добавляет распечатанный материал к экзамену.
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="report"></param>
        public void Add(System.Guid examId, PrintedEvvetiaItemReport report)
        {
            // A null report is silently ignored.
            if (null == report)
                return;

            _printDb.Execute(c =>
            {
                var exam = c.ExamInfo
                    .Include(e => e.EvvetiaProtokolData).FirstOrDefault(e => e.Key == examId);

                // An unknown exam is silently ignored and nothing is saved.
                if (null == exam)
                    return;

                // The report is linked through the exam's protocol data. If the exam has no
                // EvvetiaProtokolData, nothing is saved.
                if (null == exam.EvvetiaProtokolData)
                    return;

                report.EvvetiaProtocolDataKey = exam.EvvetiaProtokolData.ExamInfoId;
                c.PrintedEvvetiaItemReports.AddOrUpdate(r => r.Key, report);
                c.SaveChanges();
            });
        }
    }
}
