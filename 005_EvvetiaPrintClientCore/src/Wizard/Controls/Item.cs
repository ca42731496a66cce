/*
 * Plain pair of an integer key and a string value, with no behaviour of its own beyond the two
 * settable properties.
 */
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;
using Ookii.Dialogs.WinForms;
using System.Windows.Forms;
using static CommonExtensions;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    public class Item
    {

        public int Key { get; set; }
        public string Value { get; set; }
    }
}
