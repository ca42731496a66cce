using System.Linq;
using Evvetia.Print.Client.Core.Services;
using Ookii.Dialogs.WinForms;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public static class KeyLoadDialogExtensions
	{
		/// <summary>Prepares the dialog for choosing an access key file, starting on the first flash drive.</summary>
		public static void PrepareToKeyLoad(this VistaOpenFileDialog dialog)
		{
			dialog.Title = "Загрузка ключа доступа к ЭМ";
			dialog.FileName = string.Empty;
			dialog.InitialDirectory = CdRomService.GetUsbFlash().FirstOrDefault() ?? string.Empty;
		}
	}
}
