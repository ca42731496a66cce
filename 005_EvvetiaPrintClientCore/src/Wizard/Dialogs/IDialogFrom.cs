/*
 * Dialog contract with OnProcced and OnClose events alongside Procced and Cancel methods,
 * write-only Message and Title, and DialogShow returning a Windows Forms DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs;

/// <summary>
/// Диалог с обратным вызовом
/// </summary>
public interface IDialogFrom
{
    event Action OnProcced;
    event Action OnClose;
    void Cancel();
    void Procced();
    DialogResult DialogShow();
    void DialogClose();
    string Message { set; }
    string Title { set; }
}
