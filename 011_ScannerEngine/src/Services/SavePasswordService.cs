/*
 * Writes the passwords for an exam date to a key file and offers a check beforehand. Validate
 * reads each password's third and fourth characters as subject and type, groups by subject, and
 * asks the OnValidateQuestion handler whether to go on when a subject lacks one of the two checked
 * types. Save trims and encodes each password and passes the list to SaveToFile, which asks the
 * user for a path and serializes the array there.
 */
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Extension;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Scanner.Engine.Services
{
    public class SavePasswordService
    {
        private readonly KeyPasswordService _keyPasswordService;

        private readonly Evvetia.Serializer.Serializer.IBSerializer _serializer;

        private readonly Evvetia.Common.Infrastructure.ILogger _logger;

        private readonly Interfaces.IExamService _examService;

        private readonly string _prefix;

        /// <summary>
        /// Gets the decompressed codes of failing subjects and returns whether saving may go on;
        /// with several subscribers only the last handler's result counts.
        /// </summary>
        public event Func<IEnumerable<long>, Task<bool>> OnValidateQuestion;

        public SavePasswordService(KeyPasswordService keyPasswordService,
            Evvetia.Serializer.Serializer.IBSerializer serializer,
            Evvetia.Common.Infrastructure.ILogger logger,
            Interfaces.IExamService examService,
            string prefix)
        {
            _keyPasswordService = keyPasswordService;
            _serializer = serializer;
            _logger = logger;
            _examService = examService;
            _prefix = prefix;
        }

        public async Task<bool> Validate(DateTime examDate)
        {
            var validatedType = new[] { "П", "О" };
            var badSubjs = new HashSet<long>();
            // For a password "ABCD…" the subject is "C" and the type "D"; Substring throws on
            // passwords shorter than four characters.
            var z = (await _keyPasswordService.GetPasswords(examDate)).Select(x => new { Subject = x.Pass.Substring(2, 1), Type = x.Pass.Substring(3, 1) })
                .Where(x => validatedType.Contains(x.Type.ToUpper())).GroupBy(x => x.Subject);

            foreach (var s in z)
            {
                // Flags a subject whose distinct upper-cased types don't match both checked
                // letters under IsCollectionsEquals, e.g. one with only "П" entries.
                var allExists = validatedType.IsCollectionsEquals(s.Select(x => x.Type.ToUpper()).Distinct());

                if (!allExists)
                {
                    badSubjs.Add(s.Key.DeCompress());
                }
            }

            var allowedSave = true;

            // Without a subscriber, bad subjects don't block saving.
            if (badSubjs.Any() && OnValidateQuestion != null)
            {
                allowedSave = await OnValidateQuestion(badSubjs);
            }

            return allowedSave;
        }

        public async Task Save(DateTime examDate)
        {
            var datPassword = await _keyPasswordService.GetPasswords(examDate);

            // Entries are stored in the reverse of the order GetPasswords returns; each is
            // upper-cased and loses its first two characters before encoding.
            var pass = datPassword.Select(x => x.Pass).Reverse().ToList();

            var passwordExchanges = new List<PasswordExchange>();

            byte[] tocken = Encoding.GetEncoding(1251).GetBytes("");

            foreach (var pas in pass)
            {
                byte[] storedPassword = Encoding.GetEncoding(1251).GetBytes(pas.ToUpper().Substring(2));

                passwordExchanges.Add(new PasswordExchange { TokenPass = tocken, PassWord = storedPassword });
            }
            // SaveToFile is async void, so Save returns at its first await and never sees its
            // errors, which SaveToFile reports itself.
            SaveToFile(passwordExchanges, examDate);
        }


        private async void SaveToFile(IEnumerable<PasswordExchange> data, DateTime examDate)
        {
            try
            {
                var station = await _examService.GetStationAsync();
                // With Region 7 and Ppe 12 the middle reads "07_0012"; the time suffix separates
                // saves made on the same date.
                var fileName = $"{_prefix}_{examDate:yyyyMMdd}_{station.Region:00}_{station.Ppe:0000}_{DateTime.Now:HHmmss}";
                var saveFileDialog = new SaveFileDialog
                {
                    DefaultExt = ".dat",
                    Filter = "Ключ по паролю (.dat)|*.dat",
                    FileName = fileName
                };

                if (saveFileDialog.ShowDialog() != true)
                {
                    MessageBox.Show(Application.Current.MainWindow, "Действие отменено", "Внимание");
                    return;
                }

                using (var fileStream = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // OpenOrCreate keeps an existing file's bytes, so truncating stops a shorter
                    // key from leaving old data at the end.
                    fileStream.SetLength(0);

                    _serializer.Serialize(data.ToArray(), fileStream);
                }

                MessageBox.Show(Application.Current.MainWindow, "Ключ успешно сохранен.", "Сохранение ключа", MessageBoxButton.OK, MessageBoxImage.Information);

                Process.Start("explorer.exe", "/select, \"" + saveFileDialog.FileName + "\"");
            }
            catch (Exception e)
            {
                // Failures anywhere above are logged and shown, not rethrown.
                _logger.Error(e, true);

                MessageBox.Show(Application.Current.MainWindow, e.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
