using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class PrintDocumentInfoRepository
    {
        private readonly PrintDbWrapper _printDb;

        public PrintDocumentInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        /// <summary>
        /// Добавление документов печати.
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="pdi"></param>
        /// <returns></returns>
        public List<PrintedDocument> AddOrUpdate(ExamInfo exam, PrintDocumentInfo pdi)
        {
            return _printDb.Execute(
                c =>
                    {
                        // The foreign keys are copied from the navigation properties, so a null
                        // Package clears PackageId. The navigations are cleared so that a new row
                        // is added alone, without inserting its stored package or document again.
                        pdi.PackageId = pdi.Package?.Key;
                        pdi.PrintedDocument_Key = pdi.PrintedDocument?.Key ?? pdi.PrintedDocument_Key;
                        pdi.Package = null;
                        pdi.PrintedDocument = null;

                        // Matches on Key. A pdi with an unsaved key is inserted as a new row.
                        c.PrintDocumentInfos.AddOrUpdate(i => i.Key, pdi);
                        c.SaveChanges();

                        // Returns every printed document of the exam with its printings and their
                        // packages, not just the one that changed.
                        return c.PrintedDocuments.Include(p => p.Printings).Include("Printings.Package")
                            .Where(p => p.ExamInfoId == exam.Key).ToList();
                    });
        }

        /// <summary>
        /// Удаляет запись.
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            // Unknown id is ignored and no save happens.
            _printDb.Execute(
                c =>
                {
                    var printing = c.PrintDocumentInfos.FirstOrDefault(p => p.Key == id);
                    if (printing != null)
                    {
                        c.PrintDocumentInfos.Remove(printing);
                        c.SaveChanges();
                    }
                });
        }

        /// <summary>
        /// Получение отпечатанных документов для экзамена.
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        public List<PrintedDocument> GetPrintedDocuments(ExamInfo exam)
        {
            return _printDb.Execute(
                c => c.PrintedDocuments.Include(p => p.Printings).Include("Printings.Package")
                         .Where(p => p.ExamInfoId == exam.Key).ToList());
        }
    }
}
