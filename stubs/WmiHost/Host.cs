// Stand-in for the Windows WMI host (winmgmt, reached through System.Management, which throws under Mono).
// It answers from this machine the few questions Evvetia.Common.WMI asks: physical memory (/proc/meminfo),
// removable and optical drives (mounted removable media, or the folders under the media root, so a disc can
// be given as a folder), the sound devices (ALSA's cards), the printers and print jobs of CUPS (through
// libcups), and the computer's identity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace WmiHost
{
    public class HostDrive
    {
        public HostDrive(string path, bool isOptical)
        {
            Path = path;
            IsOptical = isOptical;
        }

        /// <summary>Root folder of the drive (a mount point here, "E:\" on Windows).</summary>
        public string Path { get; }

        public bool IsOptical { get; }
    }

    public class HostPrinter
    {
        public string Name { get; set; }

        /// <summary>CUPS device URI, e.g. "usb://HP/LaserJet", "cups-pdf:/", "ipp://host/printers/x".</summary>
        public string DeviceUri { get; set; }
    }

    public class HostPrintJob
    {
        public int Id { get; set; }

        public string Printer { get; set; }

        /// <summary>The job's title, which is the document name the printing code gave it.</summary>
        public string Document { get; set; }

        /// <summary>IPP job state: 3 pending, 4 held, 5 processing, 6 stopped.</summary>
        public int State { get; set; }
    }

    public static class Host
    {
        /// <summary>Folder whose subfolders are the removable media; WMIHOST_MEDIA overrides /media.</summary>
        public static string MediaRoot => Environment.GetEnvironmentVariable("WMIHOST_MEDIA") ?? "/media";

        private static readonly string[] OpticalFileSystems = { "iso9660", "udf" };
        private static readonly string[] OpticalNames = { "cdrom", "dvd", "sr", "cd" };

        /// <summary>Total physical memory in bytes (MemTotal of /proc/meminfo).</summary>
        public static long PhysicalMemory()
        {
            var line = File.ReadLines("/proc/meminfo").First(x => x.StartsWith("MemTotal:"));
            return long.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
        }

        /// <summary>Removable and optical drives now present.</summary>
        public static List<HostDrive> Drives()
        {
            var mounts = Mounts();
            var drives = new List<HostDrive>();
            foreach (var drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Removable)
                {
                    drives.Add(new HostDrive(drive.RootDirectory.FullName, drive.DriveType == DriveType.CDRom));
                }
            }

            if (Directory.Exists(MediaRoot))
            {
                foreach (var dir in Directory.GetDirectories(MediaRoot))
                {
                    var full = Path.GetFullPath(dir);
                    // An empty folder is an empty mount point (no medium inserted).
                    if (drives.Any(x => x.Path.TrimEnd('/') == full) || !Directory.EnumerateFileSystemEntries(full).Any())
                    {
                        continue;
                    }

                    mounts.TryGetValue(full, out var fs);
                    var name = Path.GetFileName(full).ToLowerInvariant();
                    drives.Add(new HostDrive(full, OpticalFileSystems.Contains(fs) || OpticalNames.Any(x => name.StartsWith(x))));
                }
            }

            return drives;
        }

        /// <summary>Names of the sound cards (Win32_SoundDevice), from /proc/asound/cards.</summary>
        public static List<string> SoundDevices()
        {
            // " 0 [PCH            ]: HDA-Intel - HDA Intel PCH" starts each card.
            const string cards = "/proc/asound/cards";
            return File.Exists(cards)
                ? File.ReadLines(cards).Where(x => x.Contains("]: ")).Select(x => x.Substring(x.IndexOf("]: ", StringComparison.Ordinal) + 3).Trim()).ToList()
                : new List<string>();
        }

        private static Dictionary<string, string> Mounts()
        {
            var result = new Dictionary<string, string>();
            if (File.Exists("/proc/mounts"))
            {
                foreach (var parts in File.ReadLines("/proc/mounts").Select(x => x.Split(' ')).Where(x => x.Length > 2))
                {
                    result[parts[1].Replace("\\040", " ")] = parts[2];
                }
            }

            return result;
        }

        /// <summary>The CUPS printers with their device URIs (`lpstat -v`).</summary>
        public static List<HostPrinter> Printers()
        {
            var printers = new List<HostPrinter>();
            foreach (var line in Run("lpstat", "-v"))
            {
                // "device for PDF: cups-pdf:/"
                const string prefix = "device for ";
                var colon = line.IndexOf(": ", StringComparison.Ordinal);
                if (line.StartsWith(prefix) && colon > 0)
                {
                    printers.Add(new HostPrinter { Name = line.Substring(prefix.Length, colon - prefix.Length), DeviceUri = line.Substring(colon + 2).Trim() });
                }
            }

            return printers;
        }

        /// <summary>Jobs of every printer that are not completed yet.</summary>
        public static List<HostPrintJob> PrintJobs()
        {
            var jobs = new List<HostPrintJob>();
            var count = cupsGetJobs(out var array, null, 0, 0);
            try
            {
                var size = Marshal.SizeOf(typeof(CupsJob));
                for (var i = 0; i < count; i++)
                {
                    var job = (CupsJob)Marshal.PtrToStructure(array + i * size, typeof(CupsJob));
                    jobs.Add(new HostPrintJob
                    {
                        Id = job.id,
                        Printer = Marshal.PtrToStringAnsi(job.dest),
                        Document = Utf8(job.title),
                        State = job.state
                    });
                }
            }
            finally
            {
                if (count > 0)
                {
                    cupsFreeJobs(count, array);
                }
            }

            return jobs;
        }

        public static bool CancelPrintJob(HostPrintJob job) => cupsCancelJob(job.Printer, job.Id) != 0;

        /// <summary>Identity values of this computer, by the WMI property they stand for.</summary>
        public static Dictionary<string, string> ComputerIdentity()
        {
            string Read(string path) => File.Exists(path) ? TryRead(path) : null;
            return new Dictionary<string, string>
            {
                ["UUID"] = Read("/sys/class/dmi/id/product_uuid") ?? Read("/etc/machine-id"),
                ["BaseBoardSerialNumber"] = Read("/sys/class/dmi/id/board_serial"),
                ["ProcessorId"] = File.Exists("/proc/cpuinfo")
                    ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(x => x.StartsWith("model name"))?.Split(':')[1].Trim()
                    : null,
                ["Name"] = Environment.MachineName,
                ["OperatingSystem"] = Environment.OSVersion.ToString(),
                ["UserName"] = Environment.UserName
            };
        }

        private static string TryRead(string path)
        {
            try
            {
                return File.ReadAllText(path).Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IEnumerable<string> Run(string file, string args)
        {
            var info = new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false };
            info.EnvironmentVariables["LC_ALL"] = "C";
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private static string Utf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }

            var length = 0;
            while (Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }

            var bytes = new byte[length];
            Marshal.Copy(ptr, bytes, 0, length);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CupsJob
        {
            public int id;
            public IntPtr dest;
            public IntPtr title;
            public IntPtr user;
            public IntPtr format;
            public int state;
            public int size;
            public int priority;
            public IntPtr completed_time;
            public IntPtr creation_time;
            public IntPtr processing_time;
        }

        [DllImport("libcups.so.2")]
        private static extern int cupsGetJobs(out IntPtr jobs, string name, int myjobs, int whichjobs);

        [DllImport("libcups.so.2")]
        private static extern void cupsFreeJobs(int count, IntPtr jobs);

        [DllImport("libcups.so.2")]
        private static extern int cupsCancelJob(string name, int jobId);
    }
}
