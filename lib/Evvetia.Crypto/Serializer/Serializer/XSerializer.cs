using System.IO;

namespace Evvetia.Serializer.Serializer
{
	/// <summary>
	/// Reads plain XML (XmlSerializer format).
	/// </summary>
	public static class XSerializer
	{
		public static T Deserialize<T>(byte[] xml)
		{
			using (var stream = new MemoryStream(xml))
			{
				return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}
	}
}
