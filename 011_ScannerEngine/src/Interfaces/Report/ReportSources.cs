// The namespace Scanner.Engine.Interfaces.Report is imported by ReportService; the protocol template
// sources it uses (IProtocol0102Source, IProtocol15Source, IProtocol1501Souce) are those of
// Evvetia.Print.PdfHelper.Interface, which BaseBuilder.CreateProtocol takes.
namespace Scanner.Engine.Interfaces.Report
{
}
