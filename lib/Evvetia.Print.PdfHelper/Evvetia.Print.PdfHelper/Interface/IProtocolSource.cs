namespace Evvetia.Print.PdfHelper.Interface
{
    /// <summary>
    /// A protocol form's template, filled by BaseBuilder.CreateProtocol (see there for its format).
    /// </summary>
    public interface IProtocolSource
    {
        string GetTemplate();
    }

    /// <summary>
    /// Form 01-02: technical readiness of the scanning station.
    /// </summary>
    public interface IProtocol0102Source : IProtocolSource
    {
    }

    /// <summary>
    /// Form 15: end of scanning.
    /// </summary>
    public interface IProtocol15Source : IProtocolSource
    {
    }

    /// <summary>
    /// Form 15-01: end of scanning through the application; it can stand where form 15 is expected.
    /// </summary>
    public interface IProtocol1501Souce : IProtocol15Source
    {
    }
}
