/*
 * Read-only lookups of Subject rows through the database wrapper. Get returns the first row with
 * the given subject code, or null, and GetAll loads every row.
 */
using System.Collections.Generic;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class SubjectRepository
    {
        private readonly PrintDbWrapper _printDb;

        public SubjectRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public Subject Get(int subjectCode)
        {
            return _printDb.Execute(c => c.Subject.FirstOrDefault(x => x.SubjectCode == subjectCode));
        }

        public IList<Subject> GetAll()
        {
            return _printDb.Execute(c => c.Subject.ToList());
        }
    }
}
