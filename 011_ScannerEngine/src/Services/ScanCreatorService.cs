/*
 * Turns one scanned image and its decoded barcodes into a Scan record. CreateScan picks the first
 * non-empty barcode of each of two formats, takes blank type and station code from the first
 * found, checks the parsed QR data against the configured exam type and the given subject, and ORs
 * BadFormatType flags from checkpoint verification and missing barcodes. It then hashes the raw
 * image and stores an encoded copy.
 */
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Extension;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scanner.Engine.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scanner.Engine.Services
{
    public class ScanCreatorService : IScanCreatorService
    {
        protected readonly IConfigurationService _configurationService;

        protected readonly BarcodeReader.IBarcodeParser _barcodeParser;

        protected readonly VerificationBlanksGeometry.Services.IBlankPointsService _verificator;

        public ScanCreatorService(IConfigurationService configurationService,
            BarcodeReader.IBarcodeParser barcodeParser,
            VerificationBlanksGeometry.Services.IBlankPointsService verificator)
        {
            _configurationService = configurationService;
            _barcodeParser = barcodeParser;
            _verificator = verificator;
        }

        public virtual Scan CreateScan(Auditory auditory, int subjectCode, byte[] image,
            List<BarcodeReader.BarcodeImagingResult> barcodes, DateTime scanTime)
        {
            // HasFlag holds when all bits of the result's format are set in DataMatrix, so a zero
            // format value also matches.
            var dataMatrixBarcode = barcodes.FirstOrDefault(b => (Dynamsoft.Barcode.BarcodeFormat.DataMatrix).HasFlag(b.BarcodeFormat) && !string.IsNullOrEmpty(b.Barcode));
            // This format must equal the constant exactly.
            var qrCodeBarcode = barcodes.FirstOrDefault(b => (long)b.BarcodeFormat == 0x04000000 && !string.IsNullOrEmpty(b.Barcode));

            // DataMatrix wins when both exist; with neither, type and subtype fall back to None
            // and Undefined.
            var formType = (dataMatrixBarcode ?? qrCodeBarcode)?.BarcodeType ?? BlankBarcodeType.None;
            var subType = (dataMatrixBarcode ?? qrCodeBarcode)?.FormStationCode ?? FormStationCodes.Undefined;
            var badFormatType = BadFormatType.None;

            BlankQrInfo blankInfo = null;
            if ((BlankBarcodeType.Blanks).HasFlag(formType) && qrCodeBarcode != null)
            {
                // A null parse result skips the exam and subject checks.
                blankInfo = BlankQrInfo.Parse(Guid.Empty, qrCodeBarcode.Barcode);

                if (blankInfo != null)
                {
                    // A blank from another exam type counts as unrecognised: with formType None
                    // the later checks are skipped and a staff auditory gets BlankType TE.
                    if (blankInfo.ExamType != _configurationService.ExamType)
                    {
                        formType = BlankBarcodeType.None;
                        subType = FormStationCodes.Undefined;
                    }
                    else if (formType != BlankBarcodeType.Version2 && blankInfo.SubjectCode != subjectCode)
                    {
                        badFormatType |= BadFormatType.CorruptedDataQR;

                        subjectCode = blankInfo.SubjectCode;
                    }
                }
            }


            if (formType != BlankBarcodeType.None)
            {
                // Verifies against the DataMatrix barcode if present, else the QR one.
                badFormatType |= ValidateCheckPoints(image, dataMatrixBarcode ?? qrCodeBarcode);
            }

            if (formType != BlankBarcodeType.None && dataMatrixBarcode == null)
            {
                var stationCodes = new List<FormStationCodes>
                {
                     FormStationCodes.FirstReserve,
                     FormStationCodes.Zamena,
                     FormStationCodes.DopZamena,
                     FormStationCodes.DopZamenaEge2022_2,
                     FormStationCodes.DopZamenaVo

                };

                // && binds before ||: any type within Blanks is flagged, and a Version1 type only
                // with one of the listed subtypes.
                if ((BlankBarcodeType.Version1 | BlankBarcodeType.Blanks).HasFlag(formType) && stationCodes.Contains(subType) || (BlankBarcodeType.Blanks).HasFlag(formType))
                {
                    badFormatType |= BadFormatType.NonStandardBarCodePattern;
                }
            }

            if (formType != BlankBarcodeType.None && qrCodeBarcode == null)
            {
                // A recognised form with no QR barcode always gets this flag.
                badFormatType |= BadFormatType.VerifyAdditionalInfoFail;
            }

            // The hash covers the raw input bytes, not the encoded Data stored below.
            var imageMd5 = image.GetMd5Hash();
            var linkedBarcode = _barcodeParser.GetLinkedBarcode(qrCodeBarcode?.Barcode);

            return new Scan
            {
                AuditoryId = auditory.Id,
                Barcode = dataMatrixBarcode?.Barcode ?? blankInfo?.Barcode,
                QrCode = qrCodeBarcode?.Barcode,
                LinkedBarcode = linkedBarcode,
                SubjectCode = subjectCode,
                CompletedTime = DateTime.Now,
                ScanTime = scanTime,
                IsBadFormat = badFormatType != BadFormatType.None,
                BadFormatType = badFormatType,
                BlankType = formType == BlankBarcodeType.None && auditory.IsStaff ? BlankBarcodeType.TE : formType,
                BlankSubType = subType,
                Image = new Image
                {
                    Data = ImageEncoder.EncodeDecode(image),
                    Md5Hash = imageMd5
                }
            };
        }

        /// <summary>
        /// Returns one flag for CreateScan to OR in; a null barcode has nothing to verify.
        /// </summary>
        protected BadFormatType ValidateCheckPoints(byte[] image, BarcodeReader.BarcodeImagingResult barcode)
        {
            if (barcode is null)
            {
                return BadFormatType.None;
            }

            if (!_verificator.Validate(barcode.BarcodeType, barcode.FormStationCode, image))
            {
                return BadFormatType.BadGraphicMarkersPosition;
            }
            return BadFormatType.None;
        }
    }
}
