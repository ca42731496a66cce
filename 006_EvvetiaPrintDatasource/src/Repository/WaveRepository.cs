/*
 * Read-only access to Wave rows through the database wrapper. Get returns the first row with the
 * given wave code, or null, and GetAll loads every row.
 */
using System.Collections.Generic;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class WaveRepository
    {
        private readonly PrintDbWrapper _printDb;

        public WaveRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public Wave Get(int waveCode)
        {
            return _printDb.Execute(c => c.Waves.FirstOrDefault(x => x.WaveCode == waveCode));
        }

        public IList<Wave> GetAll()
        {
            return _printDb.Execute(c => c.Waves.ToList());
        }
    }
}
