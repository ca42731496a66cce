using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.ValidationMessage.Enums;
using UICommon;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// Lets the user pick package files; a file that is refused (not a package of the expected kind)
	/// is listed with the reason and is not returned. OK closes the hosting dialog when a file is chosen.
	/// </summary>
	public abstract class FileSelectorBase<TValue> : UserControl where TValue : class
	{
		private readonly ItemsContainer _list = new ItemsContainer();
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
			_list.Clear();
			_btnOk.Enabled = false;
		}

		protected abstract TValue Read(string path);

		/// <summary>The row listing a refused file; null when the file is taken.</summary>
		protected virtual Item Refuse(string path, TValue value)
		{
			return value == null
				? new Item(Path.GetFileName(path)) { CheckResult = CheckRuleResult.Error, Text = "Файл не является пакетом ЭМ" }
				: null;
		}

		/// <summary>Adds the files that are taken; the others are listed with the reason.</summary>
		public void Add(IEnumerable<string> paths)
		{
			foreach (var path in paths)
			{
				var value = File.Exists(path) ? Read(path) : null;
				var refused = Refuse(path, value);
				if (refused != null)
				{
					_list.AddItems(new[] { refused });
					continue;
				}

				_files.Add(new KeyValuePair<string, TValue>(path, value));
				_list.AddItems(new[] { new Item(Path.GetFileName(path)) { CheckResult = CheckRuleResult.Good } });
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

	/// <summary>
	/// Selects full (internet) package files with their metadata; a package of another date, region
	/// or subject than the current exam's is refused with the validator's messages.
	/// </summary>
	public class FullPackageFileSelector : FileSelectorBase<FullPackageMetadata>, IFullPackageFileSelector
	{
		private readonly IKeyFullPackageValidator _fullPackageValidator;

		public FullPackageFileSelector(IKeyFullPackageValidator fullPackageValidator)
			: base("Интернет-пакеты ЭМ|*.*")
		{
			_fullPackageValidator = fullPackageValidator;
		}

		protected override FullPackageMetadata Read(string path)
		{
			return new PackageCreator().ReadFullPackageMetadata(path);
		}

		protected override Item Refuse(string path, FullPackageMetadata value)
		{
			var file = new KeyValuePair<string, FullPackageMetadata>(path, value);
			if (value == null)
			{
				return _fullPackageValidator.NotExistType(file);
			}

			var exam = Evvetia.Print.Client.Core.Core.Loggers.Events.GetExamInfo();
			var result = _fullPackageValidator.ValidateMetadata(value, path, exam.ExamDateDate, exam.AuditoriumInfo.RegionCode,
				exam.AuditoriumInfo.StationCode, exam.SubjectCode);
			return result.IsValid
				? null
				: _fullPackageValidator.InvalidMetadata(file, string.Join(" ", result.Messages),
					$"Интернет-пакет {Path.GetFileName(path)} не может быть загружен",
					"Загрузите интернет-пакет, полученный для текущего экзамена.", CheckRuleResult.Error);
		}
	}
}
