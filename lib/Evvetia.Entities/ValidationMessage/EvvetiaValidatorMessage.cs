/*
 * A static table maps each message code to an immutable message holding its type, its check result
 * and its Russian text. The table is built when the type loads, using the common wording.
 * InitValidatorMessage can rebuild it for another exam type by swapping in a whole new dictionary,
 * and GetByCode reads whichever table is current. FullPackageValidateResult collects such messages
 * and counts as valid only while none have been added.
 */
using System.Collections.Generic;
using Evvetia.ValidationMessage.Enums;

namespace Evvetia.ValidationMessage
{
    /// <summary>
    /// A validation message from the message table, looked up by its code. The text is ToString().
    /// </summary>
    public class EvvetiaValidatorMessage
    {
        /// <summary>
        /// Built with a null initializer, so until InitValidatorMessage is called the texts name
        /// the exam as ЕГЭ.
        /// </summary>
        private static Dictionary<int, EvvetiaValidatorMessage> _messages = CreateMessages(null);

        private readonly string _text;

        /// <summary>
        /// The constructor is private, so messages exist only as table entries, one instance per
        /// code for each build of the table.
        /// </summary>
        private EvvetiaValidatorMessage(ValidatorMessageTypes messageType, CheckRuleResult checkResult, string text)
        {
            MessageType = messageType;
            CheckResult = checkResult;
            _text = text;
        }

        public ValidatorMessageTypes MessageType { get; }

        public CheckRuleResult CheckResult { get; }

        public override string ToString()
        {
            return _text;
        }

        /// <summary>
        /// Rebuilds the table for an exam type; null gives the common table.
        /// </summary>
        public static void InitValidatorMessage(EvvetiaValidatorMessageInitializer initializer)
        {
            // The field is replaced rather than edited, so a message fetched earlier keeps its old
            // wording; only later GetByCode calls see the new texts.
            _messages = CreateMessages(initializer);
        }

        public static EvvetiaValidatorMessage GetByCode(int code)
        {
            // This is an indexer lookup: a code not in the table, such as 110, throws
            // KeyNotFoundException instead of returning null.
            return _messages[code];
        }

        public static EvvetiaValidatorMessage GetByCode(ValidatorMessageTypes type)
        {
            return GetByCode((int)type);
        }

        private static Dictionary<int, EvvetiaValidatorMessage> CreateMessages(EvvetiaValidatorMessageInitializer initializer)
        {
            var messages = new Dictionary<int, EvvetiaValidatorMessage>();
            // Assigning through the indexer means a repeated type would overwrite its earlier
            // entry instead of throwing, as Dictionary.Add would.
            void Add(ValidatorMessageTypes type, CheckRuleResult result, string text) =>
                messages[(int)type] = new EvvetiaValidatorMessage(type, result, text);

            Add(ValidatorMessageTypes.Information_KeyLoaded, CheckRuleResult.Good, "Ключ доступа к ЭМ загружен.");
            Add(ValidatorMessageTypes.Error_InvalidKeyFile, CheckRuleResult.Error, "Файл не является ключом доступа к ЭМ или повреждён.");
            Add(ValidatorMessageTypes.Error_InvalidPasswordFile, CheckRuleResult.Error, "Файл не является ключом по паролю или повреждён.");
            Add(ValidatorMessageTypes.Error_InvalidExamInfo, CheckRuleResult.Error, "Дата экзамена не совпадает с датой текущего экзамена.");
            Add(ValidatorMessageTypes.Warning_DifferentRegion, CheckRuleResult.Warning, "Код региона не совпадает с кодом региона станции.");
            Add(ValidatorMessageTypes.Error_DifferentStation, CheckRuleResult.Error, "Код ППЭ не совпадает с кодом ППЭ станции.");
            Add(ValidatorMessageTypes.Warning_KeyNotLoaded, CheckRuleResult.Warning, "Ключ доступа к ЭМ не загружен.");
            Add(ValidatorMessageTypes.Information_KeyExpired, CheckRuleResult.Info, "Срок действия ключа доступа к ЭМ истёк.");
            Add(ValidatorMessageTypes.Error_DifferentSubject, CheckRuleResult.Error, "Код предмета не совпадает с кодом предмета текущего экзамена.");
            Add(ValidatorMessageTypes.EvvetiaNotDecrypt, CheckRuleResult.Warning, "Код ошибки 301. КИМ не расшифрован.");
            // Only the 303 and 305 texts depend on the initializer; with
            // EvvetiaValidatorMessageOge20Initializer this one ends "дате экзамена ОГЭ.".
            Add(ValidatorMessageTypes.EvvetiaExamDate, CheckRuleResult.Warning, $"Код ошибки 303. Дата экзамена КИМ не соответствует дате экзамена {ExamName(initializer)}.");
            Add(ValidatorMessageTypes.EvvetiaWrongRegion, CheckRuleResult.Warning, "Код ошибки 304. Регион КИМ не соответствует региону ключа доступа к ЭМ.");
            Add(ValidatorMessageTypes.EvvetiaWrongSubject, CheckRuleResult.Warning, $"Код ошибки 305. Предмет КИМ не соответствует предмету экзамена {ExamName(initializer)}.");
            Add(ValidatorMessageTypes.EvvetiaIncorrectData, CheckRuleResult.Warning, "Код ошибки 306. Неправильный формат файла.");
            Add(ValidatorMessageTypes.Error_InvalidIndependentPasswordFile, CheckRuleResult.Error, "Файл не является ключом по паролю независимой оценки или повреждён.");
            return messages;
        }

        private static string ExamName(EvvetiaValidatorMessageInitializer initializer)
        {
            // A null initializer and a null ExamName both fall back to ЕГЭ.
            return initializer?.ExamName ?? "ЕГЭ";
        }
    }

    /// <summary>
    /// Sets the exam-type wording of the message table.
    /// </summary>
    public abstract class EvvetiaValidatorMessageInitializer
    {
        /// <summary>
        /// Subclasses supply only the exam name used in the 303 and 305 texts; all other texts are
        /// the same for every exam type.
        /// </summary>
        public abstract string ExamName { get; }
    }

    public class EvvetiaValidatorMessageOge20Initializer : EvvetiaValidatorMessageInitializer
    {
        public override string ExamName => "ОГЭ";
    }

    /// <summary>
    /// Outcome of checking a full package's metadata against the exam and station.
    /// </summary>
    public class FullPackageValidateResult
    {
        public List<EvvetiaValidatorMessage> Messages { get; } = new List<EvvetiaValidatorMessage>();

        /// <summary>
        /// Valid means no message at all, whatever its CheckResult, so a single Info or Warning
        /// message makes IsValid false.
        /// </summary>
        public bool IsValid => Messages.Count == 0;
    }
}
