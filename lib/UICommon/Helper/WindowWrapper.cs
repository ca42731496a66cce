using System;
using System.Windows.Forms;

namespace Evvetia.Common.Helper
{
    /// <summary>
    /// A window handle as a dialog owner.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
