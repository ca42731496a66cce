/*
 * Reads and writes the station record, which is kept as the first StationInfo row. Each method
 * runs in its own wrapper call, so Set and SetLock save their changes before returning.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class StationInfoRepository
    {
        private readonly PrintDbWrapper _printDb;

        public StationInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public StationInfo Get()
        {
            return _printDb.Execute(c => c.StationInfo.FirstOrDefault());
        }

        public StationInfo Set(int regionCode, int msuCode, int stationCode, int positionNumber)
        {
            return _printDb.Execute(c =>
            {
                // When no row exists yet, a new StationInfo is created, so Set both seeds and
                // updates the record.
                var station = c.StationInfo.FirstOrDefault() ?? new StationInfo();

                station.RegionCode = regionCode;
                station.MsuCode = msuCode;
                station.StationCode = stationCode;
                station.PositionNumber = positionNumber;

                // AddOrUpdate matches by primary key, so it inserts a new instance or updates the
                // fetched one.
                c.StationInfo.AddOrUpdate(station);
                c.SaveChanges();

                return station;
            });
        }

        /// <summary>
        /// Выполняет транзакцию установки блокировки для <see cref="StationInfo.IsLocked"/> для распечатки.
        /// </summary>
        public StationInfo SetLock()
        {
            return _printDb.Execute(
                c =>
                {
                    var station = c.StationInfo.FirstOrDefault();
                    if (station == null)
                        return null;

                    // An already locked station is returned without saving, so repeated calls keep
                    // it locked. A missing station yields null.
                    if (station.IsLocked)
                        return station;

                    station.IsLocked = true;
                    c.SaveChanges();

                    return station;
                });
        }
    }
}
