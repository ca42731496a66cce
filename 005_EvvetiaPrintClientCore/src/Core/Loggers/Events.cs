/*
 * Holds one current exam in a static property and offers static queries and updates around it:
 * exam source checks, crypto key and container state, print journal entries, additional-print
 * records, packages and station codes. Most writes change the in-memory ExamInfo and then persist
 * it through repositories resolved from the Autofac container or the common service locator.
 * Several repository calls return an updated exam that replaces the current one. The current exam
 * must be set first, for example through SaveAuditoriumInfo or ResetCspContainer; many members
 * require it, while the source checks and some properties fall back to defaults when it is null.
 * Print state is grouped into PrintedDocument entries per action and printer, each holding
 * PrintDocumentInfo records keyed by document name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonServiceLocator;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Crypto.Infrastructure;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Crypto.Interfaces;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Services.RegionSourceManagers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Enum;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Print.PdfHelper.Common;
using Evvetia.Serializer.Serializer;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;
using ILogger = Evvetia.Common.Infrastructure.ILogger;

namespace Evvetia.Print.Client.Core.Core.Loggers
{
	public class Events
	{
		/// <summary>
		/// Static event, so subscribers stay referenced until they unsubscribe; raised only through
		/// RaiseAuditoryChanged.
		/// </summary>
		public static event EventHandler OnAuditoryChanged;

		/// <summary>
		/// Shared state for every member below. It is replaced whenever a repository call returns a
		/// new exam instance, so callers holding an older reference may see stale data after such
		/// calls.
		/// </summary>
		private static ExamInfo CurrentExam { get; set; }

		public static bool IsUsb()
		{
			// Each null check short-circuits, so with no exam or no auditorium info this returns
			// false rather than throwing; IsCd and IsInternet follow the same pattern.
			return CurrentExam != null && CurrentExam.AuditoriumInfo != null &&
			       CurrentExam.AuditoriumInfo.Source == SourceType.Flash;
		}

		public static bool IsCd()
		{
			return CurrentExam != null && CurrentExam.AuditoriumInfo != null &&
			       CurrentExam.AuditoriumInfo.Source == SourceType.Cd;
		}

		public static bool IsInternet()
		{
			return IsInternet(CurrentExam);
		}

		/// <summary>
		/// Overload for an exam other than the current one; a null exam gives false.
		/// </summary>
		public static bool IsInternet(ExamInfo ei)
		{
			return ei != null && ei.AuditoriumInfo != null &&
			       ei.AuditoriumInfo.Source == SourceType.PerpetrationInternet;
		}

		public static bool UseListening()
		{
			// No exam, or a subject code of 0, counts as listening being used. Otherwise both the
			// internet source and the subject type must match.
			if (CurrentExam == null || CurrentExam.SubjectCode == 0) return true;
			var subject = AutofacBuilder.Get<SubjectRepository>().Get(CurrentExam.SubjectCode);
			return IsInternet() && subject.SubjectType == SubjectType.LanguageCodeMei;
		}

		public static bool IsScanAllowed(int subjectCode, int regionCode)
		{
			// An unknown subject code means scanning is not allowed. The region lookup runs only
			// after the subject is found.
			var sub = AutofacBuilder.Get<SubjectRepository>().Get(subjectCode);
			if (sub == null)
				return false;

			// Both conditions must hold: the region's source permits scanning in the auditorium,
			// and the subject is not a voice blank set.
			return AutofacBuilder.Get<IRegionSourceManager>().GetSourceByRegion(regionCode).ScanInAuditory && sub.BlankSetType != BlankSetType.Voice;
		}

		public static bool IsScanAllowed()
		{
			// With no exam or no auditorium info this returns false without touching either
			// repository.
			return CurrentExam != null && CurrentExam.AuditoriumInfo != null &&
			       IsScanAllowed(CurrentExam.SubjectCode, CurrentExam.AuditoriumInfo.RegionCode);
		}

		public static bool IsVoiceExam(int subjectCode)
		{
			// An unknown subject is treated as not a voice exam.
			var sub = AutofacBuilder.Get<SubjectRepository>().Get(subjectCode);
			if (sub == null)
				return false;
			return sub.BlankSetType == BlankSetType.Voice;
		}

		public static bool IsScanInAuditory(int regionCode)
		{
			return AutofacBuilder.Get<IRegionSourceManager>().GetSourceByRegion(regionCode).ScanInAuditory;
		}

		public static ExamInfo GetExamInfo()
		{

			return CurrentExam;
		}

		public static Station GetStation()
		{
			// The null-conditional applies only to CurrentExam. With no exam, every code is null
			// and IsReserve falls back to false.
			return new Station
			{
				Region = CurrentExam?.AuditoriumInfo.RegionCode,
				Msu = CurrentExam?.AuditoriumInfo.MsuCode,
				Ppe = CurrentExam?.AuditoriumInfo.StationCode,
				IsReserve = CurrentExam?.AuditoriumInfo.IsReserve ?? false,
				ComputerNumber = CurrentExam?.AuditoriumInfo.PositionNumber,
			};
		}

		public static void ConfirmAuditorySettings()
		{
			if (CurrentExam != null)
			{
				// The flag is set before Update so that the stored row records the confirmation.
				CurrentExam.ConfirmEquipment = true;
				AutofacBuilder.Get<ExamInfoRepository>().Update(CurrentExam);
			}
		}

		public static void SaveCurrentWizardStep(string typeName)
		{
			if (CurrentExam != null)
			{
				CurrentExam.CurrentWizardStep = typeName;
				// Exams with a non-positive global id keep the step only in memory, so it is lost
				// unless they are saved later.
				if (CurrentExam.ExamGlobalId > 0) AutofacBuilder.Get<ExamInfoRepository>().Update(CurrentExam);
			}
		}

		public static bool? IsCryptoInstalled
		{
			// Null means either that no exam is current or that the exam has no stored value.
			get { return CurrentExam?.CryptoInstalled; }
			set
			{
				if (CurrentExam != null)
				{
					CurrentExam.CryptoInstalled = value;
					AutofacBuilder.Get<ExamInfoRepository>().Update(CurrentExam);
				}
			}
		}

		public static bool IsConfirmedCspContainer =>
			CurrentExam != null && CurrentExam.IsConfirmedCspContainer;

		public static SelectedCspContainer CspContainerSelected
		{
			get => CurrentExam?.SelectedCspContainer;
			set
			{
				if (CurrentExam != null)
				{
					CurrentExam.SelectedCspContainer = value;
					// Persists through SaveAuditoriumInfo, which also re-assigns CurrentExam and
					// clears the auditorium's HasChanges flag.
					SaveAuditoriumInfo(CurrentExam);
				}
			}
		}

		public static DateTime GetKeyUploadTime
		{
			get
			{
				if (CurrentExam?.SymmetricKey != null)
				{
					return CurrentExam.SymmetricKey.KeyUploadTime;
				}

				// DateTime.MinValue signals that no symmetric key is loaded.
				return DateTime.MinValue;
			}
		}

		public static ExamInfo ResetCspContainer(ExamInfo exam)
		{
			// Clears the container and its confirmed flag in storage. The exam returned by the
			// repository becomes current, even if it differs from the one passed in.
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>()
				.SetCspContainer(exam, null, false);
			return CurrentExam;
		}

		public static void SetCspChecked(bool value)
		{
			if (CurrentExam != null)
			{
				// Sets the flag on the in-memory object first, then stores the container together
				// with the same flag. The result replaces CurrentExam.
				CurrentExam.IsConfirmedCspContainer = value;
				CurrentExam = AutofacBuilder.Get<ExamInfoRepository>()
					.SetCspContainer(CurrentExam, CurrentExam.SelectedCspContainer, value);
			}
		}

		public static async void SaveAuditoriumInfo(ExamInfo info, bool save = true)
		{
			// The exam becomes current even when it is not persisted, which happens when the
			// global id is -1 or save is false.
			CurrentExam = info;

			if (info.ExamGlobalId == -1)
			{
				return;
			}

			if (save)
			{
				AutofacBuilder.Get<ExamInfoRepository>().Update(info);
				// HasChanges is cleared only after a successful Update, so an exception from the
				// repository leaves it set.
				info.AuditoriumInfo.HasChanges = false;
			}

			CurrentExam = info;
		}

		public static void RaiseAuditoryChanged(object sender)
		{
			OnAuditoryChanged?.Invoke(sender, new EventArgs());
		}

		public static ExamInfo GetCurrentExamInfo()
		{
			return CurrentExam;
		}

		public static SymmetricKeyContainer GetSymmetricKeyContainer()
		{
			if (CurrentExam != null)
			{
				return CurrentExam.SymmetricKey;
			}

			return null;
		}

		public static PasswordExchange[] PasswordExchange()
		{
			// Requires a loaded key container. A null password, or any deserialization failure,
			// gives an empty array rather than an exception.
			var pass = GetSymmetricKeyContainer().KeyPassword;
			if (pass == null) return new PasswordExchange[0];

			var ser = AutofacBuilder.Get<IBSerializer>();
			try
			{
				return ser.Deserialize<PasswordExchange[]>(pass);
			}
			catch (Exception)
			{
				return new PasswordExchange[0];
			}
		}

		public static string GetSymmetricKeyFileName()
		{
			if (CurrentExam != null)
			{
				return CurrentExam.KeyFileName;
			}

			return null;
		}

		public static void SaveSymmetricKeyContainer(SymmetricKeyContainer key, string fileName = null)
		{
			if (CurrentExam != null)
			{
				// The key is stored only when an exam is current, but the journal entry below is
				// written in either case.
				CurrentExam = AutofacBuilder.Get<ExamInfoRepository>()
					.SetSymmetricKey(CurrentExam, key, fileName);
			}

			// A file name marks a key loaded from a file and is logged under one action. Without a
			// file name, only the key password was loaded, which is logged under another action.
			if (fileName != null)
				AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.FixedGetKeyFromServiceportal,
					$"Успешно загружен ключ для экзамена {CurrentExam}\n Имя файла ключа {fileName} "));
			else
				AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.FixedLoadSessionKeyOnPortal,
					$"Успешно загружен пароль ключа для экзамена {CurrentExam}"));


		}

		public static void CompleteExam()
		{
			var ei = GetExamInfo();
			// EndPrintTime is write-once, so only the first completion time (HH:mm) is kept.
			// IsPrintComplete persists immediately.
			EndPrintTime = DateTime.Now.ToString("HH:mm");
			IsPrintComplete = true;

			ei.IsCompleteExam = true;
			// This setter changes only memory; the Update on the next line persists it together
			// with IsCompleteExam because ei is the same current exam object.
			IsAdditionalPrintComplete = true;
			AutofacBuilder.Get<ExamInfoRepository>().Update(ei);
		}

		public static void DecopleteExam()
		{
			var ei = GetExamInfo();
			// Requires a current exam. Only the completion flag is cleared; print flags and times
			// stay as they are.
			ei.IsCompleteExam = false;
			AutofacBuilder.Get<ExamInfoRepository>().Update(ei);
		}

		public static bool IsCompleteExam => GetExamInfo().IsCompleteExam;

		public static void ProtocolPrinted(string messageStatus, bool success)
		{
			var ei = GetExamInfo();
			// The status is persisted first, so a failure while removing the package still leaves
			// the protocol result stored.
			ei.ProtocolPrinted = success;
			ei.ProtocolMessageStatus = messageStatus;
			AutofacBuilder.Get<ExamInfoRepository>().Update(ei);

			if (success && IsInternet())
			{
				// Only successful prints on an internet-sourced exam drop the package, and
				// removePackInfo: false keeps the package info record.
				ServiceLocator.Current.GetInstance<IFullPackageManager>().RemovePackage(ei, removePackInfo: false);
			}
		}

		public static void ResetScannerCalibration()
		{
			ExamInfo ex = GetExamInfo();
			IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
			// Blocks the caller until the async lookup finishes. If no exam matches the wave,
			// subject and date, calibration is left untouched.
			ExamView exam = AsyncHelper.RunSync(() => examService.GetExamAsync(ex.WaveCode, ex.SubjectCode, ex.ExamDateDate));
			if (exam == null)
				return;
			ICheckRequirementsService checkRequirementsService = ServiceLocator.Current.GetInstance<ICheckRequirementsService>();
			AsyncHelper.RunSync(() => checkRequirementsService.ResetScannerCalibrationState(exam));
		}

		public static void ChangeAuditoryCode(int auditoriumCode)
		{
			// The scanning exam exists only where scanning is allowed, as at the protocol step.
			if (!IsScanAllowed())
				return;
			ExamInfo ex = GetExamInfo();
			IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
			// A missing maximum participant count is passed as 0.
			AsyncHelper.RunSync(() => examService.AddOrUpdateExam(ex.WaveCode, ex.SubjectCode, ex.ExamDateDate, auditoriumCode, AppConfigContainer.GetMaxParticipantCount() ?? 0));
		}

		public static bool IsFCTExam()
		{
			// Any wave code above 900 qualifies, for example 901 gives true and 900 gives false;
			// no exam gives false.
			return CurrentExam != null && CurrentExam.WaveCode > 900;
		}

		public static PrintedDocument GetPrintedDocument(ActionEnum action, string printerName = null)
		{
			// Requires a current exam. Without a printer name only successful entries that still
			// have a printer count; with a name, any status for that printer counts. The first
			// match in stored order is returned.
			IEnumerable<PrintedDocument> docs = GetExamInfo().PrintedDocuments.Where(c => c.Action == action);
			if (string.IsNullOrEmpty(printerName))
				docs = docs.Where(d => d.IsSuccess && d.PrinterName != null).ToList();
			else
				docs = docs.Where(d => d.PrinterName == printerName).ToList();
			return docs.FirstOrDefault();
		}

		/// <summary>
		/// Получить список печатаемых документов
		/// </summary>
		/// <param name="action">Событие печати</param>
		/// <returns>Список печатаемых документов</returns>
		public static List<PrintDocumentInfo> GetPrintDocumentInfo(ActionEnum action)
		{
			var res = new List<PrintDocumentInfo>();
			var exam = GetExamInfo();
			if (exam != null)
			{
				// Only entries that belong to this exam's key and have a non-null Printings list
				// contribute. All their records are flattened into res, and with no exam the list
				// stays empty.
				var pds = exam.PrintedDocuments
					.Where(c => c.ExamInfoId == exam.Key && c.Action == action && c.Printings != null);
				pds.Do(x => res.AddRange(x.Printings));
			}

			return res;
		}

		public static List<PrintedDocument> GetPrintDocuments(ExamInfo exam)
		{
			return AutofacBuilder.Get<PrintDocumentInfoRepository>().GetPrintedDocuments(exam);
		}

		public static PrintDocumentInfo GetLastNotApprovePrintDocumentInfo()
		{
			// Among not-approved records, the one with the highest package number wins. OrderBy is
			// stable, so among equal numbers the last in original order is returned.
			return GetPrintDocumentInfo(ActionEnum.PrintAgainCompleted).Where(x =>
					x.PrintDocumentStatus == PrintDocumentStatus.NotApproved)
				.OrderBy(x => x.EvvetiaNumber)
				.LastOrDefault();
		}

		public static PrintDocumentInfo[] GetPrintedEvvetiaDocument(PrintDocumentStatus[] statuses = null)
		{
			return GetPrintedEvvetiaDocument(GetExamInfo(), statuses);
		}


		public static PrintDocumentInfo[] GetPrintedEvvetiaDocument(ExamInfo examInfo,
			PrintDocumentStatus[] statuses = null)
		{
			var list = AutofacBuilder.Get<PrintDocumentInfoRepository>().GetPrintedDocuments(examInfo);
			// Returns early when no entry for this action exists, which also covers an empty list.
			if (list.All(x => x.Action != ActionEnum.PrintAgainCompleted))
			{
				return new PrintDocumentInfo[0];
			}

			return list
				.Where(x => x.Action == ActionEnum.PrintAgainCompleted)
				.Aggregate(new List<PrintDocumentInfo>(), (total, next) =>
				{
					// A null statuses array keeps every record. Otherwise a record is kept when
					// its status is in the array, so for example { Success, NotApproved } drops
					// Deleted records. Distinct then removes repeated records according to the
					// record type's equality.
					total.AddRange(next.Printings.Where(x =>
						statuses == null || statuses.Any(s => s == x.PrintDocumentStatus)));
					return total;
				}).Distinct().ToArray();
		}

		/// <summary>
		/// Получить информацию о печатаемом документе по параметрам
		/// </summary>
		/// <param name="action">Событие печати</param>
		/// <param name="documentName">имя документа</param>
		/// <returns>Информация об печатаемом документе</returns>
		public static PrintDocumentInfo GetPrintDocumentInfo(ActionEnum action, string documentName)
		{
			var ei = GetExamInfo();

			// Looks up by action and document name across all printers. When nothing matches, a
			// placeholder entry is created for the configured printer and persisted, so the next
			// call finds it.
			var pd = AutofacBuilder.Get<ExamInfoRepository>()
				.GetPrintedDocuments(ei)
				.FirstOrDefault(c =>
					c.Action == action && c.Printings.Any(z => z.DocumentName == documentName));

			if (pd == null)
			{
				pd = new PrintedDocument(action)
				{
					PrinterName = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(),
					ExamInfoId = ei.Key
				};

				pd.Printings.Add(new PrintDocumentInfo
				{
					DocumentName = documentName,
					PrintDate = DateTime.Now,
					PrintStatusDate = DateTime.Now,
				});

				// The repository returns the exam's updated document list, which replaces the
				// in-memory list so later lookups on CurrentExam see the new entry.
				CurrentExam.PrintedDocuments = AutofacBuilder.Get<ExamInfoRepository>()
					.AddPrintedDocument(ei, pd);
			}

			return pd.Printings.FirstOrDefault(z => z.DocumentName == documentName);
		}


		/// <summary>
		/// Добавить статус о печати документа
		/// </summary>
		/// <param name="action">Событие печати</param>
		/// <param name="documentName">Название документа</param>
		/// <param name="evvetiaNumber">Номер пакета</param>
		/// <param name="status">Статус печати документа</param>
		/// <param name="imageType">Тип картинки</param>
		public static PrintDocumentInfo AddOrUpdatePrintDocumentInfo(ActionEnum action, string documentName, int evvetiaNumber, PrintDocumentStatus status, ImageType imageType, string statusMessage)
		{
			// Entries are matched by action and the currently configured printer, so switching
			// printers starts a separate PrintedDocument for the same action.
			var printer = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter();
			var ei = GetExamInfo();
			var pd = AutofacBuilder.Get<ExamInfoRepository>()
				.GetPrintedDocuments(ei)
				.FirstOrDefault(c =>
					c.Action == action && c.PrinterName == printer);

			if (pd == null)
			{
				pd = new PrintedDocument(action)
				{
					ExamInfoId = ei.Key,
					PrinterName = printer
				};
			}

			// evvetiaNumber is used only when the entry is created. An existing entry keeps its
			// package number and gets only its status, date, image type and message updated.
			var doc = pd.Printings.FirstOrDefault(z => z.DocumentName == documentName);
			if (doc == null)
			{
				doc = new PrintDocumentInfo(pd.PrinterName, evvetiaNumber)
				{
					PrintedDocument = pd,
					DocumentName = documentName,
					PagesCount = 0
				};

				pd.Printings.Add(doc);
			}

			// These fields are overwritten on every call, whether the record is new or existing.
			doc.PrintDocumentStatus = status;
			doc.PrintStatusDate = DateTime.Now;
			doc.ImageType = imageType;
			doc.StatusMessage = statusMessage;
			// Persists the whole printer entry and refreshes the current exam's document list with
			// the repository result.
			CurrentExam.PrintedDocuments =
				AutofacBuilder.Get<ExamInfoRepository>().AddPrintedDocument(ei, pd);
			return doc;
		}

		internal static void AddOrUpdatePrintDocumentInfo(PrintDocumentInfo pdi)
		{
			// Requires a current exam; the repository decides whether the record is added or
			// updated.
			CurrentExam.PrintedDocuments = AutofacBuilder.Get<PrintDocumentInfoRepository>().AddOrUpdate(CurrentExam, pdi);
		}

		public static IEnumerable<string> GetKimsPrintedProcessed()
		{
			// Limited to processed exams in the current exam's wave, excluding deleted records.
			// Names are not de-duplicated, so one name printed for two exams appears twice.
			var list = AutofacBuilder.Get<ExamInfoRepository>().GetEvvetiaProcessedPrintedDocument()
				.Where(x => x.WaveCode == CurrentExam.WaveCode).SelectMany(x => x.PrintedDocuments)
				.Where(x => x.Action == ActionEnum.PrintAgainCompleted).SelectMany(x =>
					x.Printings.Where(z => z.PrintDocumentStatus != PrintDocumentStatus.Deleted))
				.Select(x => x.DocumentName);
			return list.ToArray();
		}

		public static IEnumerable<string> GetKimsProcessed()
		{
			// Same flattening as GetKimsPrintedProcessed but across every processed exam, without
			// the wave filter.
			var list = AutofacBuilder.Get<ExamInfoRepository>().GetEvvetiaProcessedPrintedDocument()
				.Aggregate(new List<PrintedDocument>(), (total, next) =>
				{
					total.AddRange(next.PrintedDocuments);
					return total;
				}).Where(x => x.Action == ActionEnum.PrintAgainCompleted)
				.Aggregate(new List<string>(), (total, next) =>
				{
					total.AddRange(next.Printings
						.Where(x => x.PrintDocumentStatus != PrintDocumentStatus.Deleted)
						.Select(x => x.DocumentName));
					return total;
				});

			return list.ToArray();
		}

		public static IEnumerable<string> GetKimsProcessedExam(PrintDocumentStatus? status = null,
			bool? main = null)
		{
			var pds = GetPrintDocuments(GetExamInfo())
				.Where(x => x.Action == ActionEnum.PrintAgainCompleted).ToList();
			if (!pds.Any()) return Enumerable.Empty<string>();
			var list = pds.Aggregate(new List<string>(), (total, next) =>
				{
					// A null status keeps all statuses. main = true keeps records where
					// IsAdditionalPrint is false, and main = false keeps those where it is true.
					// Distinct then drops repeated names.
					total.AddRange(next.Printings.Where(x =>
							(!status.HasValue || x.PrintDocumentStatus == status) &&
							(!main.HasValue || main != x.IsAdditionalPrint))
						.Select(x => x.DocumentName));
					return total;
				})
				.Distinct();
			return list.ToArray();
		}

		/// <summary>
		/// Определить максимальный пакет
		/// </summary>
		/// <returns>Номер пакета</returns>
		public static int GetKimsMaxPackage()
		{
			var pds = GetPrintDocuments(GetExamInfo())
				.Where(x => x.Action == ActionEnum.PrintAgainCompleted).ToList();
			if (!pds.Any()) return 0;
			// Collects every package number across all printers, for example 2, 5 and 3 give 5.
			// With no entries for this action the result is 0.
			var kims = pds.Aggregate(new List<int>(), (total, next) =>
					{
						total.AddRange(next.Printings
								.Select(x => x.EvvetiaNumber));
						return total;
					});
			if (kims != null && kims.Any())
				return kims.Max();
			return 0;
		}

		/// <summary>
		/// Получить следующий номер пакета для печати документа
		/// </summary>
		/// <param name="evvetiaNumber">Название документа</param>
		/// <returns>Номер пакета</returns>
		public static int GetKimsMaxPackage(string evvetiaNumber)
		{
			var pds = GetPrintDocuments(GetExamInfo())
				.Where(x => x.Action == ActionEnum.PrintAgainCompleted).ToList();

			// The parameter is compared with document names. A name already printed keeps its
			// package number, for example 3. An unseen name gets the overall maximum plus one, for
			// example 5 + 1 = 6, or 1 when nothing is printed yet.
			if (pds.Any(x => x.Printings.Any(z => z.DocumentName == evvetiaNumber)))
				return pds.SelectMany(x => x.Printings).FirstOrDefault(x => x.DocumentName == evvetiaNumber).EvvetiaNumber;
			return GetKimsMaxPackage() + 1;
		}

		/// <summary>
		/// Получить список успешно напечатанных документов
		/// </summary>
		/// <returns>Список документов</returns>
		public static string[] GetKimsPrintedSuccessfully(bool? main = null)
		{
			var exam = GetExamInfo();
			var pc = GetPrintDocuments(exam);

			var list = pc.Where(x => x.Action == ActionEnum.PrintAgainCompleted)
				.Aggregate(new List<string>(), (total, next) =>
				{
					// Only records with Success status count, and main filters in the same way as
					// GetKimsProcessedExam. Names are not de-duplicated.
					total.AddRange(next.Printings.Where(x =>
						x.PrintDocumentStatus == PrintDocumentStatus.Success &&
						(!main.HasValue || main != x.IsAdditionalPrint)).Select(x => x.DocumentName));

					return total;
				});

			return list.ToArray();
		}

		public static void LogPrintDone(ActionEnum action, PrintDocumentInfo info)
		{
			var ei = GetExamInfo();
			// Finds or creates the entry for this action and the record's own printer, not the
			// configured one.
			var pd = GetPrintDocuments(ei).FirstOrDefault(x => x.Action == action && x.PrinterName == info.PrinterName);

			if (pd == null)
			{
				pd = new PrintedDocument(action) { PrinterName = info.PrinterName, ExamInfoId = ei.Key };
			}

			if (pd.Printings == null)
			{
				pd.Printings = new List<PrintDocumentInfo>();
			}

			// Removing any record with the same Id before adding keeps the record from appearing
			// twice when it is logged again.
			pd.Printings.RemoveAll(x => x.Id == info.Id);
			info.PrintedDocument = pd;
			pd.Printings.Add(info);

			CurrentExam.PrintedDocuments = AutofacBuilder.Get<ExamInfoRepository>().AddPrintedDocument(ei, pd);
		}

		public static PrintedDocument AuditoryPrintedDocument(ActionEnum action, string printer)
		{
			var ex = GetExamInfo();
			if (ex == null)
				return null;
			return GetPrintDocuments(ex).FirstOrDefault(x => x.Action == action && x.PrinterName == printer);
		}

		public static PrintedDocument AuditoryPrintedDocument(ActionEnum action)
		{
			var ex = GetExamInfo();
			if (ex == null)
				return null;
			// Only successful entries that still have a printer match;
			// RemovePrintedDocument(action, printer) clears the printer name, which hides an entry
			// from this lookup.
			return GetPrintDocuments(ex)
				.FirstOrDefault(x => x.Action == action && x.IsSuccess && x.PrinterName != null);
		}

		public static void RemovePrintedDocument(ActionEnum action, string printer)
		{
			var ex = GetExamInfo();

			if (ex == null)
				return;

			// Entries are detached from the printer rather than deleted, so printer-based lookups
			// no longer find them. Nothing is saved when no entry matches.
			var docs = GetPrintDocuments(ex).Where(x => x.Action == action && x.PrinterName == printer);
			if (docs.Any())
			{
				foreach (var printedDocument in docs)
				{
					printedDocument.PrinterName = null;
				}

				CurrentExam = AutofacBuilder.Get<ExamInfoRepository>()
					.SetPrintedDocuments(CurrentExam, CurrentExam.PrintedDocuments);
			}
		}

		public static void RemovePrintedDocument(ActionEnum action)
		{
			var ei = GetExamInfo();
			// The matching entries are deleted in storage, and the exam returned by the repository
			// becomes current.
			var docs = GetPrintDocuments(ei).Where(x => x.Action == action).ToList();
			if (!docs.Any())
				return;
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>().DeletePrintedDocuments(ei, docs);
		}


		public static void LockStationInfo()
		{
			AutofacBuilder.Get<ExamInfoRepository>().LockStationInfo();
		}

		public static EvvetiaProtokolData GetEvvetiaProtokolData()
		{
			// Requires a current exam; the Guid overload reads any exam's data from the repository
			// instead.
			return GetExamInfo().EvvetiaProtokolData;
		}

		public static EvvetiaProtokolData GetEvvetiaProtokolData(Guid examId)
		{
			return AutofacBuilder.Get<ExamInfoRepository>().GetEvvetiaProtocolData(examId);
		}

		public static void SaveEvvetiaProtokolData(EvvetiaProtokolData info)
		{
			var ei = GetExamInfo();
			// Links the data to the current exam's key before saving, overwriting whatever id the
			// caller set.
			info.ExamInfoId = ei.Key;
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>().SetEvvetiaProtocolData(ei, info);
		}

		public static int GetAdditionalNeededPrintCount()
		{
			// No open additional-print record gives 0.
			var info = GetNotCompletedAdditionalPrintInfo();
			if (info == null)
				return 0;
			return info.NeededToPrintCount;
		}


		public static void SaveAdditionalPrintInfo(AdditionalPrintInfo info)
		{
			var el = GetExamInfo();
			// Always ties the record to the current exam's global id, ignoring what the caller
			// set.
			info.ExamGlobalId = el.ExamGlobalId;
			AutofacBuilder.Get<AdditionalPrintInfoRepository>().AddOrUpdate(info);
		}

		public static AdditionalPrintInfo GetNotCompletedAdditionalPrintInfo()
		{
			var el = GetExamInfo();
			// Only records not yet completed count; the newest by Date wins, and null means none
			// are open.
			var infos = AutofacBuilder.Get<AdditionalPrintInfoRepository>().Get(el.ExamGlobalId).Where(x => !x.Completed);
			if (!infos.Any())
				return null;
			return infos.OrderByDescending(c => c.Date).FirstOrDefault();
		}

		public static int AdditionalEvvetiaSum()
		{
			var el = GetExamInfo();
			return AutofacBuilder.Get<AdditionalPrintInfoRepository>().GetSumParticipantsCount(el.ExamGlobalId);
		}

		public static int ParticipantsCount
		{
			get
			{
				var examInfo = GetExamInfo();
				// Gives 0 when no exam is current; the setter requires one, persists the count and
				// journals the new value.
				return examInfo?.ParticipantsCount ?? 0;
			}
			set
			{
				var examInfo = GetExamInfo();
				examInfo.ParticipantsCount = value;
				AutofacBuilder.Get<ExamInfoRepository>().Update(examInfo);
				AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.SetParticipantsCount, value));
			}
		}

		public static bool IsOrganizatorStarted
		{
			get
			{
				var exam = GetExamInfo();
				if (exam == null)
					return false;
				return exam.IsOrganizatorStarted;
			}
			set
			{
				var exam = GetExamInfo();

				if (exam != null)
				{
					exam.IsOrganizatorStarted = value;
					AutofacBuilder.Get<ExamInfoRepository>().Update(exam);
				}
			}
		}

		public static bool IsComputerInfoSaved
		{
			get => GetComputerInfoSaved();
			// The assigned value is ignored: any assignment adds a journal record, and the getter
			// reports true once a record for that action exists.
			set => SetComputerInfoSaved();
		}

		private static void SetComputerInfoSaved()
		{
			AutofacBuilder.Get<LoggerLournalRepository>()
				.Add(new LoggerLournal(ActionEnum.IsComputerInfoSaved, ""));
		}

		private static bool GetComputerInfoSaved()
		{
			return Get(ActionEnum.IsComputerInfoSaved) != null;
		}

		public static bool IsPrintComplete
		{
			// Requires a current exam; the setter persists immediately.
			get => GetExamInfo().PrintEvvetiaCompleted;
			set
			{
				var exam = GetExamInfo();
				exam.PrintEvvetiaCompleted = value;
				AutofacBuilder.Get<ExamInfoRepository>().Update(exam);
			}
		}

		public static bool IsAdditionalPrintComplete
		{
			get => GetExamInfo().AdditionalPrintComplete;
			// Changes only the in-memory exam; it is stored by the next Update of that exam, as
			// CompleteExam does.
			set => GetExamInfo().AdditionalPrintComplete = value;
		}

		public static string StartPrintTime
		{
			get => GetStartPrintTime();
			set => SetStartPrintTime(value);
		}

		private static string GetStartPrintTime()
		{
			return GetExamInfo().StartEvvetiaPrintTime;
		}

		private static void SetStartPrintTime(string time)
		{
			var exam = GetExamInfo();
			// Write-once: after "09:15" is stored, a later "09:40" is ignored. Clearing it
			// requires setting the exam field directly.
			if (!string.IsNullOrEmpty(exam.StartEvvetiaPrintTime))
				return;
			exam.StartEvvetiaPrintTime = time;
			AutofacBuilder.Get<ExamInfoRepository>().Update(exam);
		}

		public static string EndPrintTime
		{
			get => GetEndPrintTime();
			set => SetEndPrintTime(value);
		}

		private static string GetEndPrintTime()
		{
			return GetExamInfo().EndEvvetiaPrintTime;
		}

		private static void SetEndPrintTime(string time)
		{
			var exam = GetExamInfo();
			// Same write-once rule as the start time, so CompleteExam does not overwrite an
			// earlier end time.
			if (!string.IsNullOrEmpty(exam.EndEvvetiaPrintTime))
				return;
			exam.EndEvvetiaPrintTime = time;
			AutofacBuilder.Get<ExamInfoRepository>().Update(exam);
		}

		public static LoggerLournal Get(ActionEnum action)
		{
			return AutofacBuilder.Get<LoggerLournalRepository>().Get(action);
		}

		public static void AddPackage(ExamInfo ei, Package package)
		{
			// Whichever exam is passed, the exam returned by the repository becomes current;
			// SetFullPackage and RemoveFullPackage behave the same way.
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>().AddPackage(ei, package);
		}

		public static FullPackage GetFullPackage(ExamInfo ei)
		{
			return AutofacBuilder.Get<ExamInfoRepository>().GetFullPackage(ei);
		}

		public static void SetFullPackage(ExamInfo ei, FullPackage package)
		{
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>().SetFullPackage(ei, package);
		}

		public static void ChangeRegionCode(int region, int msu, int stationCode, int positionNumber)
		{
			var info = AutofacBuilder.Get<StationInfoRepository>().Get();
			// changeReg is true only when a stored station existed with a different region. The
			// first setup logs all four codes but triggers no reset.
			bool changeReg = info != null && info.RegionCode != region;
			StringBuilder sb = new StringBuilder();
			if (info == null || info.RegionCode != region)
				sb.AppendLine($"Изменен код региона {info?.RegionCode} на {region}");
			if (info == null || info.MsuCode != msu)
				sb.AppendLine($"Изменен код МСУ {info?.MsuCode} на {msu}");
			if (info == null || info.StationCode != stationCode)
				sb.AppendLine($"Изменен код ППЭ {info?.StationCode} на {stationCode}");
			if (info == null || info.PositionNumber != positionNumber)
				sb.AppendLine($"Изменен № компьютера {info?.PositionNumber} на {positionNumber}");
			// The messages are built before Set so they show the old values; info now holds the
			// saved station used for the reset below.
			info = AutofacBuilder.Get<StationInfoRepository>().Set(region, msu, stationCode, positionNumber);
	        if (sb.Length != 0)
				AutofacBuilder.Get<ILogger>().Info(sb.ToString());
			if(changeReg)
			{
				var src = ServiceLocator.Current.GetInstance<IRegionSourceManager>().GetSourceByRegion(region);
				// After a region change, exams are reset to the new region's source type, and all
				// additional-print records and full packages are removed.
				ServiceLocator.Current.GetInstance<ExamInfoRepository>().ResetExams(info, sourceType: src.Source);
				ServiceLocator.Current.GetInstance<AdditionalPrintInfoRepository>().Delete();
				ServiceLocator.Current.GetInstance<IFullPackageManager>().RemoveAllFullPackages();

			}
		}

		public static void RemoveFullPackage(ExamInfo exam)
		{
			CurrentExam = AutofacBuilder.Get<ExamInfoRepository>().DeleteFullPackage(exam);
		}

		public static void RemoveAllFullPackages()
		{
			// Deletes packages in storage only; CurrentExam is not reloaded here.
			AutofacBuilder.Get<ExamInfoRepository>().DeleteAllFullPackages();
		}
	}
}
