/*
 * Stores the cryptographic provider container chosen for an exam record, along with its
 * certificate details and encoded key bytes. Equality and hashing use only Provider and Container,
 * so two instances naming the same container match even when their certificate fields or key bytes
 * differ.
 */
using Evvetia.Crypto.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// ExamInfoId serves as both primary key and foreign key to ExamInfo, so each exam record can
    /// hold at most one selected container.
    /// </summary>
    [Serializable]
    public class SelectedCspContainer : IEquatable<SelectedCspContainer>, ICspProvider
    {
        #region Properties

        /// <summary>
        /// Идентификатор <see cref="ExamInfo"/>
        /// </summary>
        [Key, ForeignKey(nameof(ExamInfo))]
        public Guid ExamInfoId { get; set; }

        /// <summary>
        /// Навигационное свойство
        /// </summary>
        public ExamInfo ExamInfo { get; set; }

        /// <summary>
        /// Ассоциированный с контейнером заголовок сертификата
        /// </summary>
        public String Title { get; set; }

        /// <summary>
        /// Ассоциированный с контейнером провайдер
        /// </summary>
        public String Provider { get; set; }

        /// <summary>
        /// Ассоциированный с контейнером номер провайдера
        /// </summary>
        public Int32 ProviderNumber { get; set; }

        /// <summary>
        /// Контейнер
        /// </summary>
        public String Container { get; set; }

        /// <summary>
        /// Уникальный контейнер
        /// </summary>
        public String UNIQUE_CONTAINER { get; set; }


        /// <summary>
        /// Закодированный контейнер закрытого ключа
        /// </summary>
        public byte[] Pfx { get; set; }

        /// <summary>
        /// Регистрационный номер сертификата
        /// </summary>
        public String RegNumber { get; set; }

        /// <summary>
        /// Серийный номер сертификата
        /// </summary>
        public String SerialNumber { get; set; }

        /// <summary>
        /// Отпечаток сертификата
        /// </summary>
        public String Thumbprint { get; set; }
        #endregion
        #region Constructors
        #endregion
        #region methods
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type match means an instance of a derived class never equals a base
            // instance, even with the same Provider and Container.
            if (obj.GetType() != typeof(SelectedCspContainer))
                return false;
            return Equals((SelectedCspContainer)obj);
        }

        public bool Equals(SelectedCspContainer other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The two-argument Equals here is the static Object.Equals, so two null Providers or
            // two null Containers count as equal.
            return Equals(other.Provider, Provider) && Equals(other.Container, Container);
        }
        /// <summary>
        /// This overload accepts any ICspProvider implementation and compares only its Provider and
        /// Container.
        /// </summary>
        public bool Equals(ICspProvider other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.Provider, Provider) && Equals(other.Container, Container);
        }
        public override int GetHashCode()
        {
            // Unchecked lets the multiplication wrap on overflow instead of throwing; for example,
            // a null Provider and a null Container give 0.
            unchecked
            {
                int result = (Provider != null ? Provider.GetHashCode() : 0);
                // The result is (providerHash * 397) XOR containerHash, built from the same two
                // fields that Equals compares.
                result = (result * 397) ^ (Container != null ? Container.GetHashCode() : 0);
                return result;
            }
        }
        public static bool operator ==(SelectedCspContainer left, SelectedCspContainer right)
        {
            // Static Object.Equals returns true for two nulls and false for exactly one null, then
            // calls the Equals(object) override.
            return Equals(left, right);
        }
        public static bool operator !=(SelectedCspContainer left, SelectedCspContainer right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
