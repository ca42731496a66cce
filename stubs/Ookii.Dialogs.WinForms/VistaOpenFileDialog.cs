// Stand-in for Ookii.Dialogs.WinForms (VistaOpenFileDialog, the Vista-style open-file dialog), which is not
// served as a package: hands on to Windows Forms' own OpenFileDialog with the members the callers use.
using System.Windows.Forms;

namespace Ookii.Dialogs.WinForms
{
    public class VistaOpenFileDialog : System.ComponentModel.Component
    {
        private readonly OpenFileDialog _dialog = new OpenFileDialog();

        public string FileName { get => _dialog.FileName; set => _dialog.FileName = value; }

        public string Filter { get => _dialog.Filter; set => _dialog.Filter = value; }

        public string InitialDirectory { get => _dialog.InitialDirectory; set => _dialog.InitialDirectory = value; }

        public string Title { get => _dialog.Title; set => _dialog.Title = value; }

        public DialogResult ShowDialog(IWin32Window owner) => _dialog.ShowDialog(owner);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dialog.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
