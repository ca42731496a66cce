// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0 is not served):
// DbContextWrapper only tests `connection is SqlCeConnection`. SQL Server Compact is not on
// these machines, so no such connection can exist: the type is abstract and the test is false.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
	public abstract class SqlCeConnection : DbConnection
	{
	}
}
