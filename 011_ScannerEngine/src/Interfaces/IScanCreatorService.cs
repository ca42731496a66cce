/*
 * Builds one Scan from an image, its decoded barcodes, the auditory, the subject code and the scan
 * time.
 */
using Evvetia.Extension;
using Scanner.BarcodeReader;
using Scanner.Engine.Dto;
using System;
using System.Collections.Generic;

namespace Scanner.Engine.Interfaces
{
    public interface IScanCreatorService
    {
        Scan CreateScan(Auditory auditory, int subjectCode, byte[] image, List<BarcodeImagingResult> barcodes, DateTime scanTime);
    }
}
