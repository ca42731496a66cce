/*
 * Keeps one checklist row per exam that records the preparation checks: certificate package,
 * scanner choice and calibration, test scan, token, system time and protocol. Most setters read
 * the row detached through GetCheckList, change fields on the DTO and write the whole row back
 * through Save, which matches it by ExamId. Every setter and reset here other than
 * SetProtocolSaved also clears ProtocolSaved. ResetTestScan also deletes the scans stored for the
 * exam's test auditorium, and the scanner resets call it before clearing their own fields.
 */
using AutoMapper;
using Evvetia.Common.Infrastructure;
using Evvetia.Extension;
using Scanner.Core.DbModel;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Scanner.Engine.Services
{
    public class CheckRequirementsService : ICheckRequirementsService
    {
        private readonly ScanDbWrapper _scanDb;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;
        public CheckRequirementsService(ScanDbWrapper scanDb, ILogger logger, IMapper mapper)
        {
            _scanDb = scanDb;
            _logger = logger;
            _mapper = mapper;
        }


        /// <summary>
        /// AddOrUpdate matches on ExamId. An existing row gets every mapped column overwritten with
        /// the DTO's values, nulls included, and a missing row is inserted. The returned DTO is
        /// mapped from the entity after the save.
        /// </summary>
        public async Task<ExamCheckList> Save(ExamCheckList checkList)
        {
            return await _scanDb.ExecuteAsync(async c =>
            {
                var entity = _mapper.Map<Scanner.Core.Entities.ExamCheckList>(checkList);
                c.ExamCheckList.AddOrUpdate(i => i.ExamId, entity);
                await c.SaveChangesAsync();
                return _mapper.Map<Dto.ExamCheckList>(entity);
            });
        }

        public async Task<ExamCheckList> ResetScannerCalibrationState(ExamView exam)
        {
            // ResetTestScan runs first and commits its own changes, so the checklist read next
            // already has the test scan flags cleared. The same fields are nulled again before
            // Save.
            await ResetTestScan(exam);
            var checkList = await GetCheckList(exam.Id);
            checkList.TestScanCompleted = null;
            checkList.ProtocolSaved = null;
            checkList.ScannerCalibrationCompleted = null;

            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetScannerCalibrationState(ExamView exam, bool isCalibrated)
        {
            var checkList = await GetCheckList(exam.Id);
            checkList.ProtocolSaved = null;
            checkList.ScannerCalibrationCompleted = isCalibrated;
            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetTestScanCompleted(ExamView exam, bool testScanCompleted)
        {
            var checkList = await GetCheckList(exam.Id);
            checkList.TestScanCompleted = testScanCompleted;
            checkList.ProtocolSaved = null;
            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetTokenValidated(ExamView exam, X509Certificate2 certificate)
        {
            var checkList = await GetCheckList(exam.Id);
            // A null certificate records the token as not checked (false) and clears the
            // registration number, serial number and thumbprint. Otherwise these are copied from
            // the certificate, with the registration number taken through CN().
            checkList.TokenChecked = certificate != null;
            checkList.ProtocolSaved = null;
            checkList.RegNumber = certificate?.CN();
            checkList.SerialNumber = certificate?.SerialNumber;
            checkList.Thumbprint = certificate?.Thumbprint;
            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetProtocolSaved(ExamView exam, bool protocolSaved)
        {
            var checkList = await GetCheckList(exam.Id);
            // When the stored value already equals protocolSaved, the row is returned without a
            // write. A stored null differs from both true and false, so it is always written.
            if (checkList.ProtocolSaved == protocolSaved)
                return checkList;
            checkList.ProtocolSaved = protocolSaved;
            return await Save(checkList);
        }

        public async Task<ExamCheckList> LoadCheckList(ExamView exam)
        {
            return await _scanDb.ExecuteAsync(async c =>
            {
                // Returns the exam's row and creates it on the first call. A new row has
                // CertificatePackageLoaded set to true only when a certificate package is already
                // stored; its other flags keep their defaults.
                var checkList = await c.ExamCheckList.FirstOrDefaultAsync(i => i.ExamId == exam.Id);
                if (checkList == null)
                {
                    checkList = new Scanner.Core.Entities.ExamCheckList { ExamId = exam.Id };
                    // Если сертификаты загружены, ставим в чек-лист значение трюи
                    if (await c.CertificatePackages.AnyAsync())
                    {
                        checkList.CertificatePackageLoaded = true;
                    }

                    c.ExamCheckList.Add(checkList);
                    await c.SaveChangesAsync();
                }

                return _mapper.Map<ExamCheckList>(checkList);
            });
        }

        public async Task<ExamCheckList> GetCheckList(Guid examId)
        {
            var checkList = await _scanDb.ExecuteAsync(async c =>
            {
                // AsNoTracking returns a detached entity, so changes to the mapped DTO reach the
                // database only through Save. When the exam has no row, the mapper is given null.
                return await c.ExamCheckList.AsNoTracking().FirstOrDefaultAsync(ch => ch.ExamId == examId);
            });
            return _mapper.Map<ExamCheckList>(checkList);
        }

        public async Task<ExamCheckList> ResetScanner(ExamView exam)
        {
            await ResetTestScan(exam);

            var checkList = await GetCheckList(exam.Id);
            checkList.ScannerName = null;
            checkList.TestScanCompleted = null;
            checkList.ProtocolSaved = null;
            checkList.ScannerCalibrationCompleted = null;

            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetScanner(ExamView exam, string scanner)
        {
            var checkList = await GetCheckList(exam.Id);
            checkList.ScannerName = scanner;
            checkList.TestScanCompleted = null;
            checkList.ProtocolSaved = null;
            checkList.ScannerCalibrationCompleted = null;
            return await Save(checkList);
        }

        public async Task<ExamCheckList> SetDateTimeChecked(ExamView exam, bool isChecked)
        {
            var checkList = await GetCheckList(exam.Id);
            // This works like the check in SetProtocolSaved: an unchanged value returns the row
            // without clearing ProtocolSaved. A stored null with isChecked false still counts as a
            // change and is written.
            if (checkList.SystemDateTimeChecked == isChecked)
                return checkList;
            checkList.SystemDateTimeChecked = isChecked;
            checkList.ProtocolSaved = null;
            return await Save(checkList);
        }

        /// <summary>
        /// Clears the same two fields that ResetTestScan clears first, but leaves the stored test
        /// scans in place.
        /// </summary>
        public async Task<ExamCheckList> ResetTestScanState(Guid examId )
        {
            var checkList = await GetCheckList(examId);
            checkList.ProtocolSaved = null;
            checkList.TestScanCompleted = null;
            return await Save(checkList);
        }

        /// <summary>
        /// All steps run in one transaction. The checklist flags are cleared and saved first, then
        /// the test auditorium's scans, loaded with their images, are removed. A failure after the
        /// first save rolls back both steps, and the error is logged and rethrown.
        /// </summary>
        public async Task<ExamCheckList> ResetTestScan(ExamView exam)
        {
            return await _scanDb.ExecuteAsync(async c =>
            {
                using (var tran = c.Database.BeginTransaction())
                {
                    try
                    {
                        var chkList = await c.ExamCheckList.FirstOrDefaultAsync(i => i.ExamId == exam.Id);
                        if (chkList != null)
                        {
                            chkList.TestScanCompleted = null;
                            chkList.ProtocolSaved = null;
                            await c.SaveChangesAsync();
                        }

                        // Test scans belong to the auditorium with code 10000 for this exam. If
                        // that auditorium does not exist, only the checklist reset is committed.
                        var testAuditory = await c.Auditories.FirstOrDefaultAsync(a => a.ExamId == exam.Id && a.Code == Core.ScanConstants.TestScanCode);
                        if (testAuditory == null)
                        {
                            tran.Commit();
                            return _mapper.Map<ExamCheckList>(chkList);
                        }


                        var scans = await c.Scans.
                            Include(s => s.Image).
                            Where(s => s.AuditoryId == testAuditory.Id).
                            ToListAsync();

                        // When there are no scans, the second save is skipped and the transaction
                        // commits with only the checklist change.
                        if (scans.Any())
                        {
                            c.Scans.RemoveRange(scans);
                            await c.SaveChangesAsync();
                        }
                        tran.Commit();
                        return _mapper.Map<ExamCheckList>(chkList);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, true);
                        tran.Rollback();
                        throw;
                    }
                }
            });
            
        }
    }
}
