using System;
using System.IO;

namespace Evvetia.Serializer
{
	/// <summary>
	/// Plain XML text of a value (XmlSerializer format), e.g. a stored rectangle.
	/// </summary>
	public static class XmlSerializer
	{
		public static string Serialize(object value)
		{
			using (var writer = new StringWriter())
			{
				new System.Xml.Serialization.XmlSerializer(value.GetType()).Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static object Deserialize(string xml, Type type)
		{
			using (var reader = new StringReader(xml))
			{
				return new System.Xml.Serialization.XmlSerializer(type).Deserialize(reader);
			}
		}
	}
}
