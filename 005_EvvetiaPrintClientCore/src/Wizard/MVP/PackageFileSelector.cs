using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// Lets the user pick package files; a file that is not a package of the expected kind is
	/// listed as refused and is not returned. OK closes the hosting dialog when a file is chosen.
	/// </summary>
	public abstract class FileSelectorBase<TValue> : UserControl where TValue : class
	{
		private readonly ListBox _list = new ListBox();
		private readonly Button _btnOk = new Button();
		private readonly List<KeyValuePair<string, TValue>> _files = new List<KeyValuePair<string, TValue>>();

		protected FileSelectorBase(string filter)
		{
			var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			var btnCancel = new Button { Text = "Отмена", AutoSize = true };
			var btnSelect = new Button { Text = "Выбрать файл...", AutoSize = true };
			_btnOk.Text = "OK";
			_btnOk.AutoSize = true;
			_btnOk.Enabled = false;
			_btnOk.Click += (s, e) => Close(DialogResult.OK);
			btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
			btnSelect.Click += (s, e) =>
			{
				using (var dialog = new OpenFileDialog { Filter = filter, Multiselect = true })
				{
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						Add(dialog.FileNames);
					}
				}
			};
			panel.Controls.AddRange(new Control[] { btnCancel, _btnOk, btnSelect });
			_list.Dock = DockStyle.Fill;
			Controls.Add(_list);
			Controls.Add(panel);
			Size = new Size(600, 400);
		}

		public Control Control => this;

		public KeyValuePair<string, TValue>[] Files => _files.ToArray();

		public void Clear()
		{
			_files.Clear();
			_list.Items.Clear();
			_btnOk.Enabled = false;
		}

		protected abstract TValue Read(string path);

		/// <summary>Adds the files that are packages; the others are listed as refused.</summary>
		public void Add(IEnumerable<string> paths)
		{
			foreach (var path in paths)
			{
				var value = File.Exists(path) ? Read(path) : null;
				if (value == null)
				{
					_list.Items.Add($"{Path.GetFileName(path)}: файл не является пакетом ЭМ");
					continue;
				}

				_files.Add(new KeyValuePair<string, TValue>(path, value));
				_list.Items.Add(Path.GetFileName(path));
			}

			_btnOk.Enabled = _files.Any();
		}

		private void Close(DialogResult result)
		{
			var form = FindForm();
			if (form != null)
			{
				form.DialogResult = result;
			}
		}
	}

	/// <summary>Selects package files with their data and metadata.</summary>
	public class PackageFileSelector : FileSelectorBase<Tuple<byte[], PackageMetadata>>, IPackageFileSelector
	{
		public PackageFileSelector()
			: base("Пакеты ЭМ|*.*")
		{
		}

		protected override Tuple<byte[], PackageMetadata> Read(string path)
		{
			var data = File.ReadAllBytes(path);
			try
			{
				using (var stream = new MemoryStream(data))
				{
					var metadata = new PackageCreator().ReadMetadataPackage(stream, false);
					return metadata == null ? null : Tuple.Create(data, metadata);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	/// <summary>Selects full (internet) package files with their metadata.</summary>
	public class FullPackageFileSelector : FileSelectorBase<FullPackageMetadata>, IFullPackageFileSelector
	{
		public FullPackageFileSelector()
			: base("Интернет-пакеты ЭМ|*.*")
		{
		}

		protected override FullPackageMetadata Read(string path)
		{
			return new PackageCreator().ReadFullPackageMetadata(path);
		}
	}
}
