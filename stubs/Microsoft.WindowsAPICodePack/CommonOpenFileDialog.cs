// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (CommonOpenFileDialog of the Windows API Code Pack
// shell library), which is not served as a package: hands on to Windows Forms' OpenFileDialog, or its
// FolderBrowserDialog when a folder is picked.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            Extensions = extensionList.Split(',', ';').Select(x => x.Trim().TrimStart('*', '.')).ToArray();
        }

        public string DisplayName { get; }

        public string[] Extensions { get; }

        /// <summary>The filter in Windows Forms' "name|*.a;*.b" form.</summary>
        internal string ToFormsFilter()
        {
            var patterns = string.Join(";", Extensions.Select(x => "*." + x));
            return $"{DisplayName} ({patterns})|{patterns}";
        }
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }

        public string DefaultDirectory { get; set; }

        public bool IsFolderPicker { get; set; }

        public bool EnsurePathExists { get; set; }

        public string DefaultExtension { get; set; }

        public bool Multiselect { get; set; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog(System.Windows.Window ownerWindow)
        {
            var owner = ownerWindow == null ? null : new Owner(new WindowInteropHelper(ownerWindow).Handle);
            DialogResult result;
            if (IsFolderPicker)
            {
                // A folder picker here goes to FolderBrowserDialog, which takes only Title and
                // DefaultDirectory, so EnsurePathExists, Filters and DefaultExtension have no
                // effect; the Code Pack instead shows its own common file dialog in folder mode.
                using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = DefaultDirectory ?? string.Empty })
                {
                    result = dialog.ShowDialog(owner);
                    FileName = dialog.SelectedPath;
                }
            }
            else
            {
                using (var dialog = new OpenFileDialog
                {
                    Title = Title,
                    InitialDirectory = DefaultDirectory,
                    CheckPathExists = EnsurePathExists,
                    DefaultExt = DefaultExtension,
                    Multiselect = Multiselect,
                    Filter = string.Join("|", Filters.Select(x => x.ToFormsFilter()))
                })
                {
                    result = dialog.ShowDialog(owner);
                    FileName = dialog.FileName;
                }
            }

            return result == DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        /// <summary>
        /// Disposing does nothing in this stub; the Code Pack's dialog releases its native dialog
        /// object here.
        /// </summary>
        public void Dispose()
        {
        }

        private class Owner : System.Windows.Forms.IWin32Window
        {
            public Owner(IntPtr handle) => Handle = handle;

            public IntPtr Handle { get; }
        }
    }
}
