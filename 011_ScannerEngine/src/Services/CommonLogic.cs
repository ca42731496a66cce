/*
 * Produces a printable blank from a PDF template by stamping it with its barcode, optional region
 * and subject text, and a QR code whose payload comes from GetBlankQrData. Each PdfHelper call
 * takes the current PDF bytes and returns new ones. The steps are therefore chained through the
 * blank variable, and the last result is returned.
 */
using System;
using System.Drawing;
using BarCodesUtils;
using iTextSharp.text.pdf.qrcode;
using Evvetia.Print.PdfHelper;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Services
{
    internal class CommonLogic
    {
        public static string GetBlankQrData(string number, DateTime timeGeneration, string computerUniqueHash, int regionCode,
            int subjectCode, int stationCode, int positionNumber, bool isReserv, ExamType examType)
        {
            // Wraps the arguments into a QrCodeParam. BarcodeC and AuditoriumCode are fixed by
            // this method and are not taken from the caller.
            return QrCodeGenerator.GetBlankQrData(new QrCodeParam()
            {
                Barcode = number,
                TmeGeneration = timeGeneration,
                ComputerUniqueHash = computerUniqueHash,
                RegionCode = regionCode,
                StationCode = stationCode,
                SubjectCode = subjectCode,
                PositionNumber = positionNumber,
                IsReserve = isReserv,
                examType = examType,
                BarcodeC = "0000000000000", // ШК Черновика, обязательно нужен для ЕГЭ, с 2020. Для ОГЭ - шаблон
                AuditoriumCode = Core.ScanConstants.StaffCode // данные для 10 бланка
            });
        }

        public static byte[] CreateBlank(string number, int regionCode, int stationCode, int positionNumber,
            int subjectCode, string subjectName, bool isReserv, byte[] sourceBlank,
            string uniqueHash, ExamType examType, bool addRegionCode = true, 
            bool addSubject = false)
        {
            var blank = sourceBlank;

            // Добавляем шк.
            BarcodeToPdf[] baCodes =
                {
                    new BarcodeToPdf
                    {
                        Code = number,
                        XPos = 53,
                        YPos =676,
                        WithoutDigit = false,
                        BarCodeRotation = 0,
                        Width = 138,
                        Height = 39,
                    },
                    new BarcodeToPdf
                    {
                        Code = number,
                        XPos = 550,
                        YPos = 692,
                        WithoutDigit = true,
                        BarCodeRotation = 90,
                        Width = 120,
                        Height = 20,
                    },
                };
            // Both barcodes encode the same number: one is horizontal with its digits printed, the
            // other is rotated 90 degrees without digits.
            blank = PdfHelper.AddBarCodeTOPdf(blank, baCodes);
            if (addRegionCode)
            {
                // The format pads to two digits, so region 5 prints as "05", while 123 prints as
                // "123" unchanged.
                blank = PdfHelper.AddTextToBlankPdf(blank, $"{regionCode:00}", 18, 163.5f, 758, Color.Black);
            }

            if (addSubject)
            {
                // The subject code and name share the region code's vertical position, each at its
                // own x offset.
                blank = PdfHelper.AddTextToBlankPdf(blank, $"{subjectCode:00}", 18, 230.5f, 758, Color.Black);
                blank = PdfHelper.AddTextToBlankPdf(blank, subjectName, 18, 298.5f, 758, Color.Black);
            }
            // The QR payload takes DateTime.Now as its generation time. Two blanks made with the
            // same number at different moments therefore get different QR contents.
            blank = PdfHelper.AddQRCodeTOPdf(GetBlankQrData(number, DateTime.Now, uniqueHash, regionCode, subjectCode, stationCode,
                positionNumber, isReserv, examType),
                blank, 19, 731, 120, 120, 21, 21, ErrorCorrectionLevel.M, 1.17f);
            return blank;
        }
    }
}
