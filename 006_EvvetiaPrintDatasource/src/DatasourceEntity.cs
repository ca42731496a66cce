using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Evvetia.Print.Datasource
{
    [Serializable]
    public class DatasourceEntity<T> where T : struct
    {
        public DatasourceEntity()
        {
            // Every entity is stamped with its creation time, so a row loaded from the database
            // first gets the current time and then the stored value.
            Date = DateTime.Now;
        }

        // Ключ. Необходимо переопределить атрибуты [Key] и [DatabaseGenerated] в наследниках.
        // К примеру, для [Key][DatabaseGenerated(DatabaseGeneratedOption.Identity)] public override int Key {get;set;} метод можно использовать
        // только для типа int или long. Для типа Guid - [Key] public override Guid Key {get;set;}.
        public virtual T Key { get; set; }

        // Дата добавления объекта (заполняется в конструкторе).
        [XmlIgnore]
        public virtual DateTime Date { get; protected set; }
    }

    [Serializable]
    public class IdentityEntity : DatasourceEntity<int>
    {
        [XmlIgnore]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public override int Key { get; set; }
    }

    [Serializable]
    public class GuidEntity : DatasourceEntity<Guid>
    {
        public GuidEntity()
        {
            // A new key is generated per instance, so two objects never share a key unless one is
            // set explicitly.
            Key = Guid.NewGuid();
        }

        [XmlIgnore]
        [Key]
        public override Guid Key { get; set; }
    }
}
