/*
 * Reads EVVP packages and EVVF full packages in the layout that EvvetiaFileReader describes.
 * ReadEvvetiaPackage and ReadMetadataPackage share ReadMetadata for the package header. The
 * full-package readers share ReadFullMetadata, then either hash the rest of the file or walk its
 * package records. The readers that report a bad format as null catch only InvalidDataException
 * and EndOfStreamException; ReadEvvetiaPackage and ReadFullPackage let those exceptions through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Evvetia.Entities.Packages;

namespace Evvetia.Creator.Package
{
    public interface IPackageCreator
    {
        EvvetiaPackage ReadEvvetiaPackage(Stream stream);
    }

    /// <summary>
    /// Reads packages and internet full packages (formats in EvvetiaFileReader).
    /// </summary>
    public class PackageCreator : IPackageCreator
    {
        public EvvetiaPackage ReadEvvetiaPackage(Stream stream)
        {
            // leaveOpen is true, so disposing the reader does not close the caller's stream; the
            // caller keeps ownership of it.
            using (var reader = EvvetiaFileReader.Open(stream, "EVVP", true))
            {
                var metadata = ReadMetadata(reader);
                var files = new List<PackageEvvetia>();
                // The number of variant files comes from the header's EvvetiaCount; zero or a
                // negative count gives an empty package.
                for (var i = 0; i < metadata.EvvetiaCount; i++)
                    files.Add(ReadPackageEvvetia(reader));
                return new EvvetiaPackage { PackageEvvetia = files };
            }
        }

        /// <summary>
        /// Null when the stream is not a package.
        /// </summary>
        public PackageMetadata ReadMetadataPackage(Stream stream, bool leaveOpen)
        {
            try
            {
                // The caller's leaveOpen decides whether disposing the reader after the header
                // also closes the stream.
                using (var reader = EvvetiaFileReader.Open(stream, "EVVP", leaveOpen))
                    return ReadMetadata(reader);
            }
            catch (InvalidDataException)
            {
                return null;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        private static PackageMetadata ReadMetadata(BinaryReader reader)
        {
            // Fields are read in file order, and any int becomes the PackageType; for example, 5
            // stays 5 and matches neither named value.
            return new PackageMetadata
            {
                RegionCode = reader.ReadInt32(),
                SubjectCode = reader.ReadInt32(),
                ExamDate = reader.ReadDate(),
                PackageType = (PackageType)reader.ReadInt32(),
                PackageNumber = reader.ReadStr(),
                EvvetiaCount = reader.ReadInt32()
            };
        }

        private static PackageEvvetia ReadPackageEvvetia(BinaryReader reader)
        {
            // Each record stores the file name as a str before its blob.
            return new PackageEvvetia { FileName = reader.ReadStr(), Evvetia = reader.ReadBlob() };
        }

        /// <summary>
        /// Null when there is no such file or it is not a full package.
        /// </summary>
        public FullPackageMetadata ReadFullPackageMetadata(string path)
        {
            // A missing file returns null before anything is opened; failures in File.OpenRead,
            // such as access denied, are not caught.
            if (!File.Exists(path))
                return null;
            try
            {
                // leaveOpen is false, so disposing the reader also closes the FileStream.
                using (var reader = EvvetiaFileReader.Open(File.OpenRead(path), "EVVF"))
                {
                    var metadata = ReadFullMetadata(reader);
                    // Marks where the package count starts, just past the variant numbers, and
                    // rewinds to it after reading the count, so the MD5 covers the count and
                    // everything after it.
                    var dataStart = reader.BaseStream.Position;
                    metadata.PackageCount = reader.ReadInt32();
                    reader.BaseStream.Position = dataStart;
                    // ComputeHash reads the stream to its end; BitConverter gives dashed
                    // upper-case hex such as 0A-1B, and removing the dashes leaves 32 characters.
                    using (var md5 = MD5.Create())
                        metadata.Md5Hash = BitConverter.ToString(md5.ComputeHash(reader.BaseStream)).Replace("-", "");
                    return metadata;
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        private static FullPackageMetadata ReadFullMetadata(BinaryReader reader)
        {
            var metadata = new FullPackageMetadata
            {
                RegionCode = reader.ReadInt32(),
                SubjectCode = reader.ReadInt32(),
                ExamDate = reader.ReadDate()
            };
            var numbers = new List<string>();
            // An entry is null wherever its str is marked absent.
            for (var i = reader.ReadInt32(); i > 0; i--)
                numbers.Add(reader.ReadStr());
            metadata.EvvetiaNumbers = numbers;
            return metadata;
        }

        /// <summary>
        /// Packages of the given type as (package id, position, variant files).
        /// </summary>
        public IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadEvvetiaPackageFromFullPackage(string path, PackageType type)
        {
            // A null positions list keeps every package of the given type.
            return ReadFullPackage(path, type, null);
        }

        /// <summary>
        /// Only the packages whose position is in positions.
        /// </summary>
        public IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadEvvetiaPackageFromFullPackage(string path, PackageType type, IEnumerable<int> positions)
        {
            // ToList enumerates positions once, so Contains does not enumerate it again for each
            // record; a null positions throws ArgumentNullException here.
            return ReadFullPackage(path, type, positions.ToList());
        }

        private static List<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadFullPackage(string path, PackageType type, List<int> positions)
        {
            var result = new List<Tuple<Guid, int, IEnumerable<PackageEvvetia>>>();
            // Unlike ReadFullPackageMetadata, a missing file or a wrong signature throws.
            using (var reader = EvvetiaFileReader.Open(File.OpenRead(path), "EVVF"))
            {
                // The header is read only to get past it, and its values are discarded.
                ReadFullMetadata(reader);
                for (var count = reader.ReadInt32(); count > 0; count--)
                {
                    // Every record is read in full, even one that is filtered out, because records
                    // carry no length to skip by.
                    var id = new Guid(reader.ReadBytes(16));
                    var position = reader.ReadInt32();
                    var packageType = (PackageType)reader.ReadInt32();
                    var files = new List<PackageEvvetia>();
                    for (var i = reader.ReadInt32(); i > 0; i--)
                        files.Add(ReadPackageEvvetia(reader));
                    // For example, type Replacement with positions [2] keeps only Replacement
                    // records at position 2, in file order.
                    if (packageType == type && (positions == null || positions.Contains(position)))
                        result.Add(new Tuple<Guid, int, IEnumerable<PackageEvvetia>>(id, position, files));
                }
            }
            // The list is built eagerly, so the file is already closed when the caller enumerates
            // it.
            return result;
        }
    }
}
