using System;
using System.Xml.Serialization;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Экзамен, соответствующий определенному предмету
    /// </summary>
    public class Exam : GuidEntity
    {
        /// <summary>
        /// Глобальный идентификатор экзамена
        /// </summary>
        [XmlIgnore]
        public int ExamGlobalId { get; set; }

        /// <summary>
        /// Код этапа проведения экзамена
        /// </summary>
        public int WaveCode { get; set; }

        /// <summary>
        /// Код предмета
        /// </summary>
        [XmlIgnore]
        public int SubjectCode { get; private set; }

        /// <summary>
        /// Дата проведения экзамена
        /// </summary>
        public string ExamDate { get; set; }

        /// <summary>
        /// Дата проведения экзамена, в случае неудачной подгрузки ключа
        /// </summary>
        public DateTime? AlternativeExamDate { get; set; }

        /// <summary>
        /// SubjectCode has a private setter. Besides this constructor it can only be set through
        /// reflection, for example by a mapper or Entity Framework.
        /// </summary>
        public Exam()
        {
            
        }

        /// <summary>
        /// Наименование для вывода на форму
        /// </summary>
        /// <returns></returns>
        public string ExamNameString()
        {
            // An empty date shows a prompt in place of the date. This text is also what ToString
            // returns.
            if (string.IsNullOrEmpty(ExamDate))
                return "Выберите дату...";
            else
                return ExamDate;
        }

        // Для отражения в xsd
        public int __ExamGlobalId { get; set; }
        /// <summary>
        /// Public copies of the ignored properties so the fields still appear in the XSD. Nothing
        /// here keeps them in step with ExamGlobalId and SubjectCode.
        /// </summary>
        public int __SubjectCode { get; set; }

        public override string ToString()
        {
            return ExamNameString();
        }
    }
}
