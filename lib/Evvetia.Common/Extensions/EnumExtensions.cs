using System;
using System.Windows.Forms;

namespace Evvetia.Common.Extensions
{
	public static class EnumExtensions
	{
		/// <summary>
		/// Выполняет действие в потоке элемента управления и дожидается его окончания.
		/// </summary>
		public static void DoInvoke(this Control control, Action action)
		{
			if (control != null && control.InvokeRequired)
			{
				control.Invoke(action);
			}
			else
			{
				action();
			}
		}
	}
}
