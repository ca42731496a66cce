using System;
using System.Collections.Generic;
using System.Linq;
using Evvetia.Common.WMI.Algorithm;
using WmiHost;

namespace Evvetia.Common.WMI
{
    /// <summary>
    /// The computer's identity hash and the caller's rights, as logged and written in protocols.
    /// </summary>
    public static class WmiUtility
    {
        /// <summary>Hash of processor and board identity; <paramref name="computerValue"/> is the hashed value.</summary>
        public static string GetUniqueHash(out string computerValue)
        {
            computerValue = Join(Host.ComputerIdentity(), "ProcessorId", "BaseBoardSerialNumber");
            return UniqueHashAlgorithm.Compute(computerValue);
        }

        /// <summary>Hash that adds the machine UUID to processor and board identity.</summary>
        public static string GetNewUniqueHash(out string computerUniqueValue)
        {
            computerUniqueValue = Join(Host.ComputerIdentity(), "UUID", "ProcessorId", "BaseBoardSerialNumber");
            return UniqueHashAlgorithm.Compute(computerUniqueValue);
        }

        /// <summary>The account the station runs under, for the log.</summary>
        public static string GetAccessMask()
        {
            return $"{Environment.UserDomainName}\\{Environment.UserName}";
        }

        private static string Join(Dictionary<string, string> identity, params string[] keys)
        {
            return string.Join("|", keys.Select(x => identity.TryGetValue(x, out var v) ? v : null));
        }
    }
}
