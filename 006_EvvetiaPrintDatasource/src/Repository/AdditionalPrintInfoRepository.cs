using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class AdditionalPrintInfoRepository
    {
        private readonly PrintDbWrapper _printDb;

        public AdditionalPrintInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        /// <summary>
        /// Добавляет информацию к печати.
        /// </summary>
        /// <param name="info"></param>
        public void AddOrUpdate(AdditionalPrintInfo info)
        {
            _printDb.Execute(c =>
            {
                // No match expression is given, so the row is matched by its primary key.
                c.AdditionalPrintInfos.AddOrUpdate(info);
                c.SaveChanges();
            });
        }

        /// <summary>
        /// Получает дополнительную информацию.
        /// </summary>
        /// <param name="examGlobalId"></param>
        /// <returns></returns>
        public IList<AdditionalPrintInfo> Get(int examGlobalId)
        {
            // Returns an empty list when the exam has no entries.
            return _printDb.Execute(c => c.AdditionalPrintInfos.Where(x => x.ExamGlobalId == examGlobalId).ToList());
        }

        /// <summary>
        /// Получает кол-во участников для указанного экзамена.
        /// </summary>
        /// <param name="examGlobalId"></param>
        /// <returns></returns>
        public int GetSumParticipantsCount(int examGlobalId)
        {
            // Rows without ParticipantsCount are filtered out in the query, and the sum runs in
            // memory after ToList. With no matching rows the result is 0. For example, counts 12
            // and 30 give 42.
            return _printDb.Execute(c => c.AdditionalPrintInfos
                                            .Where(x => ( null != x.ParticipantsCount ) && x.ExamGlobalId == examGlobalId)
                                            .ToList()
                                            .Sum(x => x.ParticipantsCount.GetValueOrDefault( 0 )));
        }

        /// <summary>
        /// Удаляет дополнительную информацию.
        /// </summary>
        public void Delete()
        {
            _printDb.Execute(c =>
            {
                var additionalInfos = c.AdditionalPrintInfos.ToList();
                c.AdditionalPrintInfos.RemoveRange(additionalInfos);
                c.SaveChanges();
            });
        }

        /// <summary>
        /// Удаляет <see cref="ParticipantsCount"/> в дополнительной информации ко всем полученным данным.
        /// </summary>
        /// <param name="examGlobalId">Ид экзамена, для которого нужно удалить данные.</param>
        public void DeleteWithParticipantsCount(int examGlobalId)
        {
            _printDb.Execute(c =>
            {
                var additionalInfos = c.AdditionalPrintInfos.Where(x => x.ParticipantsCount.HasValue && x.ExamGlobalId == examGlobalId).ToList();
                c.AdditionalPrintInfos.RemoveRange(additionalInfos);
                c.SaveChanges();
            });
        }
    }
}
