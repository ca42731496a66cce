/*
 * Subject entity. It shows itself as "code - name", or as a prompt to choose a subject when its
 * code is -1.
 */
using System.Xml.Serialization;
using Evvetia.Entities;
using Scheduler.Core.Enums;

namespace Evvetia.Print.Datasource.Data
{
    public class Subject : GuidEntity
    {
        /// <summary>
        /// The code is left out of XML and can only be set through the two-argument constructor. A
        /// subject built empty or read from XML therefore has code 0.
        /// </summary>
        [XmlIgnore]
        public int SubjectCode
        {
            get;
            private set;
        }

        public string SubjectName
        {
            get;
            set;
        }

        public SubjectType SubjectType { get; set; }

        public BlankSetType BlankSetType { get; set;}

        /// <summary>
        /// ctor.
        /// </summary>
        public Subject()
        {
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public Subject(int subjectCode, string subjectName)
        {
            SubjectCode = subjectCode;
            SubjectName = subjectName;

        }

        /// <summary>
        /// Выводит строку с названием предмета
        /// </summary>
        public string SubjectNameString()
        {
            // Only -1 gives the prompt. Code 0 falls through and shows "0 - " followed by the
            // name.
            if (SubjectCode == -1)
            {
                return "Выберите предмет...";
            }

            // For example, code 2 with name "Math" gives "2 - Math", and a null name gives "2 - ".
            return $"{SubjectCode} - {SubjectName}";
        }

        public override string ToString()
        {
            return SubjectNameString();
        }
    }
}
