using System;
using System.IO;
using System.Runtime.Serialization;

namespace Evvetia.Serializer.Serializer.SerializeFormatters
{
	/// <summary>
	/// Data contract XML of the declared type. Plain classes are written by their public
	/// properties, [Serializable] ones by their fields.
	/// </summary>
	public class SerializeFormatterOge : ISerializeFormatter
	{
		public void Serialize(Stream stream, object value, Type type)
		{
			new DataContractSerializer(type).WriteObject(stream, value);
		}

		public object Deserialize(Stream stream, Type type)
		{
			return new DataContractSerializer(type).ReadObject(stream);
		}
	}
}
