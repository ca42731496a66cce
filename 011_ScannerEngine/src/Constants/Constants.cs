// The namespace Scanner.Engine.Constants is imported by BaseTestScanService; the constants it uses
// are in Scanner.Engine.Core.ScanConstants, so the namespace holds no type of its own.
namespace Scanner.Engine.Constants
{
}
