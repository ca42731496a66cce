/*
 * SetText takes a title, a bold part and additional text; the view also reports its Size and can
 * show its additional part.
 */
using Evvetia.Common.MVP.Interfaces;
using System.Drawing;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

public interface IEvvetiaWindowView : IView
{
    void SetText(string title, string bold, string additionalText);
    Size GetSize();
    void ShowAdditional();
}
