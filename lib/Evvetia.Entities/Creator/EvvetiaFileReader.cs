using System;
using System.IO;
using System.Text;

namespace Evvetia.Creator
{
    /*
     * The exam-material file formats, as all readers here read them (little-endian, BinaryWriter types):
     *   str  = bool present, then a BinaryWriter string (UTF-8, 7-bit length prefix); absent = null
     *   blob = int32 length, then the bytes; length -1 = null
     *   date = int64 DateTime.Ticks
     * Variant file (on a disc or flash drive, or inside a package) and listening file:
     *   "EVVK" | byte kind (1 print, 2 listening) | int32 region | int32 subject | date exam
     *   | int32 n, n x str variant number | blob hash of the original content | blob encrypted content
     * Disc index: a text file "index*" in the disc root, one variant file name a line (the client reads it itself).
     * Decrypted content: "EVVM" | str metadata (text) | blob content
     * Printed variant (content): "OG20" | int32 region | date exam | str variant code | int32 subject
     *   | blob BlankR, Blank1, Blank2, BlankDop, CheckPage, BlankDbo2
     *   | int32 n, n x (str EvvetiaNumber, BarcodeR, BarcodeAB, BarcodeC, BarcodeC2) | blob variant PDF
     * Listening item (content): "VOIC" | int32 n, n x (str file name, blob WAV)
     * Package: "EVVP" | int32 region | int32 subject | date exam | int32 PackageType | str package number
     *   | int32 n, n x (str file name, blob variant file)
     * Full package: "EVVF" | int32 region | int32 subject | date exam | int32 n, n x str variant number
     *   | int32 m, m x (16 bytes package Guid | int32 position | int32 PackageType
     *   | int32 k, k x (str file name, blob variant file)).
     *   Its Md5Hash is the MD5 (upper-case hex) of all bytes after the variant numbers.
     */
    internal static class EvvetiaFileReader
    {
        /// <summary>
        /// Reads and checks the four-letter signature; another signature is InvalidDataException.
        /// </summary>
        public static BinaryReader Open(Stream stream, string signature, bool leaveOpen = false)
        {
            var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen);
            var read = Encoding.ASCII.GetString(reader.ReadBytes(4));
            if (read != signature)
                throw new InvalidDataException($"Неверный формат файла: ожидался {signature}, прочитано {read}.");
            return reader;
        }

        public static BinaryReader Open(byte[] data, string signature)
        {
            return Open(new MemoryStream(data, false), signature);
        }

        public static byte[] ReadBlob(this BinaryReader reader)
        {
            var length = reader.ReadInt32();
            if (length == -1)
                return null;
            var bytes = reader.ReadBytes(length);
            if (bytes.Length != length)
                throw new EndOfStreamException();
            return bytes;
        }

        public static string ReadStr(this BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        public static DateTime ReadDate(this BinaryReader reader)
        {
            return new DateTime(reader.ReadInt64());
        }
    }
}
