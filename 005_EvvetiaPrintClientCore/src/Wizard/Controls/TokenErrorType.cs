using System;

namespace Evvetia.Print.Client.Core.Wizard.Controls;

/// <summary>
/// Flags, so ErrorEvvetia | TokenNotCheck gives 6; None (0) means no error, and bit 1 is never used.
/// </summary>
[Flags]
public enum TokenErrorType
{
    None = 0,
    TokenNotCheck = 2,
    ErrorEvvetia = 4
}
