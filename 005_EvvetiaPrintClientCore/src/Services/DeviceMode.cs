/*
 * Mirrors the Win32 DEVMODEW structure byte for byte, so printer and display settings can be
 * marshaled to and from native memory. DM_FIELD_TYPE holds the bit flags stored in dmFields, which
 * say which of the later fields carry meaning. Every field is pinned to an explicit byte offset.
 * Several offsets are shared, so printer-only and display-only fields overlay each other the way a
 * native union does. The strings are fixed 32-character UTF-16 buffers of 64 bytes each.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Each member is a single bit, so flags combine by OR. For example, DM_ORIENTATION | DM_COPIES
/// gives 0x101, the value dmFields would hold to mark those two fields as set.
/// </summary>
[Flags]
public enum DM_FIELD_TYPE
{
    DM_ORIENTATION = 0x00000001,
    DM_PAPERSIZE = 0x00000002,
    DM_PAPERLENGTH = 0x00000004,
    DM_PAPERWIDTH = 0x00000008,
    DM_SCALE = 0x00000010,
    DM_POSITION = 0x00000020,
    DM_NUP = 0x00000040,
    DM_DISPLAYORIENTATION = 0x00000080,
    DM_COPIES = 0x00000100,
    DM_DEFAULTSOURCE = 0x00000200,
    DM_PRINTQUALITY = 0x00000400,
    DM_COLOR = 0x00000800,
    DM_DUPLEX = 0x00001000,
    DM_YRESOLUTION = 0x00002000,
    DM_TTOPTION = 0x00004000,
    DM_COLLATE = 0x00008000,
    DM_FORMNAME = 0x00010000,
    DM_LOGPIXELS = 0x00020000,
    DM_BITSPERPEL = 0x00040000,
    DM_PELSWIDTH = 0x00080000,
    DM_PELSHEIGHT = 0x00100000,
    DM_DISPLAYFLAGS = 0x00200000,
    DM_DISPLAYFREQUENCY = 0x00400000,
    DM_ICMMETHOD = 0x00800000,
    DM_ICMINTENT = 0x01000000,
    DM_MEDIATYPE = 0x02000000,
    DM_DITHERTYPE = 0x04000000,
    DM_PANNINGWIDTH = 0x08000000,
    DM_PANNINGHEIGHT = 0x10000000,
    DM_DISPLAYFIXEDOUTPUT = 0x20000000
}

/// <summary>
/// Offsets must match the native layout exactly, because a wrong offset makes native code read the
/// wrong bytes for that field.
/// </summary>
[StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
internal struct DeviceMode
{
    [FieldOffset(0)]
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string dmDeviceName;

    /// <summary>
    /// The device name occupies 64 bytes, so this first numeric field starts at 32 + 32 = 64, and
    /// later offsets are written the same way.
    /// </summary>
    [FieldOffset(32 + 32)]
    public ushort dmSpecVersion;

    [FieldOffset(32 + 34)]
    public ushort dmDriverVersion;

    /// <summary>
    /// Size in bytes of this public part. dmDriverExtra counts the driver-private bytes that follow
    /// it in native memory.
    /// </summary>
    [FieldOffset(32 + 36)]
    public ushort dmSize;

    [FieldOffset(32 + 38)]
    public ushort dmDriverExtra;

    /// <summary>
    /// Bit set of DM_FIELD_TYPE values naming which of the following fields hold values.
    /// </summary>
    [FieldOffset(32 + 40)]
    public uint dmFields;

    [FieldOffset(32 + 44)]
    public short dmOrientation;

    [FieldOffset(32 + 46)]
    public short dmPaperSize;

    [FieldOffset(32 + 48)]
    public short dmPaperLength;

    [FieldOffset(32 + 50)]
    public short dmPaperWidth;

    [FieldOffset(32 + 52)]
    public short dmScale;

    [FieldOffset(32 + 54)]
    public short dmCopies;

    [FieldOffset(32 + 56)]
    public short dmDefaultSource;

    [FieldOffset(32 + 58)]
    public short dmPrintQuality;

    /// <summary>
    /// Shares offset 32 + 44 with dmOrientation and the fields after it, as the members of a union;
    /// writing one overwrites the others.
    /// </summary>
    [FieldOffset(32 + 44)]
    public Point dmPosition;

    /// <summary>
    /// Overlaps the printer fields at 32 + 44; only meaningful for display devices.
    /// </summary>
    [FieldOffset(32 + 44)]
    public int dmDisplayOrientation;

    [FieldOffset(32 + 44)]
    public int dmDisplayFixedOutput;

    [FieldOffset(32 + 60)]
    public short dmColor;

    [FieldOffset(32 + 62)]
    public short dmDuplex;

    [FieldOffset(32 + 64)]
    public short dmYResolution;

    [FieldOffset(32 + 66)]
    public short dmTTOption;

    [FieldOffset(32 + 68)]
    public short dmCollate;

    /// <summary>
    /// A second 32-character string of 64 bytes, so the next field is at 32 + 70 + 64 = 32 + 134.
    /// </summary>
    [FieldOffset(32 + 70)]
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string dmFormName;

    [FieldOffset(32 + 134)]
    public ushort dmLogPixels;

    /// <summary>
    /// dmLogPixels takes two bytes at 134, so this field follows at 136.
    /// </summary>
    [FieldOffset(32 + 136)]
    public int dmBitsPerPel;

    [FieldOffset(32 + 140)]
    public int dmPelsWidth;

    [FieldOffset(32 + 144)]
    public int dmPelsHeight;

    [FieldOffset(32 + 148)]
    public int dmDisplayFlags;

    /// <summary>
    /// Shares 32 + 148 with dmDisplayFlags, so only one of the two can hold a value at a time.
    /// </summary>
    [FieldOffset(32 + 148)]
    public int dmNup;

    [FieldOffset(32 + 152)]
    public int dmDisplayFrequency;

    [FieldOffset(32 + 156)]
    public int dmICMMethod;

    [FieldOffset(32 + 160)]
    public int dmICMIntent;

    [FieldOffset(32 + 164)]
    public int dmMediaType;

    [FieldOffset(32 + 168)]
    public int dmDitherType;

    [FieldOffset(32 + 172)]
    public int dmReserved1;

    [FieldOffset(32 + 176)]
    public int dmReserved2;

    [FieldOffset(32 + 180)]
    public int dmPanningWidth;

    [FieldOffset(32 + 184)]
    public int dmPanningHeight;
};
