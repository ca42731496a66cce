using Evvetia.Print.PdfHelper.Interface;

namespace Evvetia.Print.Client.Core.Interfaces.Reports
{
	/// <summary>
	/// Template of the start protocol (form 01-01).
	/// </summary>
	public interface IProtocol0101Source : IProtocolSource
	{
	}

	/// <summary>
	/// Template of the organizer protocol (form 23).
	/// </summary>
	public interface IProtocol23Source : IProtocolSource
	{
	}

	/// <summary>
	/// Template of protocol 23-01; it stands where form 23 is expected.
	/// </summary>
	public interface IProtocol2301Source : IProtocol23Source
	{
	}
}
