namespace Evvetia.Crypto.PasswordKeyServices
{
	/// <summary>
	/// Registered by the OGE client; no caller uses a member of it.
	/// </summary>
	public interface IKeyPasswordService
	{
	}

	/// <summary>
	/// Registered by the OGE client; no caller uses a member of it.
	/// </summary>
	public class KeyPasswordService : IKeyPasswordService
	{
	}
}
