using System.Windows.Forms;

namespace Evvetia.Common.MVP.Interfaces
{
    /// <summary>
    /// A view of a presenter; <see cref="Control"/> is the control that shows it.
    /// </summary>
    public interface IView
    {
        Control Control { get; }
    }
}
