/*
 * Saves an exam's auditorium record through the shared database wrapper. On the first save, while
 * the StationInfo table is still empty, it also creates the station record from the auditorium's
 * codes.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class AuditoriumInfoRepository
    {
        private readonly PrintDbWrapper _printDb;

        public AuditoriumInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public AuditoriumInfo AddEntity(AuditoriumInfo auditory)
        {
            return _printDb.Execute(
                c =>
                    {
                        // Rows are matched on ExamInfoId, so a second call for the same exam
                        // updates its row instead of adding a duplicate.
                        c.AuditoriumInfos.AddOrUpdate(a => a.ExamInfoId, auditory);

                        // A station record is created only while the table is empty. An existing
                        // station is left unchanged, even if its codes differ from this
                        // auditorium's.
                        if (!( c.StationInfo.Any() ))
                        {
                            var stationInfo = new StationInfo
                            {
                                RegionCode = auditory.RegionCode,
                                MsuCode = auditory.MsuCode,
                                StationCode = auditory.StationCode,
                                PositionNumber = auditory.PositionNumber,
                            };

                            c.StationInfo.Add(stationInfo);
                        }

                        c.SaveChanges();
                        return auditory;
                    });
        }
    }
}
