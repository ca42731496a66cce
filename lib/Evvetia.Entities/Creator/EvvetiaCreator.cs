/*
 * Parses the binary exam-material formats that EvvetiaFileReader describes. Variant and listening
 * files become their open header plus the stored hash and encrypted blob. Decrypted content
 * becomes either printed-variant metadata with its PDF or a list of WAV files. Every method opens
 * the bytes with the expected signature and then reads fields strictly in file order. The
 * variant-file readers turn a wrong signature, a wrong kind byte or truncated data into null,
 * while the content readers let those exceptions reach the caller.
 */
using System.Collections.Generic;
using System.IO;
using Evvetia.Entities.Entity;
using Evvetia.ProtocolEntities.PreListeningProtocol;

namespace Evvetia.Creator
{
    public interface IEvvetiaCreator
    {
        CryptoEvvetia ReadFullPrintHeader(byte[] file, string fileName);

        CryptoEvvetia ReadFullPrintHeader(FileInfo file);

        CryptoEvvetia ReadFullListeningHeader(byte[] file, string fileName);

        Oge20Evvetia ReadOge20Evvetia(byte[] data);

        VoiceEvvetiaItem ReadEvvetia(byte[] content);
    }

    /// <summary>
    /// Reads variant files and decrypted variants (formats in EvvetiaFileReader).
    /// </summary>
    public class EvvetiaCreator : IEvvetiaCreator
    {
        /// <summary>
        /// Must equal the kind byte that follows the EVVK signature; a file of the other kind reads
        /// as null.
        /// </summary>
        private const byte PrintKind = 1;
        private const byte ListeningKind = 2;

        /// <summary>
        /// Null when the bytes are not a print variant file; the client reports that as a bad format.
        /// </summary>
        public CryptoEvvetia ReadFullPrintHeader(byte[] file, string fileName)
        {
            // fileName plays no part in reading; the result depends only on the bytes.
            return ReadFull(file, PrintKind);
        }

        /// <summary>
        /// Null when the file is missing or is not a print variant file.
        /// </summary>
        public CryptoEvvetia ReadFullPrintHeader(FileInfo file)
        {
            // A missing file gives null without an exception; errors from reading the file itself
            // happen outside the try in ReadFull and propagate.
            return file.Exists ? ReadFull(File.ReadAllBytes(file.FullName), PrintKind) : null;
        }

        public CryptoEvvetia ReadFullListeningHeader(byte[] file, string fileName)
        {
            return ReadFull(file, ListeningKind);
        }

        private static CryptoEvvetia ReadFull(byte[] file, byte kind)
        {
            try
            {
                using (var reader = EvvetiaFileReader.Open(file, "EVVK"))
                {
                    // Checked before anything else, so a listening file given to the print reader,
                    // or the reverse, returns null without reading the header.
                    if (reader.ReadByte() != kind)
                        return null;
                    // Object initializer members run in the order written, which here must match
                    // the file order of region, subject and exam date; reordering them would
                    // misread the file.
                    var header = new EvvetiaHeader
                    {
                        Region = reader.ReadInt32(),
                        SubjectCode = reader.ReadInt32(),
                        ExamDate = reader.ReadDate()
                    };
                    var numbers = new List<EvvetiaNumberInfo>();
                    // A count of zero or less gives an empty list; a count of 2 reads exactly two
                    // str values.
                    for (var i = reader.ReadInt32(); i > 0; i--)
                        numbers.Add(new EvvetiaNumberInfo { EvvetiaNumber = reader.ReadStr() });
                    header.EvvetiaNumbers = numbers;
                    // OriginalHash is read before EncryptedEvvetia because the hash blob comes
                    // first in the file.
                    return new CryptoEvvetia
                    {
                        EvvetiaHeader = header,
                        OriginalHash = reader.ReadBlob(),
                        EncryptedEvvetia = reader.ReadBlob()
                    };
                }
            }
            catch (InvalidDataException)
            {
                // Only a bad signature and truncated data become null; a blob length such as -2
                // makes ReadBytes throw ArgumentOutOfRangeException, which is not caught.
                return null;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        public Oge20Evvetia ReadOge20Evvetia(byte[] data)
        {
            // Unlike the variant readers, nothing is caught here, so a wrong signature reaches the
            // caller as InvalidDataException.
            using (var reader = EvvetiaFileReader.Open(data, "OG20"))
            {
                // The six blank templates are blobs, and any of them is null when its stored
                // length is -1.
                var meta = new Oge20MetaData
                {
                    RegionCode = reader.ReadInt32(),
                    ExamDate = reader.ReadDate(),
                    VariantCode = reader.ReadStr(),
                    SubjectCode = reader.ReadInt32(),
                    BlankR = reader.ReadBlob(),
                    Blank1 = reader.ReadBlob(),
                    Blank2 = reader.ReadBlob(),
                    BlankDop = reader.ReadBlob(),
                    CheckPage = reader.ReadBlob(),
                    BlankDbo2 = reader.ReadBlob()
                };
                // The array is sized from the stored count before any entry is read; a negative
                // count throws OverflowException.
                var blankNumbers = new BlankNumbers[reader.ReadInt32()];
                for (var i = 0; i < blankNumbers.Length; i++)
                {
                    blankNumbers[i] = new BlankNumbers
                    {
                        EvvetiaNumber = reader.ReadStr(),
                        BarcodeR = reader.ReadStr(),
                        BarcodeAB = reader.ReadStr(),
                        BarcodeC = reader.ReadStr(),
                        BarcodeC2 = reader.ReadStr()
                    };
                }
                meta.BlankNumbers = blankNumbers;
                // The variant PDF is the last blob and follows all barcode entries.
                return new Oge20Evvetia { MetaData = meta, Evvetia = reader.ReadBlob() };
            }
        }

        public VoiceEvvetiaItem ReadEvvetia(byte[] content)
        {
            // As in ReadOge20Evvetia, format and truncation errors reach the caller.
            using (var reader = EvvetiaFileReader.Open(content, "VOIC"))
            {
                var files = new List<VoiceEvvetiaWav>();
                // Each entry is a file name followed by its WAV bytes; a count of zero or less
                // gives no files.
                for (var i = reader.ReadInt32(); i > 0; i--)
                    files.Add(new VoiceEvvetiaWav { Name = reader.ReadStr(), Data = reader.ReadBlob() });
                return new VoiceEvvetiaItem { VoiceEvvetiaWav = files };
            }
        }
    }
}
