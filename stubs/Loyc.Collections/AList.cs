// Stand-in for Loyc.Collections.AList<T> (the Loyc.Collections package is not served):
// only what CollectionTest uses through IList<T> (Add, Insert, indexer, Clear), done by List<T>.
using System.Collections.Generic;

namespace Loyc.Collections
{
	public class AList<T> : List<T>
	{
	}
}
