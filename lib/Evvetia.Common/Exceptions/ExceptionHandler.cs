/*
 * Throws ArgumentNullException for the given parameter name; it never returns.
 */
using System;

namespace Evvetia.Common.Exceptions
{
	public static class ExceptionHandler
	{
		public static void ThrowArgumentNullException(string paramName)
		{
			throw new ArgumentNullException(paramName);
		}
	}
}
