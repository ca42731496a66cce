/*
 * Turns evvetia file paths or byte buffers into DataEvvetia records by asking the container's
 * IEvvetiaCreator for the print or listening header, then adds a new GUID and an optional package
 * id and position. The static Read runs one file read on a long-running task, waits up to one
 * hour, and returns a failed record if the wait runs out. An instance wraps a path sequence as a
 * forward-only cursor. Each Read() call moves it on, reads the next file into Value and reports
 * whether a path was there. Low-disk-space failures during that read are shown in a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evvetia.Common;
using AutofacImpl = Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Evvetia.Creator;
using Evvetia.Entities.Entity;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using UICommon;

namespace Evvetia.Print.Client.Core.Services
{
    public class CdDataReader
    {
        /// <summary>
        /// Null when the constructor got no paths, in which case Read() always returns false.
        /// </summary>
        private readonly IEnumerator<string> _evvetiaPathsEnumerator;

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private static ILogger Logger { get { return AutofacImpl.AutofacBuilder.Get<ILogger>(); } }

        public CdDataReader(IEnumerable<string> evvetiaPaths)
        {
            if (evvetiaPaths != null)
                _evvetiaPathsEnumerator = evvetiaPaths.GetEnumerator();
        }

        /// <summary>
        /// Set by Read(): cleared to null before each attempt, and left null when the sequence is
        /// used up or the read throws.
        /// </summary>
        public DataEvvetia Value { get; private set; }

        #region Read Evvetia

        public static DataEvvetia Read(string filePath)
        {
            DataEvvetia result = null;
            // Passed to CreateEvvetia and cancelled only when the wait times out.
            var cancellationToken = new CancellationTokenSource();

            // 3600000 ms is one hour. If the task throws, Wait rethrows it wrapped in an
            // AggregateException, which is why Read() unwraps that type.
            if (!Task.Factory.StartNew(
                () =>
                {
                    result = CreateEvvetia(filePath, cancellationToken.Token);
                }, TaskCreationOptions.LongRunning).Wait(3600000))
            {
                cancellationToken.Cancel();
                // The timeout record keeps the name and path so the file can still be identified,
                // but it has ReadSuccessfully false and no header.
                result = new DataEvvetia { EvvetiaName = Path.GetFileName(filePath), DiskPathEvvetia = filePath, ReadSuccessfully = false };
            }
            return result;
        }

        private static DataEvvetia CreateEvvetia(string file, CancellationToken token)
        {
            var packageId = Guid.Empty;
            var num = 0;
            // Package data comes from the folder layout only in internet mode. For
            // .../<guid>/7/file, the grandparent folder name gives PackageId and the parent name
            // gives position 7. A name that does not parse leaves Guid.Empty or 0, and Guid.Empty
            // later becomes a null PackageId.
            if (Events.IsInternet())
            {
                var fileInfo = new FileInfo(file);
                Guid.TryParse(fileInfo.Directory.Parent.Name, out packageId);
                int.TryParse(fileInfo.Directory.Name, out num);
            }
            return CreateEvvetia(file, token, packageId, num);
        }

        public bool Read()
        {
            var result = false;
            Value = null;
            try
            {
                if (_evvetiaPathsEnumerator != null)
                {
                    // The cursor only moves forward and has no reset, so each path is read at most
                    // once per instance.
                    result = _evvetiaPathsEnumerator.MoveNext();
                    if (result)
                        Value = Read(_evvetiaPathsEnumerator.Current);
                }
            }
            catch (Exception e) when (e is AvailableFreeSpaceException || (e is AggregateException && e.GetBaseException() is AvailableFreeSpaceException))
            {
                // A free-space failure, whether bare or as the base of the AggregateException from
                // the timed read, is logged and then shown in a modal dialog. result stays true if
                // MoveNext succeeded, while Value stays null.
                Logger.Error(e, true);
                DialogService.BuilderForm.BuildForm(new EnoughMemoryControl { Dock = System.Windows.Forms.DockStyle.Fill }, "Ошибка", false, null, false).ShowDialog();
            }
            catch (Exception ex)
            {
                // Any other failure is only logged. As above, true with a null Value means a path
                // was used up but not read.
                Logger.Error(ex, true);
            }
            return result;
        }

        public static DataEvvetia CreateListeningEvvetia(byte[] file, string fileName, CancellationToken token, Guid packageId, int packagePosition)
        {
            // Builds the same record as the byte[] CreateEvvetia below, but from the listening
            // header. fileName is used whole for both name and path, not cut down to a file name.
            var evvetia = AutofacImpl.AutofacBuilder.Get<IEvvetiaCreator>().ReadFullListeningHeader(file, fileName);
            var data = new DataEvvetia
            {
                DiskPathEvvetia = fileName,
                EvvetiaName = fileName,
                GuidEvvetia = Guid.NewGuid(),
                CryptoEvvetia = evvetia,
                ReadSuccessfully = true,
                PackageId = packageId == Guid.Empty ? null : (Guid?)packageId,
                PackagePosition = packagePosition
            };
            return data;
        }

        public static DataEvvetia CreateEvvetia(byte[] file, string fileName, CancellationToken token, Guid packageId, int packagePosition)
        {
            // Reads the print header straight from memory, with no logging or exception handling,
            // so creator errors go to the caller.
            var evvetia = AutofacImpl.AutofacBuilder.Get<IEvvetiaCreator>().ReadFullPrintHeader(file , fileName);
            var data = new DataEvvetia
            {
                DiskPathEvvetia = fileName,
                EvvetiaName = fileName,
                GuidEvvetia = Guid.NewGuid(),
                CryptoEvvetia = evvetia,
                ReadSuccessfully = true,
                PackageId = packageId == Guid.Empty ? null : (Guid?)packageId,
                PackagePosition = packagePosition
            };
            return data;
        }

        public static DataEvvetia CreateEvvetia(string file, CancellationToken token, Guid packageId, int packagePosition)
        {
            // This call sits outside the try, so a failure in the header read itself is not logged
            // by the catch below.
            var evvetia = AutofacImpl.AutofacBuilder.Get<IEvvetiaCreator>().ReadFullPrintHeader(new FileInfo(file));
            try
            {
                Logger.Info($"Read evvetia from file {file}.");
                // The completion line is logged only when the creator returned a header. A null
                // header still gives a record marked ReadSuccessfully.
                if (evvetia != null)
                    Logger.Info($"Read evvetia from file {file} completed.");
                var data = new DataEvvetia
                {
                    DiskPathEvvetia = file,
                    EvvetiaName = Path.GetFileName(file),
                    GuidEvvetia = Guid.NewGuid(),
                    CryptoEvvetia = evvetia,
                    ReadSuccessfully = true,
                    PackageId = packageId == Guid.Empty ? null : (Guid?)packageId,
                    PackagePosition = packagePosition
                };
                Logger.Info("-------------------КИМ---------------------------");
                // With a null header, the ?. gives null and the line holds only the dashes.
                Logger.Info($"-------------------{evvetia?.EncryptedEvvetia.GetMd5Hash()}---------------------------");
                Logger.Info($"-------------------{data.EvvetiaName}---------------------------");
                return data;
            }
            catch (Exception e)
            {
                Logger.Error("Read evvetia error", e);
                // Rethrown after logging, so the timed task in Read(string) faults and the
                // instance Read() sees the error.
                throw;
            }
        }

        #endregion
    }
}
