using System.Windows.Forms;
using Evvetia.Common.MVP.Interfaces;

namespace Evvetia.Common.MVP.Views
{
    /// <summary>
    /// A view that is its own control.
    /// </summary>
    public class BaseUserControl : UserControl, IView
    {
        public Control Control => this;
    }
}
