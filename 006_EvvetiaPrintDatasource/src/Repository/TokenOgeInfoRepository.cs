/*
 * Stores a token container with its file name as a TokenOgeInfo row. Save replaces every existing
 * row with one new row, Get returns the first row or null, and Delete removes all rows.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Crypto.Rsa.Entities;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class TokenOgeInfoRepository
    {
        private readonly PrintDbWrapper _printDb;

        public TokenOgeInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public void Save(OgeTokenContainer tokenContainer, string fileName)
        {
            _printDb.Execute(c =>
            {
                var items = c.TokenOgeInfo.ToArray();
                if (items.Any())
                {
                    // The removals and the insert go to the database in the single SaveChanges
                    // below, not one at a time.
                    c.TokenOgeInfo.RemoveRange(items);
                }

                c.TokenOgeInfo.AddOrUpdate(new[]
                {
                    new TokenOgeInfo()
                    {
                        OgeTokenConatiner = tokenContainer,
                        OgeTokenFileName = fileName
                    }
                });

                c.SaveChanges();
            });
        }

        public void Delete()
        {
            _printDb.Execute(c =>
            {
                // Each row is only marked for removal here; all the deletes are sent by the single
                // SaveChanges below.
                foreach (var item in c.TokenOgeInfo)
                {
                    c.TokenOgeInfo.Remove(item);
                }

                c.SaveChanges();
            });
        }

        public TokenOgeInfo Get()
        {
            return _printDb.Execute(c => c.TokenOgeInfo.FirstOrDefault());
        }
    }
}
