using System;
using System.IO;

namespace Evvetia.Serializer.Serializer
{
	/// <summary>
	/// Turns an object graph into bytes and back.
	/// </summary>
	public interface ISerializeFormatter
	{
		void Serialize(Stream stream, object value, Type type);

		object Deserialize(Stream stream, Type type);
	}
}
