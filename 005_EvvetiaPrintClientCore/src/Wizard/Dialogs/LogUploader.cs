using System;
using System.IO;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// Copies the station's logs (the Logs folder next to the program) to a drive the user chooses.
	/// </summary>
	public static class LogUploader
	{
		public static void Upload()
		{
			var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
			using (var dialog = new SelectDriveDialog())
			{
				if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedDrive))
					return;
				var target = Path.Combine(dialog.SelectedDrive, $"Logs_{Environment.MachineName}_{DateTime.Now:yyyyMMdd_HHmm}");
				Directory.CreateDirectory(target);
				if (Directory.Exists(logs))
				{
					foreach (var file in Directory.GetFiles(logs))
						File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
				}

				MessageBox.Show($"Журналы сохранены в {target}", "Журналы", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
