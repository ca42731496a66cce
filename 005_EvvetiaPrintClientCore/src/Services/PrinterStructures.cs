/*
 * Mirrors Win32 spooler structures: POINTL for a point, PRINTER_DEFAULTS for open-printer
 * defaults, and PRINTER_INFO_2 for full printer details. Field order decides the native byte
 * layout, and structs without the attribute are sequential by default, so members must keep their
 * order.
 */
using System;
using System.Runtime.InteropServices;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Точка (x, y)
/// </summary>
public struct POINTL
{
    public int x;
    public int y;
}

/// <summary>
/// Параметры открытия принтера по умолчанию
/// </summary>
public struct PRINTER_DEFAULTS
{
    public int pDatatype;
    public int pDevMode;
    public int DesiredAccess;
}

/// <summary>
/// Подробная информация о принтере
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public struct PRINTER_INFO_2
{
    /// <summary>
    /// LPTStr with CharSet.Auto marshals each string field as a pointer to a native Unicode string
    /// on current Windows.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    public string pServerName;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pPrinterName;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pShareName;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pPortName;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pDriverName;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pComment;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pLocation;

    /// <summary>
    /// Left as a raw pointer to the printer's DEVMODE data rather than a marshaled struct, so its
    /// bytes must be read separately.
    /// </summary>
    public IntPtr pDevMode;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pSepFile;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pPrintProcessor;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pDatatype;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string pParameters;

    public IntPtr pSecurityDescriptor;
    public uint Attributes;
    public uint Priority;
    public uint DefaultPriority;
    public uint StartTime;
    public uint UntilTime;
    public uint Status;
    public uint cJobs;
    public uint AveragePPM;
}
