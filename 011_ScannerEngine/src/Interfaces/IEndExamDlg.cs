/*
 * Abstracts the end-of-exam dialog, which supplies an EndExamReason after OpenDialog.
 */
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.Engine.Interfaces
{
    public interface IEndExamDlg
    {
        EndExamReason Reason { get; set; }

        void SetOwner(object owner);
        bool OpenDialog();
    }
}
