using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Evvetia.Crypto.Interfaces;
using Evvetia.Entities;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Контейнер для хранения симметричного ключа
    /// </summary>
    [Serializable]
    public class SymmetricKeyContainer
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <remarks>
        /// Do not use. For internal
        /// </remarks>
        public SymmetricKeyContainer()
        {

        }

        /// <summary>
        /// ctor.
        /// </summary>
        public SymmetricKeyContainer(
            byte[] symmetricKey,
            byte[] keyPassword)
        {
            // Key and password are mutually exclusive; either may be null or empty, and both
            // absent is allowed.
            if (symmetricKey?.Length > 0 && keyPassword?.Length>0)
            {
                throw new ArgumentException("Не может быть указан и ключ и пароль");
            }
            
            // Local time when the container is built, not when the key is read from storage.
            KeyUploadTime = DateTime.Now;

            // Nulls become empty arrays so Status can rely on length checks; both empty means
            // NotLoad.
            SymmetricKey = symmetricKey ?? new byte[] { };
            KeyPassword = keyPassword ?? new byte[] { };
        }

        /// <summary>
        /// ID информации об экзамене
        /// </summary>
        [Key]
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId
        {
            // Also the primary key, so each exam has at most one key container.
            get;
            set;
        }

        /// <summary>
        /// Информация об экзамене
        /// </summary>
        public ExamInfo ExamInfo
        {
            get; set;
        }

        /// <summary>
        /// Ключ
        /// </summary>
        [MaxLength]
        public byte[] SymmetricKey
        {
            get;
            set;
        }

        /// <summary>
        /// Дата и время загрузки ключа из БД
        /// </summary>
        public DateTime KeyUploadTime
        {
            get;
            set;
        }

        /// <summary>
        /// Пароль от КИМов
        /// </summary>
        [XmlIgnore]
        public byte[] KeyPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Статус заполнения таблицы
        /// </summary>
        public KeyLoadStatus Status
        {
            get
            {
                // The key is checked first; it wins if both arrays are filled through the property
                // setters, which skip the constructor's exclusivity check.
                if (SymmetricKey != null && SymmetricKey.Length > 0)
                {
                    return KeyLoadStatus.SecretKeyFound;
                }

                if (KeyPassword != null && KeyPassword.Length > 0)
                {
                    return KeyLoadStatus.PasswordFound;
                }

                return KeyLoadStatus.NotLoad;
            }
        }

        /// <summary>
        /// Not involved in Status or the constructor; it is set separately.
        /// </summary>
        public byte[] PasswordDecoded
        {
            get;
            set;
        }
    }
}
