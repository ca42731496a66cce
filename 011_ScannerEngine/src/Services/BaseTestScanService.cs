/*
 * Builds a test-scan summary for one exam from a set of scans: a count of works, a "blanks and
 * forms" tree, a "special situations" tree, and the number of rooms found. GetStatistic stores the
 * station and the mandatory blank types in fields, then calls the two tree builders, which read
 * those fields. Each Fill method filters scans by blank type and flags, then adds one child node
 * with a state, a message and the matching scan keys. SetRootState then derives each root's state
 * from its children, so it must run after every Fill call for that root. The fields are
 * overwritten on every GetStatistic call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Extension;
using Evvetia.ValidationMessage.Enums;
using Scanner.Engine.Constants;
using Scanner.Engine.Dto;
using Scanner.Engine.Dto.TestScans;
using Scanner.Engine.Extensions;
using Scanner.Engine.Interfaces;
using Scanner.Engine.Utils;

namespace Scanner.Engine.Services
{
    public class BaseTestScanService : ITestScanService
    {
        /// <summary>
        /// Stored from the constructor; no method shown here reads it.
        /// </summary>
        private readonly IStatisticService _statisticService;
        /// <summary>
        /// Written by FillAuditories and read back by GetStatistic after the trees are built.
        /// </summary>
        protected int AuditoryCount;
        /// <summary>
        /// Set by GetStatistic and read by FillAuditories; it must be non-null whenever at least
        /// one room group is found.
        /// </summary>
        protected List<BlankType> MandatoryBlankTypes;
        /// <summary>
        /// Set by GetStatistic and read by FillOtherStation for the region and PPE comparison.
        /// </summary>
        protected Station Station;

        public BaseTestScanService(IStatisticService statisticService)
        {
            _statisticService = statisticService;
        }

        /// <summary>
        /// Returns null when there is no exam. Object initializer members are assigned in source
        /// order, so Roots is filled first. That runs FillAuditories before AuditoryCount is read,
        /// and the field then holds this call's room count.
        /// </summary>
        public TestScanStatistic GetStatistic(Station station, ExamView exam, IEnumerable<Scan> scans, List<BlankType> mandBlankTypes)
        {
            if (exam == null) return null;
            Station = station;
            // Materialised once so that every check below filters the same list and does not
            // re-run a lazy source.
            var scanList = scans.ToList();
            MandatoryBlankTypes = mandBlankTypes;
            return new TestScanStatistic
            {
                WorksCount = GetWorksCount(scanList),
                Roots =
                {
                    CalculateBlanksAndForms(exam, scanList),
                    CalculateNotifications(exam, scanList)
                },
                AuditoryCount = AuditoryCount
            };
        }

        /// <summary>
        /// Counts scans whose type includes every bit of Label. A single-type Label scan counts,
        /// and so does a combined type that contains Label.
        /// </summary>
        protected virtual int GetWorksCount(List<Scan> scans)
        {
            return scans.Count(b => b.BlankType.HasFlag(BlankBarcodeType.Label));
        }

        /// <summary>
        /// The root lists every scan Id, whether or not a child node claims it. FillDbo may add no
        /// node, so the root can have two or three children.
        /// </summary>
        protected virtual TreeViewNode CalculateBlanksAndForms(ExamView exam, List<Scan> scans)
        {
            var root = new TreeViewNode
            {
                Name = "Бланки и формы",
                IsChecked = true,
                ScanKeys = scans.Select(s => s.Id).ToList()
            };
            FillStaff(exam, scans, root);
            FillDbo(exam, scans, root);
            FillAuditories(scans, root);
            // Red is only the fallback for a root whose children all have state 0. Otherwise the
            // children decide the state.
            SetRootState(root, CheckRuleResult.Red);
            return root;
        }

        /// <summary>
        /// Red outranks Yellow, which outranks Green. For example, children Green, Yellow, Green
        /// give Yellow, and Green, Yellow, Red give Red.
        /// </summary>
        protected virtual void SetRootState(TreeViewNode root, CheckRuleResult defaultState)
        {
            // When no child has a state yet, the root takes the given default.
            if (root.Nodes.All(n => n.State == 0))
            {
                root.State = defaultState;
                return;
            }
            root.State = root.Nodes.GetAllNodes().Any(n => n.State == CheckRuleResult.Red) ? CheckRuleResult.Red : root.Nodes.GetAllNodes().Any(n => n.State == CheckRuleResult.Yellow) ? CheckRuleResult.Yellow :
            CheckRuleResult.Green;
        }

        /// <summary>
        /// Groups parsed answer-sheet QR data by station GUID, station number, room and reserve
        /// flag. The same room printed on two stations therefore yields two groups.
        /// </summary>
        protected virtual void FillAuditories(IEnumerable<Scan> scans, TreeViewNode root)
        {
            BlankBarcodeType blanksWhoutDop = BlankBarcodeType.Label | BlankBarcodeType.Answers1 |
                                              BlankBarcodeType.Answers2Sheet1 | BlankBarcodeType.Answers2Sheet2;
            // HasFlag is called on the combined mask with the scan's type as argument, so a scan
            // passes when its type is one of the four answer-sheet flags or a mix of them;
            // additional-answer sheets are left out of room grouping. A scan with BlankType 0 would
            // pass too, since every mask contains zero, so it is excluded. Scans whose QR was
            // flagged unreadable are dropped before parsing.
            var auditories = scans.Where(s => blanksWhoutDop.HasFlag(s.BlankType) && s.BlankType != BlankBarcodeType.None && !s.BadFormatType.HasFlag(BadFormatType.QrCode))
                .Select(s => BlankQrInfo.Parse(s.Id, s.QrCode))
                .Where(x => x != null)
                .GroupBy(b => new { StationGuid = b.StationGuid, b.QrStationInfo.StationNumber, Auditory = b.QrStationInfo.Auditory, IsReserve = b.QrStationInfo.IsReserve }).ToList();
            var auditoryRoot = new TreeViewNodeSimple
            {
                Name = $"Аудитории: {auditories.Count()}",
                ScanKeys = null
            };
            // With no parsable sheets the node is Red and the count is set to 0 before returning.
            // This way GetStatistic never reports a count left over from an earlier call.
            if (!auditories.Any())
            {
                auditoryRoot.State = CheckRuleResult.Red;
                auditoryRoot.Message = "Не отсканирован ни один полный комплект бланков (тестовое сканирование не может быть завершено)";
                root.Nodes.Add(auditoryRoot);
                AuditoryCount = auditories.Count;
                return;
            }
            var mandatoryBlankTypes = MandatoryBlankTypes;
            var isAllAuditoryOk = true;

            foreach (var auditory in auditories)
            {
                // Matches scans to the group through the keys of the parsed QR entries, then keeps
                // distinct (Type, SubType) pairs.
                var auditoryBlanks = scans.Where(b => auditory.Select(i => i.Key).Contains(b.Id))
                    .Select(b => new BlankType { Type = b.BlankType, SubType = b.BlankSubType })
                    .Distinct(new BlankTypeEqualityCompare())
                    .OrderBy(b => b.Type).ToList();
                // The group is complete when every mandatory pair is among its pairs. Example:
                // mandatory {Label, Answers1} and group {Label, Answers1, Answers2Sheet1} gives an
                // intersection of 2, which equals 2, so the group is Green. If Answers1 is
                // missing, 1 is not 2, so it is Red. An empty mandatory list makes every group
                // Green.
                var areBlanksSufficient = mandatoryBlankTypes.Intersect(auditoryBlanks, new BlankTypeEqualityCompare()).Count() ==
                                          mandatoryBlankTypes.Count;
                // One incomplete room turns the whole room node Red.
                isAllAuditoryOk &= areBlanksSufficient;
                auditoryRoot.Nodes.Add(new TreeViewNode
                {
                    Name = $"{auditory.Key.Auditory} №{auditory.Key.StationNumber}{(auditory.Key.IsReserve ? "(резерв)" : "")}: {auditory.Count()}",
                    State = areBlanksSufficient ? CheckRuleResult.Green : CheckRuleResult.Red,
                    Message = areBlanksSufficient ? string.Empty : $"Аудитория {auditory.Key.Auditory} - не полный комплект (тестовое сканирование не может быть завершено)",
                    ScanKeys = auditory.Select(q => q.Key).ToList()
                });
            }
            auditoryRoot.State = isAllAuditoryOk ? CheckRuleResult.Green : CheckRuleResult.Red;
            auditoryRoot.Message = isAllAuditoryOk ? string.Empty : "Не для всех аудиторий отсканированы полные комплекты (тестовое сканирование не может быть завершено)";
            root.Nodes.Add(auditoryRoot);
            AuditoryCount = auditories.Count;
        }

        /// <summary>
        /// Adds a node only for the Ege and Gia9 blank sets, so other sets have no ДБО2 check at
        /// all.
        /// </summary>
        protected virtual void FillDbo(ExamView exam, List<Scan> scans, TreeViewNode root)
        {
            if (exam.Subject.BlankSetType == Scheduler.Core.Enums.BlankSetType.Ege ||
                    exam.Subject.BlankSetType == Scheduler.Core.Enums.BlankSetType.Gia9)
            {
                // Uses exact type equality, so combined flag values are not counted here.
                var dbo2Forms = scans.Where(s => s.BlankType == BlankBarcodeType.AdditionalAnswers2).ToList();
                root.Nodes.Add(new TreeViewNode
                {
                    Name = $"ДБО2: {dbo2Forms.Count}",
                    State = dbo2Forms.Any() ? CheckRuleResult.Green : CheckRuleResult.Red,
                    Message = dbo2Forms.Any() ? string.Empty : "Отсутствуют ДБО2 (тестовое сканирование не может быть завершено)",
                    ScanKeys = dbo2Forms.Select(s => s.Id).ToList()
                });
            }
        }

        /// <summary>
        /// Takes every PPE form and requires at least one whose subtype is the form code for this
        /// exam. Kege needs Web, Gvve needs Oral, and every other blank set needs Var5.
        /// </summary>
        protected virtual void FillStaff(ExamView exam, List<Scan> scans, TreeViewNode root)
        {
            var ppeForms = scans.Where(s => s.BlankType == BlankBarcodeType.PpeForm).ToList();
            var vedType = exam.Subject.BlankSetType == Scheduler.Core.Enums.BlankSetType.Kege ? FormStationCodes.Web : exam.Subject.BlankSetType == Scheduler.Core.Enums.BlankSetType.Gvve ? FormStationCodes.Oral : FormStationCodes.Var5;
            var hasVedForm = ppeForms.Any(f => f.BlankSubType == vedType);
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Штаб ППЭ: {ppeForms.Count}",
                State = hasVedForm ? CheckRuleResult.Green : CheckRuleResult.Red,
                ScanKeys = ppeForms.Select(s => s.Id).ToList(),
                Message = hasVedForm ? string.Empty : "Отсутствует обязательная форма " + vedType.GetDescription() + " (тестовое сканирование не может быть завершено)"
            });
        }

        /// <summary>
        /// Runs eight independent checks. Yellow results are warnings with no blocking text. Red
        /// results carry the message that test scanning cannot be completed. When no child has a
        /// state, the root defaults to Green.
        /// </summary>
        protected virtual TreeViewNode CalculateNotifications(ExamView exam, List<Scan> scans)
        {
            var root = new TreeViewNodeSimple
            {
                Name = "Особые ситуации",
                ScanKeys = null
            };
            FillUnknown(scans, root);
            FillOtherSubject(exam, scans, root);
            FillOtherStation(scans, root);
            FillDuplicatePrintStation(scans, root);
            FillBlanksWithoutBc(scans, root);
            FillBlanksWithoutQr(scans, root);
            FillFormsWithoutQr(scans, root);
            FillBadFormat(scans, root);
            SetRootState(root, CheckRuleResult.Green);
            // Collected only after all checks have run. A scan can match more than one check, so
            // its key can appear more than once. For example, a blank with the QrCode flag appears
            // both under bad format and under blanks without QR.
            root.ScanKeys = root.Nodes.SelectMany(n => n.ScanKeys).ToList();
            return root;
        }

        /// <summary>
        /// A scan qualifies if any one of the Border, QrCode or Honesty flags is set. The result is
        /// only a warning (Yellow).
        /// </summary>
        protected virtual void FillBadFormat(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var badFormat = scans.Where(s => s.BadFormatType.HasFlag(BadFormatType.Border)
                                             || s.BadFormatType.HasFlag(BadFormatType.QrCode) ||
                                             s.BadFormatType.HasFlag(BadFormatType.Honesty))
                .ToList();
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Некачественные изображения: {badFormat.Count}",
                State = badFormat.Any() ? CheckRuleResult.Yellow : CheckRuleResult.Green,
                ScanKeys = badFormat.Select(s => s.Id).ToList(),
                Message =
                    badFormat.Any()
                        ? $"Найдены некачественные изображения: {badFormat.Count}шт."
                        : string.Empty
            });
        }

        /// <summary>
        /// Covers station, PPE and room forms whose QR was flagged unreadable. Unlike answer
        /// blanks, these only raise a warning.
        /// </summary>
        protected virtual void FillFormsWithoutQr(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var formsWithoutQr = scans.Where(s => (BlankBarcodeType.StationForm | BlankBarcodeType.PpeForm | BlankBarcodeType.AuditoryForm)
                                                      .HasFlag(s.BlankType) && s.BlankType != BlankBarcodeType.None && s.BadFormatType.HasFlag(BadFormatType.QrCode))
                .ToList();
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Не определен QR формы: {formsWithoutQr.Count}",
                State = formsWithoutQr.Any() ? CheckRuleResult.Yellow : CheckRuleResult.Green,
                ScanKeys = formsWithoutQr.Select(s => s.Id).ToList(),
                Message =
                    formsWithoutQr.Any()
                        ? $"Найдены формы, на которых не обнаружен QR-код: {formsWithoutQr.Count}шт."
                        : string.Empty
            });
        }

        /// <summary>
        /// Only answer-related blank types, including ДБО2, are checked against the exam's subject
        /// code; forms are not. Any mismatch makes the node Red.
        /// </summary>
        protected virtual void FillOtherSubject(ExamView exam, IEnumerable<Scan> scans, TreeViewNode root)
        {
            var otherSubjectBlanks = scans
                .Where(s => (BlankBarcodeType.Label | BlankBarcodeType.Answers1 | BlankBarcodeType.Answers2Sheet1 |
                             BlankBarcodeType.Answers2Sheet2 | BlankBarcodeType.AdditionalAnswers2).HasFlag(s.BlankType) && s.BlankType != BlankBarcodeType.None &&
                            s.SubjectCode != exam.Subject.Code).ToList();
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Другой предмет: {otherSubjectBlanks.Count}",
                State = otherSubjectBlanks.Any() ? CheckRuleResult.Red :
                CheckRuleResult.Green,
                ScanKeys = otherSubjectBlanks.Select(s => s.Id).ToList(),
                Message =
                    otherSubjectBlanks.Any()
                        ? $"Найдены бланки другого предмета: {otherSubjectBlanks.Count}шт. (тестовое сканирование не может быть завершено)"
                        : string.Empty
            });
        }

        /// <summary>
        /// Scans with an empty QR string are skipped before parsing, and additional-answer sheets
        /// are left out.
        /// </summary>
        protected virtual void FillDuplicatePrintStation(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var list = new List<Guid>();
            var stationGroups = scans.Where(d => !string.IsNullOrEmpty(d.QrCode))
                .Where(d => (BlankBarcodeType.Label | BlankBarcodeType.Answers1 | BlankBarcodeType.Answers2Sheet1 |
                             BlankBarcodeType.Answers2Sheet2).HasFlag(d.BlankType) && d.BlankType != BlankBarcodeType.None)
                .Select(d => BlankQrInfo.Parse(d.Id, d.QrCode))
                .Where(x => x != null)
                .GroupBy(b => new { b.StationGuid });
            foreach (var stationGroup in stationGroups)
            {
                // When one station GUID carries more than one distinct station info (as decided by
                // QrStationInfoEqualityComparer), every scan under that GUID is listed. Example:
                // three sheets with one station info and two with another under one GUID add five
                // keys and make the node Yellow.
                if (stationGroup.GroupBy(b => b.QrStationInfo, new QrStationInfoEqualityComparer()).Count() > 1)
                {
                    list.AddRange(stationGroup.Select(b => b.Key));
                }
            }
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Дубль станции печати: {list.Count}",
                State = list.Any() ? CheckRuleResult.Yellow : CheckRuleResult.Green,
                ScanKeys = list,
                Message =
                    list.Any()  ? $"Найдены разные комплекты бланков, напечатанные на одной станции печати: {list.Count()}шт." : string.Empty
            });
        }

        /// <summary>
        /// Covers the same five answer types as the subject check. The query is not materialised,
        /// so Count, Any and Select each re-filter scans.
        /// </summary>
        protected virtual void FillBlanksWithoutQr(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var blanksWihoutQr = scans.Where(s => (BlankBarcodeType.Label | BlankBarcodeType.Answers1 |
                                                   BlankBarcodeType.Answers2Sheet1 | BlankBarcodeType.Answers2Sheet2 |
                                                   BlankBarcodeType.AdditionalAnswers2).HasFlag(s.BlankType) && s.BlankType != BlankBarcodeType.None &&
                                                  s.BadFormatType.HasFlag(BadFormatType.QrCode));
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Не определен QR бланка: {blanksWihoutQr.Count()}",
                State = blanksWihoutQr.Any() ? CheckRuleResult.Red :
                CheckRuleResult.Green,
                ScanKeys = blanksWihoutQr.Select(s => s.Id).ToList(),
                Message = blanksWihoutQr.Any() ? $"Найдены бланки, на которых не обнаружен QR-код: {blanksWihoutQr.Count()}шт. (тестовое сканирование не может быть завершено)" : string.Empty
            });
        }

        /// <summary>
        /// Uses the Honesty bad-format flag as the marker for a blank whose barcode was not read. A
        /// match makes the node Red.
        /// </summary>
        protected virtual void FillBlanksWithoutBc(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var blanksWithoutBc = scans.Where(s => (BlankBarcodeType.Label | BlankBarcodeType.Answers1 |
                                                    BlankBarcodeType.Answers2Sheet1 | BlankBarcodeType.Answers2Sheet2 |
                                                    BlankBarcodeType.AdditionalAnswers2).HasFlag(s.BlankType) && s.BlankType != BlankBarcodeType.None &&
                                                  s.BadFormatType.HasFlag(BadFormatType.Honesty));
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Не определен ШК бланка: {blanksWithoutBc.Count()}",
                State = blanksWithoutBc.Any() ? CheckRuleResult.Red :
                CheckRuleResult.Green,
                ScanKeys = blanksWithoutBc.Select(s => s.Id).ToList(),
                Message =
                    blanksWithoutBc.Any()
                        ? $"Найдены бланки, на которых не определен ШК: {blanksWithoutBc.Count()}шт. (тестовое сканирование не может быть завершено)"
                        : string.Empty
            });
        }

        /// <summary>
        /// Compares the QR's region and PPE, joined with no separator, against the station's region
        /// padded to two digits and PPE padded to four. Example: Region 5, Ppe 12 gives "050012",
        /// so the QR parts must join to exactly that string. This relies on Station having been set
        /// by GetStatistic.
        /// </summary>
        protected virtual void FillOtherStation(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var otherStationBlanks = scans.Where(d => !string.IsNullOrEmpty(d.QrCode))
                .Where(d => (BlankBarcodeType.Label | BlankBarcodeType.Answers1 | BlankBarcodeType.Answers2Sheet1 |
                             BlankBarcodeType.Answers2Sheet2).HasFlag(d.BlankType) && d.BlankType != BlankBarcodeType.None)
                .Select(d => BlankQrInfo.Parse(d.Id, d.QrCode))
                .Where(x => x != null)
                .Where(i => $"{i.QrStationInfo.Region}{i.QrStationInfo.Ppe}" != $"{Station.Region:00}{Station.Ppe:0000}")
                .Select(i => i.Key).ToList();
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Другой регион/ППЭ: {otherStationBlanks.Count()}",
                State = otherStationBlanks.Any() ? CheckRuleResult.Red :
                CheckRuleResult.Green,
                ScanKeys = otherStationBlanks.ToList(),
                Message =
                    otherStationBlanks.Any()
                        ? $"Найдены бланки, на которых код региона или номер ППЭ не соответствуют настройкам станции: {otherStationBlanks.Count()}шт (тестовое сканирование не может быть завершено)"
                        : string.Empty
            });
        }

        /// <summary>
        /// Matches only scans whose type is exactly Unknown. They are reported as a warning and do
        /// not block.
        /// </summary>
        protected virtual void FillUnknown(IEnumerable<Scan> scans, TreeViewNode root)
        {
            var unknownTypes = scans.Where(s => s.BlankType == BlankBarcodeType.Unknown).ToList();
            root.Nodes.Add(new TreeViewNode
            {
                Name = $"Неизвестный тип: {unknownTypes.Count}",
                State = unknownTypes.Any() ? CheckRuleResult.Yellow : CheckRuleResult.Green,
                Message = unknownTypes.Any() ? $"Найдены изображения неизвестного типа: {unknownTypes.Count}шт." : string.Empty,
                ScanKeys = unknownTypes.Select(s => s.Id).ToList()
            });
        }

    }
}
