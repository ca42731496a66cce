using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core
{
	/// <summary>
	/// Runs an asynchronous call to its end on the calling thread.
	/// </summary>
	public static class AsyncHelper
	{
		public static T RunSync<T>(Func<Task<T>> func)
		{
			return Task.Run(func).GetAwaiter().GetResult();
		}
	}

	/// <summary>
	/// Runs an action on the UI thread of the application's main window.
	/// </summary>
	public static class AppManager
	{
		public static void Invoke(Action action)
		{
			var owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
			{
				owner.Invoke(action);
			}
			else
			{
				action();
			}
		}
	}

	/// <summary>
	/// The decrypted audio of the listening part, held for playing and saving.
	/// </summary>
	public static class ListeningContainer
	{
		public static byte[] File { get; set; }

		public static string FileName { get; set; }

		public static void Clear()
		{
			File = null;
			FileName = null;
		}
	}

	/// <summary>
	/// Message rows of the wizard screens.
	/// </summary>
	public static class UIUtility
	{
		/// <summary>A row of an icon for the message type and the text.</summary>
		public static Control CreateRowItem(string text, Color color, ImageType type)
		{
			var row = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 1, Dock = DockStyle.Top, Margin = new Padding(3) };
			row.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
			row.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			row.Controls.Add(new PictureBox { Image = GetImage(type), Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.Zoom }, 0, 0);
			row.Controls.Add(new Label { Text = text, ForeColor = color, AutoSize = true, MaximumSize = new Size(800, 0) }, 1, 0);
			return row;
		}

		/// <summary>The icon shown for a status.</summary>
		public static Image GetImage(ImageType type)
		{
			switch (type)
			{
				case ImageType.Warning:
				case ImageType.NotReady:
				case ImageType.Unloaded:
				case ImageType.EvvetiaNotFound:
					return SystemIcons.Warning.ToBitmap();
				case ImageType.Bad:
				case ImageType.Error:
				case ImageType.Failed:
				case ImageType.DecryptError:
				case ImageType.Breaked:
				case ImageType.EvvetiaNoCompatible:
					return SystemIcons.Error.ToBitmap();
				case ImageType.Good:
				case ImageType.Success:
				case ImageType.Ready:
				case ImageType.Normal:
					return SystemIcons.Shield.ToBitmap();
				case ImageType.None:
				case ImageType.Text:
					return null;
				default:
					return SystemIcons.Information.ToBitmap();
			}
		}

		/// <summary>What the last key file was issued for, as text appended to a key message.</summary>
		public static string GetMessageKeyMetadata(bool withExamDate)
		{
			var metadata = AppConfigContainer.GetLastMetadata();
			if (metadata == null)
			{
				return string.Empty;
			}

			var text = $"\nКлюч выдан: регион {metadata.RegionCode}, ППЭ {metadata.StationCode}";
			return withExamDate ? text + $", дата экзамена {metadata.ExamDate:dd.MM.yyyy}" : text;
		}
	}
}
