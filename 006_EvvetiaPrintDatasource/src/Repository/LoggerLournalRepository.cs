using System.Collections.Generic;
using System.Linq;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Datasource.DbContext;
using Evvetia.Print.Datasource.Loggers;

namespace Evvetia.Print.Datasource.Repository
{
    public class LoggerLournalRepository
    {
        private readonly PrintDbWrapper _printDb;

        public LoggerLournalRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        /// <summary>
        /// Возвращает все записи журнала событий.
        /// </summary>
        /// <returns></returns>
        public IList<LoggerLournal> GetAll()
        {
            // Loads the whole log into memory.
            return _printDb.Execute(c => c.LoggerLournals.ToList());
        }

        /// <summary>
        /// Добавляет запись в журнал событий.
        /// </summary>
        /// <param name="log"></param>
        public void Add(LoggerLournal log)
        {
            _printDb.Execute(c =>
            {
                c.LoggerLournals.Add(log);
                c.SaveChanges();
            });
        }

        /// <summary>
        /// Возвращает экземпляр журнала событий для заданного действия.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public LoggerLournal Get(ActionEnum action)
        {
            // Returns the first entry with this action, or null. Without an ordering the database
            // decides which entry comes first when several match.
            return _printDb.Execute(c => c.LoggerLournals.FirstOrDefault(x => x.Action == action));
        }
    }
}
