namespace Evvetia.Serializer.Serializer
{
	/// <summary>
	/// Registered by the OGE client; no caller uses a member of it.
	/// </summary>
	public interface IDataPackageSerialiser
	{
	}

	/// <summary>
	/// Registered by the OGE client; no caller uses a member of it.
	/// </summary>
	public class DataPackageSerialiser : IDataPackageSerialiser
	{
	}
}
