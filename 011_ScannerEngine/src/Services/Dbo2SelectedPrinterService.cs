/*
 * Stores the selected printer name as the single row of Dbo2Printer; GetPrinter reads it and
 * SetPrinter replaces it.
 */
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Scanner.Core.DbModel;
using Scanner.Core.Entities;
using Scanner.Engine.Data;

namespace Scanner.Engine.Services
{
    public class Dbo2SelectedPrinterService
    {
        private readonly ScanDbWrapper _scanDb;
        public Dbo2SelectedPrinterService(ScanDbWrapper scanDb)
        {
            _scanDb = scanDb;
        }

        public async Task<string> GetPrinter()
        {
            return await _scanDb.ExecuteAsync(async t => {
                var x = await t.Dbo2Printer.FirstOrDefaultAsync();
                return x?.Printer;
            });
        }

        /// <summary>
        /// Returns without writing when the first stored name already equals printerName; a null
        /// name with an empty table also matches. Otherwise all rows are deleted and, unless the
        /// name is null or empty, one new row is added, so an empty name clears the selection.
        /// </summary>
        public async Task SetPrinter(string printerName)
        {
            await _scanDb.ExecuteAsync(async t =>
            {
                var dbPrinter = await t.Dbo2Printer.FirstOrDefaultAsync();

                if (dbPrinter?.Printer == printerName)
                    return;

                // Если есть принтеры в базе, удаляем их.
                (await t.Dbo2Printer.ToListAsync()).ForEach(x =>
                {
                    t.Dbo2Printer.Remove(x);
                });

                // Если принтер есть, записываем его.
                if (!string.IsNullOrEmpty(printerName))
                {
                    t.Dbo2Printer.Add(new Dbo2Printer { Printer = printerName });
                }

                await t.SaveChangesAsync();
            });
        }
    }
}
