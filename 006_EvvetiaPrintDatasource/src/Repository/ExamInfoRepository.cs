/*
 * Stores and reads exam records and the rows attached to them: symmetric key, CSP container, full
 * package, protocol data, auditorium, packages, and printed documents with their printings. Every
 * method does its work inside a callback passed to PrintDbWrapper.Execute, which hands the
 * callback a context c. Most setters first write the dependent row with ExamInfoId set to
 * exam.Key, then point the in-memory exam at it and return that same exam, so callers keep working
 * with the returned object. ClearEquipment chains SetPrintedDocuments and SetSymmetricKey, and
 * SetAuditory delegates to AuditoriumInfoRepository over the same wrapper.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Evvetia.Enum;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;
using Evvetia.Print.Datasource.Enum;

namespace Evvetia.Print.Datasource.Repository
{
    public class ExamInfoRepository
    {
        /// <summary>
        /// Shared by every method and passed on to AuditoriumInfoRepository in SetAuditory; this
        /// class opens no context of its own.
        /// </summary>
        private readonly PrintDbWrapper _printDb;
     

        public ExamInfoRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        /// <summary>
        /// A null symmerticKey removes the exam's stored key row and clears the exam's link, but
        /// still records fileName. A non-null key is upserted, linked and saved along with the
        /// exam.
        /// </summary>
        public ExamInfo SetSymmetricKey(ExamInfo exam, SymmetricKeyContainer symmerticKey, string fileName)
        {
            _printDb.Execute(c =>
            {
                try
                {
                    if (symmerticKey == null)
                    {
                        // Looked up by ExamInfoId rather than by the key's own identity, so
                        // whatever row belongs to this exam is removed.
                        var key = c.SymmetricKeyContainers.FirstOrDefault(s => s.ExamInfoId == exam.Key);
                        if (key != null)
                        {
                            c.SymmetricKeyContainers.Remove(key);
                            c.SaveChanges();
                        }

                        exam.KeyFileName = fileName;
                        exam.SymmetricKey = null;
                        c.ExamInfo.AddOrUpdate(exam);
                        c.SaveChanges();
                        return;
                    }


                    symmerticKey.ExamInfoId = exam.Key;
                    // Upserts by ExamInfoId, so an existing container for this exam is overwritten
                    // instead of a second one being added. The key is saved before the exam row so
                    // the exam can reference it.
                    c.SymmetricKeyContainers.AddOrUpdate(s => s.ExamInfoId, symmerticKey);
                    c.SaveChanges();
                    exam.SymmetricKey = symmerticKey;
                    exam.KeyFileName = fileName;
                    c.ExamInfo.AddOrUpdate(exam);
                    c.SaveChanges();
                }
                catch (System.Exception)
                {
                    throw;
                }
            });

            return exam;
        }

        /// <summary>
        /// With a container, it is linked to the exam, upserted, and the confirmation flag is
        /// stored with the exam. With null and an existing container, the container row is deleted
        /// and the exam's link and flag are cleared. With null and no container, nothing is
        /// changed.
        /// </summary>
        public ExamInfo SetCspContainer(ExamInfo exam, SelectedCspContainer container, bool isConfirmed)
        {
            _printDb.Execute(c =>
            {
                if (container == null)
                {
                    var existCont = c.CspContainers.FirstOrDefault(s => s.ExamInfoId == exam.Key);
                    if (existCont != null)
                    {
                        c.CspContainers.Remove(existCont);
                        c.SaveChanges();
                        exam.SelectedCspContainer = null;
                        exam.IsConfirmedCspContainer = false;
                        c.ExamInfo.AddOrUpdate(exam);
                        return;
                    }
                }
                else
                {
                    // ExamInfoId must be set before the upsert so the container row is tied to
                    // this exam.
                    container.ExamInfoId = exam.Key;
                    c.CspContainers.AddOrUpdate(container);
                    exam.SelectedCspContainer = container;
                    exam.IsConfirmedCspContainer = isConfirmed;
                    c.ExamInfo.AddOrUpdate(exam);
                    c.SaveChanges();
                }
            });

            return exam;
        }

        /// <summary>
        /// Same pattern as SetSymmetricKey, but for the full package. A null package with no stored
        /// package leaves the exam untouched.
        /// </summary>
        public ExamInfo SetFullPackage(ExamInfo exam, FullPackage package)
        {
            _printDb.Execute(c =>
            {
                var fp = c.FullPackages.FirstOrDefault(s => s.ExamInfoId == exam.Key);
                if (package == null)
                {
                    if (fp != null)
                    {
                        c.FullPackages.Remove(fp);
                        c.SaveChanges();
                        exam.FullPackage = null;
                        return;
                    }
                }
                else
                {
                    package.ExamInfoId = exam.Key;
                    // Matching on ExamInfoId keeps one full package per exam: a second call
                    // replaces the row instead of adding one.
                    c.FullPackages.AddOrUpdate(s=>s.ExamInfoId,package);
                    c.SaveChanges();
                    exam.FullPackage = package;
                }
                
            });
            
            return exam;
        }

        /// <summary>
        /// Any exception during the upsert is swallowed. The exam is still returned, with
        /// EvvetiaProtokolData left as it was before the call.
        /// </summary>
        public ExamInfo SetEvvetiaProtocolData(ExamInfo exam, EvvetiaProtokolData protocol)
        {
            return _printDb.Execute(c =>
            {
                try
                {
                    protocol.ExamInfoId = exam.Key;
                    c.ProtocolData.AddOrUpdate(protocol);
                    c.SaveChanges();
                    exam.EvvetiaProtokolData = protocol;
                }
                catch (Exception)
                {
                    // ignored
                }

                return exam;

            });
        }

        /// <summary>
        /// The auditorium is saved through AuditoriumInfoRepository.AddEntity, and whatever entity
        /// that returns becomes exam.AuditoriumInfo.
        /// </summary>
        public ExamInfo SetAuditory(ExamInfo exam, AuditoriumInfo auditory)
        {
            var repo = new AuditoriumInfoRepository(_printDb);
            exam.AuditoriumInfo = repo.AddEntity(auditory);

            return exam;
        }

        /// <summary>
        /// Adds doc if its Key is new. Otherwise it merges the incoming printings into the stored
        /// document and returns every printed document of the exam, with printings, after saving.
        /// </summary>
        public List<PrintedDocument> AddPrintedDocument(ExamInfo exam, PrintedDocument doc)
        {
            // Set outside the callback, so the new document belongs to this exam even when it is
            // added as a whole graph.
            doc.ExamInfoId = exam.Key;
            return _printDb.Execute(c =>
            {
                try
                {
                    // Printings are included so the loop and the removal step below can compare
                    // against the stored children.
                    var existOriginalDoc = c.PrintedDocuments.Include(p => p.Printings).FirstOrDefault(p => p.Key == doc.Key);

                    if (existOriginalDoc == null)
                    {
                        c.PrintedDocuments.Add(doc);
                    }
                    else
                    {
                        foreach (var printing in doc.Printings)
                        {
                            var existDocumentInfo = existOriginalDoc.Printings.FirstOrDefault(x => x.Key == printing.Key);
                            if (existDocumentInfo == null)
                            {
                                printing.PrintedDocument_Key = existOriginalDoc.Key;

                                // The navigation is cleared and only the foreign key is kept. That
                                // way, adding the printing does not also pull the detached parent
                                // document object into the context.
                                printing.PrintedDocument = null;
                                c.PrintDocumentInfos.Add(printing);
                            }
                            else
                            {
                                printing.PrintedDocument = null;
                                printing.PrintedDocument_Key = existOriginalDoc.Key;
                                c.PrintDocumentInfos.AddOrUpdate(printing);
                            }
                        }

                        // Every stored printing whose key is missing from the incoming document is
                        // deleted. Example: stored keys {A,B,C} and incoming {B,D} gives D added,
                        // B updated, and A and C removed.
                        var deletingPrintings = existOriginalDoc.Printings.Where(x => !doc.Printings.Select(i=>i.Key).Contains(x.Key));
                        c.PrintDocumentInfos.RemoveRange(deletingPrintings);
                    }

                    c.SaveChanges();
                    return c.PrintedDocuments.Include(p => p.Printings).Where(x=>x.ExamInfoId==exam.Key).ToList();
                }
                catch (Exception)
                {
                    throw;
                }
            });
        }

        /// <summary>
        /// Deletes the document with doc's Key if it exists, then returns the exam's remaining
        /// documents with printings. An unknown key just returns the current list.
        /// </summary>
        public List<PrintedDocument> DeletePrintedDocument(ExamInfo exam, PrintedDocument doc)
        {
            return _printDb.Execute(c =>
            {
                var origin = c.PrintedDocuments.FirstOrDefault(p => p.Key == doc.Key);
                if (origin != null)
                {
                    c.PrintedDocuments.Remove(origin);
                    c.SaveChanges();
                }

                return c.PrintedDocuments.Include(p => p.Printings).Where(p => p.ExamInfoId == exam.Key).ToList();
            });
        }
        /// <summary>
        /// Keys missing from the database are skipped, and SaveChanges runs only when at least one
        /// match was found. The exam's remaining documents are then loaded and assigned to
        /// exam.PrintedDocuments.
        /// </summary>
        public ExamInfo DeletePrintedDocuments(ExamInfo exam, IEnumerable<PrintedDocument> docs)
        {
            var list = _printDb.Execute(c =>
            {
                var keys = docs.Select(d => d.Key);
                // Printings are loaded with their documents so the context knows about the
                // children when the parents are removed.
                var toDel = c.PrintedDocuments.Include(p => p.Printings).Where(p => keys.Contains(p.Key)).ToList();
                if (toDel.Any())
                {
                    c.PrintedDocuments.RemoveRange(toDel);
                    c.SaveChanges();
                }

                return c.PrintedDocuments.Include(p => p.Printings).Where(p => p.ExamInfoId == exam.Key).ToList();
            });
            exam.PrintedDocuments = list;
            return exam;
        }

        /// <summary>
        /// Null or empty input deletes all of the exam's printed documents. Otherwise the given
        /// documents are upserted by Key, and stored documents that are not in the list stay in
        /// place. Either way, exam.PrintedDocuments is refreshed.
        /// </summary>
        public ExamInfo SetPrintedDocuments(ExamInfo exam, IEnumerable<PrintedDocument> printedDocs)
        {
            _printDb.Execute(c =>
            {
                var toDelete = c.PrintedDocuments
                    .Where(p => p.ExamInfoId == exam.Key)
                    .ToList();
                if (printedDocs == null || !printedDocs.Any())
                {
                    c.PrintedDocuments.RemoveRange(toDelete);
                    c.SaveChanges();
                    exam.PrintedDocuments = new List<PrintedDocument>();
                    return;
                }

                // Matching is on Key, so each supplied document updates the row with the same Key
                // or is inserted as new.
                c.PrintedDocuments.AddOrUpdate(p => p.Key, printedDocs.ToArray());
                c.SaveChanges();
                exam.PrintedDocuments = c.PrintedDocuments
                    .Include(p => p.Printings)
                    .Where(p => p.ExamInfoId == exam.Key).ToList();
            }
            );
            return exam;
        }

        /// <summary>
        /// Loads two levels deep: each document's printings and each printing's package, through
        /// the string include path.
        /// </summary>
        public List<PrintedDocument> GetPrintedDocuments(ExamInfo exam)
        {
            return _printDb.Execute(c => c.PrintedDocuments
                .Include(p => p.Printings)
                .Include("Printings.Package")
                .Where(p => p.ExamInfoId == exam.Key)
                .ToList());
        }

        /// <summary>
        /// Loads every exam with all of its related rows eagerly, so callers can read them without
        /// further queries.
        /// </summary>
        public IList<ExamInfo> GetAll()
        {
            return _printDb
                .Execute(c => c.ExamInfo
                    .Include(x => x.AuditoriumInfo)
                    .Include(x => x.Packages)
                    .Include(x => x.FullPackage)
                    .Include(x => x.PrintedDocuments)
                    .Include("PrintedDocuments.Printings")
                    .Include(x => x.SelectedCspContainer)
                    .Include(x => x.SymmetricKey)
                    .ToList());
                    
        }

        /// <summary>
        /// AsNoTracking returns detached exams, so changes made to them are not saved through this
        /// context. Only exams that have at least one document whose Action is PrintDocument are
        /// returned.
        /// </summary>
        public IList<ExamInfo> GetEvvetiaProcessedPrintedDocument()
        {
            return _printDb
                .Execute(c => c.ExamInfo.AsNoTracking()
                               .Include(x => x.PrintedDocuments)
                               .Include("PrintedDocuments.Printings")
                               .Where(x=>x.PrintedDocuments.Any(p=>p.Action == EvvetiaProcessAction.PrintDocument))
                               .ToList());
        }

        public ExamInfo GetLastAuditoriumInfo()
        {
            // Among exams with an auditorium, this picks the one with the latest Date. It returns
            // null when there is none.
            return _printDb.Execute(c => c.ExamInfo.Where(x => x.AuditoriumInfo != null).OrderByDescending(x => x.Date).FirstOrDefault());
            
        }

        /// <summary>
        /// Detached exams whose ConfirmEquipment flag is false, each with its full package loaded.
        /// </summary>
        public IList<ExamInfo> GetNotConfirmEquipment()
        {
            return _printDb
                .Execute(c => c.ExamInfo.AsNoTracking()
                               .Include(x => x.FullPackage)
                               .Where(x => !x.ConfirmEquipment).ToList());
        }

       
        /// <summary>
        /// Removes the exam with the given ExamGlobalId together with its logger journal entries,
        /// printed documents with their printings, and protocol data, all in one SaveChanges. An
        /// unknown id does nothing.
        /// </summary>
        public void Delete(int examGlobalId)
        {
            _printDb.Execute(c =>
            {
                try
                {
                    var exam = c.ExamInfo.Include(x => x.AuditoriumInfo)
                        .Include(x => x.FullPackage)
                        .Include(x => x.SymmetricKey)
                        .Include(x => x.SelectedCspContainer)
                        .FirstOrDefault(ex => ex.ExamGlobalId == examGlobalId);
                    if (exam != null)
                    {
                        var logers = c.LoggerLournals.Where(x => x.CurrentExam.Key == exam.Key).ToList();
                        // Left as a query and run when passed to RemoveRange below. The printings
                        // are removed before their documents, and the exam is removed last.
                        var prints = c.PrintedDocuments.Include(p => p.Printings)
                            .Include("Printings.Package")
                            .Where(p => p.ExamInfoId == exam.Key);
                        var protocols = c.ProtocolData.Include(p => p.AllKims).Include(p => p.AllPackages).Where(p=> p.ExamInfoId==exam.Key);

                        c.LoggerLournals.RemoveRange(logers);
                        
                        c.PrintDocumentInfos.RemoveRange(prints.SelectMany(p=>p.Printings));
                        c.PrintedDocuments.RemoveRange(prints);
                        c.ProtocolData.RemoveRange(protocols);

                        c.ExamInfo.Remove(exam);
                        
                        c.SaveChanges();

                    }
                }
                catch (Exception)
                {
                    throw;
                }
            });
        }

        /// <summary>
        /// Only the first exam with this WaveCode is removed, and its related rows are not loaded
        /// or removed here.
        /// </summary>
        public void DeleteByWaveCode(int waveCode)
        {
            _printDb.Execute(c =>
            {
                var exam = c.ExamInfo.FirstOrDefault(ex => ex.WaveCode == waveCode);
                if (exam != null)
                {
                    // удаляем
                    c.ExamInfo.Remove(exam);
                    c.SaveChanges();
                }
            });
        }

        /// <summary>
        /// Order matters: printed documents are cleared first, then the symmetric key is removed
        /// with a null file name. Only after that is CryptoInstalled reset on the exam those calls
        /// returned.
        /// </summary>
        public void ClearEquipment(ExamInfo exam)
        {
            exam = SetPrintedDocuments(exam, null);
            exam = SetSymmetricKey(exam, null, null);
            exam.CryptoInstalled = null;
            _printDb.Execute(c => { c.ExamInfo.AddOrUpdate(exam); });
        }

        /// <summary>
        /// The auditorium is upserted before the exam so the exam row can reference it. A null
        /// auditorium is skipped.
        /// </summary>
        public void Update(ExamInfo currentExam)
        {
            _printDb.Execute(c =>
            {
                if (currentExam.AuditoriumInfo != null)
                {
                    c.AuditoriumInfos.AddOrUpdate(currentExam.AuditoriumInfo);
                }

                c.ExamInfo.AddOrUpdate(currentExam);
                c.SaveChanges();
            });
        }

        /// <summary>
        /// Targets exams whose auditorium region differs from the station's region. Each one loses
        /// its full package, key, protocol data and printed documents, its run state is reset, and
        /// it is moved to the station's region and sourceType. Example: station region 77 and exam
        /// region 50 means the exam is reset and becomes region 77.
        /// </summary>
        public void ResetExams(StationInfo station, SourceType sourceType)
        {
            _printDb.Execute(c =>
            {
                try
                {
                   // Every dependent row removed in the loop is included here, so the navigation
                   // properties are populated when checked for null.
                   var exams = c.ExamInfo.Include(ex => ex.AuditoriumInfo)
                        .Include(ex=>ex.FullPackage)
                        .Include(ex=>ex.EvvetiaProtokolData)
                        .Include(ex=>ex.SymmetricKey)
                        .Include(ex=>ex.PrintedDocuments)
                        .Include("PrintedDocuments.Printings")
                        .Where(ex => ex.AuditoriumInfo.RegionCode != station.RegionCode).ToList();

                    foreach (var exam in exams)
                    {
                        if (exam.FullPackage != null)
                            c.FullPackages.Remove(exam.FullPackage);

                        if (exam.SymmetricKey != null)
                            c.SymmetricKeyContainers.Remove(exam.SymmetricKey);

                        if (exam.EvvetiaProtokolData != null)
                            c.ProtocolData.Remove(exam.EvvetiaProtokolData);
                        if (exam.PrintedDocuments != null)
                            c.PrintedDocuments.RemoveRange(exam.PrintedDocuments);

                        exam.IsOrganizatorStarted = false;
                        exam.FullPackage = null;
                        exam.SymmetricKey = null;
                        exam.ConfirmEquipment = false;
                        exam.ProtocolPrinted = false;
                        exam.EvvetiaProtokolData = null;
                        exam.StartEvvetiaPrintTime = null;
                        exam.EndEvvetiaPrintTime = null;
                        exam.PrintedDocuments = null;
                        exam.KeyFileName = null;
                        exam.ParticipantsCount = 0;
                        // Setting the region here means a second call with the same station finds
                        // no exams and changes nothing.
                        exam.AuditoriumInfo.RegionCode = station.RegionCode;
                        exam.AuditoriumInfo.Source = sourceType;
                    }
                    c.SaveChanges();
                    
                    
                }
                catch (Exception)
                {
                    throw;
                }
            });
        }


        /// <summary>
        /// Locks the first station row and saves only if it was not already locked, so repeated
        /// calls are harmless. A missing station or any exception leaves it unchanged without
        /// reporting.
        /// </summary>
        public void LockStationInfo()
        {
            _printDb.Execute(c =>
            {
                try
                {
                    var station = c.StationInfo.FirstOrDefault();
                    if (station == null) return;
                    if (station.IsLocked)
                        return;
                    station.IsLocked = true;
                    c.SaveChanges();
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Deletes the exam's full package row if present and clears the link. Unlike
        /// SetFullPackage, it never inserts.
        /// </summary>
        public ExamInfo DeleteFullPackage(ExamInfo exam)
        {
            _printDb.Execute(c =>
            {
                var fp = c.FullPackages.FirstOrDefault(p => p.ExamInfoId == exam.Key);
                if (fp != null)
                {
                    c.FullPackages.Remove(fp);
                    c.SaveChanges();
                    exam.FullPackage = null;
                }
            });

            return exam;
        }

        /// <summary>
        /// Removes the full packages of every exam. SaveChanges is skipped when the table is
        /// already empty.
        /// </summary>
        public void DeleteAllFullPackages()
        {
            _printDb.Execute(c =>
            {
                var existed = c.FullPackages.ToList();
                if (existed.Any())
                {
                    c.FullPackages.RemoveRange(existed);
                    c.SaveChanges();
                }
            });
        }

        /// <summary>
        /// Upserts the package with its ExamInfoId set, then reloads all of the exam's packages
        /// into exam.Packages so the returned list includes the new one.
        /// </summary>
        public ExamInfo AddPackage(ExamInfo exam, Package package)
        {
            return _printDb.Execute(c =>
            {
                package.ExamInfoId = exam.Key;
                c.Packages.AddOrUpdate(package);
                c.SaveChanges();
                exam.Packages = c.Packages.Where(p => p.ExamInfoId == exam.Key).ToList();
                return exam;
            });
        }

        public EvvetiaProtokolData GetEvvetiaProtocolData(Guid examId)
        {
            // Returns null when the exam has no protocol data.
            return _printDb.Execute(c => c.ProtocolData.FirstOrDefault(p => p.ExamInfoId == examId));
        }

        public FullPackage GetFullPackage(ExamInfo ei)
        {
            // Returns null when the exam has no full package.
            return _printDb.Execute(c => c.FullPackages.FirstOrDefault(p => p.ExamInfoId == ei.Key));
        }
    }
}
