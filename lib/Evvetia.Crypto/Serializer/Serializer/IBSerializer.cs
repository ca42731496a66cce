using System.IO;
using System.Threading.Tasks;

namespace Evvetia.Serializer.Serializer
{
	/// <summary>
	/// Serializes the station's data (keys, journals, protocols, reports) to bytes or streams.
	/// </summary>
	public interface IBSerializer
	{
		byte[] Serialize<T>(T value);

		void Serialize<T>(T value, Stream stream);

		T Deserialize<T>(byte[] data);

		T Deserialize<T>(Stream stream);

		Task<byte[]> SerializeAsync<T>(T value);

		Task SerializeAsync<T>(T value, Stream stream);

		Task<T> DeserializeAsync<T>(byte[] data);

		Task<T> DeserializeAsync<T>(Stream stream);
	}
}
