/*
 * Exposes an ExamInfo and an event that hands an ExamInfo to subscribers.
 */
using Evvetia.Print.Datasource.Data;
using System;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;

internal interface IExamItem
{
    ExamInfo Exam { get; }
    event Action<ExamInfo> OnAction;
}
