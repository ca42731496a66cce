/*
 * Reads regions through the shared PrintDbWrapper, either one by RegionCode or all of them, each
 * call passing a query lambda to Execute.
 */
using System.Collections.Generic;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class RegionRepository
    {
        private readonly PrintDbWrapper _printDb;

        public RegionRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public Region Get(int regionCode)
        {
            // FirstOrDefault yields the default value when no region has the given code.
            return _printDb.Execute(c => c.Region.FirstOrDefault(x => x.RegionCode == regionCode));
        }

        public IList<Region> GetAll()
        {
            return _printDb.Execute(c => c.Region.ToList());
        }
    }
}
