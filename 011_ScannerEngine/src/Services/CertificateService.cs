/*
 * Stores, reads and removes the certificate package kept in the scan database, and keeps the exam
 * checklists' package flag in line with it. Save parses a certificate file for the station's
 * region, hashes the file and replaces the stored package. Get returns the stored package with its
 * certificates. Delete removes the package inside a transaction and clears one exam's checklist
 * flags. Errors are logged before they reach the caller.
 */
using AutoMapper;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Extension;
using Scanner.Core.DbModel;
using Scanner.Core.Entities;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Scanner.Engine.Services
{
    public class CertificateService : ICertificateService
    {
        private readonly ScanDbWrapper _scanDb;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;
        public CertificateService(ScanDbWrapper scanDb, ILogger logger, IMapper mapper)
        {
            _scanDb = scanDb;
            _logger = logger;
            _mapper = mapper;
        }

        /// <summary>
        /// The returned DTO is mapped from the new entity, so it carries the region and package
        /// time that Parse reported. Any exception, including the missing-region one, is logged and
        /// then rethrown with its stack trace intact.
        /// </summary>
        public Dto.CertPackage Save(string fileName, Dto.Station station, Guid? examId = null)
        {
            try
            {
                // The station region is checked before anything in the database is changed.
                if (station?.Region == null)
                    throw new InvalidOperationException("Не указаны данные станции.");
                // загружаем сертификаты из файла
                var package = CertificateManager.Parse(fileName, station.Region.Value, out var region, out var packageDateTime);
                // Маппим загруженный пакет сертификатов
                var dbPackage = _mapper.Map<Scanner.Core.Entities.CertPackage>(package);
                dbPackage.Region = region;
                dbPackage.PackageDateTime = packageDateTime;
                
                // Считаем md5
                string md5;
                // A separate read-only stream over the same file feeds the hash, and it is
                // disposed before the database work starts.
                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    md5 = fs.GetMd5Hash();
                }

                dbPackage.Md5 = md5;

                // The old package is removed only after the new file is parsed and hashed, and in
                // the same save that adds the new package.
                _scanDb.Execute(c =>
                {
                    // удаляем старый пакет
                    var oldPackage = c.CertificatePackages.Include(p => p.Certificates).FirstOrDefault();
                    // Certificates are included so the old package is loaded with its children
                    // when it is removed. Only the first stored package is looked up, so one
                    // package at most is removed per call.
                    if (oldPackage != null)
                    {
                        c.CertificatePackages.Remove(oldPackage);
                        if (examId != null)
                        {
                            var checkList = c.ExamCheckList.FirstOrDefault(l => l.ExamId == examId);
                            if (checkList != null)
                            {
                                checkList.CertificatePackageLoaded = false;
                            }
                        }
                    }

                    c.CertificatePackages.Add(dbPackage);
                    c.SaveChanges();

                    // After the new package is stored, every checklist row for every exam is
                    // marked as having a package loaded, not just the row for examId. When there
                    // are no rows, the second SaveChanges is skipped.
                    var dbCheckLists = c.ExamCheckList.ToList();
                    if (dbCheckLists.Any())
                    {
                        foreach (var dbCheckList in dbCheckLists)
                        {
                            dbCheckList.CertificatePackageLoaded = true;
                        }

                        c.SaveChanges();
                    }
                });

                _logger.Info($"Загружен пакет сертификатов для региона {dbPackage.Region} от {dbPackage.PackageDateTime}");

                // Возвращаем загруженный пакет
                return _mapper.Map<Engine.Dto.CertPackage>(dbPackage);
            }
            catch (Exception ex)
            {
                _logger.Error("Ошибка при загрузке пакета сертификатов.", ex);
                throw;
            }
        }

        public async Task<Dto.CertPackage> Get()
        {
            // Returns the first stored package with its certificates, or null when no package has
            // been saved.
            var dbPackage = await _scanDb.ExecuteAsync(async c => await c.CertificatePackages.Include(p => p.Certificates).FirstOrDefaultAsync());
            return dbPackage == null ? null : _mapper.Map<Dto.CertPackage>(dbPackage);
        }

        /// <summary>
        /// Removes the stored package and sets the exam's CertificatePackageLoaded and
        /// ProtocolSaved back to null. A checklist row created by LoadCheckList has the same state
        /// when no package exists. Both changes are committed together or not at all.
        /// </summary>
        public async Task Delete(Guid examId)
        {
            await _scanDb.ExecuteAsync(async c =>
            {
                using (var tran = c.Database.BeginTransaction())
                {
                    try
                    {
                        var dbPackage = await c.CertificatePackages.FirstOrDefaultAsync();
                        if (dbPackage != null)
                            c.CertificatePackages.Remove(dbPackage);

                        // FirstAsync throws if the exam has no checklist row. The catch then also
                        // rolls back the package removal, logs the original error and throws a new
                        // exception that carries only a generic message.
                        var dbCheckList = await c.ExamCheckList.FirstAsync(p => p.ExamId == examId);
                        dbCheckList.CertificatePackageLoaded = null;
                        dbCheckList.ProtocolSaved = null;
                        await c.SaveChangesAsync();

                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        _logger.Error(ex, true);
                        throw new Exception("Произошла ошибка при удалении пакета сертификатов. Подробности в логе.");
                    }
                }
            });
        }
    }
}
