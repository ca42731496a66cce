/*
 * A log entry that records an action, optional text or object data, the workstation's IPv4 address
 * and host name, and its creation time, optionally linked to an exam. The Set factories wrap the
 * constructors. Each non-empty constructor chains to the action-only one, which fills the machine
 * fields and timestamp.
 */
using Evvetia.Common.Infrastructure.Enums;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace Evvetia.Print.Datasource.Loggers
{
    public class LoggerLournal : GuidEntity
    {
        public LoggerLournal()
        {
        }

        public LoggerLournal(ActionEnum action)
        {
            // __Action receives the same value as Action; Action has a private setter and is
            // excluded from XML, while __Action is public.
            __Action = Action = action;
            // Two separate lookups run here, one for the address and one for the name, each
            // resolving the local host through DNS.
            Ip = LocalIPAddress(false);
            HostName = LocalIPAddress(true);
            DateTimeAction = DateTime.Now;
        }

        public ActionEnum __Action { get; set; }

        public LoggerLournal(ActionEnum action, string content) : this(action)
        {
            Content = content;
        }

        /// <summary>
        /// Leaves Content null when content is null; pass a string to use the string
        /// overload instead.
        /// </summary>
        public LoggerLournal(ActionEnum action, object content) : this(action)
        {
            Content = content?.ToString();
        }

        public static LoggerLournal Set(ActionEnum action) => new LoggerLournal(action);
        public static LoggerLournal Set(ActionEnum action, string content) => new LoggerLournal(action, content);
        public static LoggerLournal Set(ActionEnum action, object content) => new LoggerLournal(action, content);
        /// <summary>
        /// The initializer runs after the constructor, so Data is set on an entry already stamped
        /// with address and time.
        /// </summary>
        public static LoggerLournal Set(ActionEnum action, object content, object data) => new LoggerLournal(action, content) { Data = data };

        /// <summary>
        /// A nullable key, so an entry need not belong to an exam.
        /// </summary>
        [ForeignKey("CurrentExam")]
        public System.Nullable<System.Guid> CurrentExamKey { get; set; }
        public Evvetia.Print.Datasource.Data.ExamInfo CurrentExam { get; set; }

        [Description("Действие")]
        [XmlIgnore]
        public ActionEnum Action { get; private set; }

        /// <summary>
        /// Содержание действия
        /// </summary>
        [Description("Содержание действия")]
        public string Content { get; set; }

        /// <summary>
        /// Содержание действия
        /// </summary>
        [Description("Содержание действия")]
        public object Data { get; set; }

        [Description("IP адрес рабочей станции")]
        public string Ip { get; set; }

        [Description("Имя станции")]
        public string HostName { get; set; }

        [Description("Время выполнения действия")]
        public DateTime DateTimeAction { get; set; }

        // Определяем локальный IP
        private string LocalIPAddress(bool getname)
        {
            try
            {
                IPHostEntry host;
                string localIP = "";
                host = Dns.GetHostEntry(Dns.GetHostName());
                
                if (getname)
                {
                    return host.HostName;
                }

                // Takes the first IPv4 address in the list; if none exists the result stays empty.
                // Any failure in the lookup also yields an empty string.
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        localIP = ip.ToString();
                        break;
                    }
                }

                return localIP;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
