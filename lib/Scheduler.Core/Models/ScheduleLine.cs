using System;
using System.Globalization;

namespace Scheduler.Core.Models
{
    /// <summary>
    /// Fields of one schedule line: values separated by ';', each trimmed. Dates are written dd.MM.yyyy,
    /// enums by name. A wrong field count or an unreadable value gives a <see cref="FormatException"/>
    /// naming the line.
    /// </summary>
    internal class ScheduleLine
    {
        public const char Separator = ';';
        private const string DateFormat = "dd.MM.yyyy";

        private readonly string _line;
        private readonly string[] _fields;

        public ScheduleLine(string line, int minFields, int maxFields)
        {
            _line = line;
            _fields = line.Split(Separator);
            if (_fields.Length < minFields || _fields.Length > maxFields)
                throw Error($"ожидается полей: {minFields}" + (maxFields > minFields ? $"-{maxFields}" : string.Empty) + $", найдено: {_fields.Length}");
            for (var i = 0; i < _fields.Length; i++)
                _fields[i] = _fields[i].Trim();
        }

        /// <summary>
        /// A blank line carries no fields; the entity built from it keeps its default values.
        /// </summary>
        public static bool IsBlank(string line) => string.IsNullOrWhiteSpace(line);

        public int Count => _fields.Length;

        public string String(int index)
        {
            if (_fields[index].Length == 0)
                throw Error($"пустое поле {index + 1}");
            return _fields[index];
        }

        public int Int(int index)
        {
            if (!int.TryParse(_fields[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                throw Error($"поле {index + 1} не является числом: \"{_fields[index]}\"");
            return value;
        }

        public DateTime Date(int index)
        {
            if (!DateTime.TryParseExact(_fields[index], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value))
                throw Error($"поле {index + 1} не является датой {DateFormat}: \"{_fields[index]}\"");
            return value;
        }

        /// <summary>
        /// An absent or empty field gives null.
        /// </summary>
        public DateTime? OptionalDate(int index)
        {
            if (index >= _fields.Length || _fields[index].Length == 0)
                return null;
            return Date(index);
        }

        public T Enum<T>(int index) where T : struct
        {
            if (!System.Enum.TryParse<T>(_fields[index], false, out var value) || !System.Enum.IsDefined(typeof(T), value))
                throw Error($"поле {index + 1} не является значением {typeof(T).Name}: \"{_fields[index]}\"");
            return value;
        }

        private FormatException Error(string reason) =>
            new FormatException($"Неверная строка расписания \"{_line}\": {reason}");
    }
}
