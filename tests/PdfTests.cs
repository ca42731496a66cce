/*
 * Tests the PDF page modifiers and helpers by filling blank pages and reading back where each
 * string was drawn and how the page is rotated. Texts collects a page's content stream and its
 * form XObject streams, decodes them as Windows-1251 and pulls out each Tm position with the Tj
 * string after it. Cells then joins the strings that sit on one baseline within a run of equally
 * wide character cells. Sheet supplies one fixed parameter set, varying only the test-print flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Evvetia.Print.PdfHelper;
using iTextSharp.text.pdf;
using PdfPageModifier.Modifiers;
using PdfPageModifier.Params;
using Xunit;

namespace Tests
{
	public class PdfTests
	{
		/// <summary>
		/// Region 7, station 12 and auditorium 34 are the values that the assertions expect as
		/// "07", "0012" and "0034".
		/// </summary>
		private static BlankPageParam Sheet(bool testPrint) => new BlankPageParam
		{
			ExamType = Scheduler.Core.Enums.ExamType.Oge,
			ExamInfo = new ExamInfoParam
			{
				ExamDate = new DateTime(2024, 6, 5), RegionCode = 7, StationCode = 12, SubjectCode = 2,
				PositionNumber = 5, AuditoriumCode = 34, SubjectName = "Математика"
			},
			ComputerUniqueHash = "AB12", ShortTokenName = 1234, GenerationDate = new DateTime(2024, 6, 5, 9, 0, 0),
			Barcode = "2222333344445", LinkedBarcode = "9999888877776", IsTestPrint = testPrint, WithDigitOnBarcode = true
		};

		/// <summary>
		/// The texts written on a page with their start points, read from the page and its form XObjects
		/// (the station's font and Helvetica are both single-byte, Windows-1251).
		/// </summary>
		private static List<(float X, float Y, string Text)> Texts(byte[] pdf, int page)
		{
			var reader = new PdfReader(pdf);
			// Text drawn inside a form XObject is not part of the page stream, so the bytes of
			// each Form-subtype XObject are appended after it.
			var streams = new List<byte[]> { reader.GetPageContent(page) };
			// When the resources hold no XObject dictionary this is null, and the loop below then
			// sees no names.
			var xObjects = reader.GetPageN(page).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
			foreach (var name in xObjects?.Keys.Cast<PdfName>() ?? Enumerable.Empty<PdfName>())
			{
				// Image XObjects and any other subtype are skipped.
				if (PdfReader.GetPdfObject(xObjects.Get(name)) is PrStream stream && PdfName.Form.Equals(stream.GetAsName(PdfName.Subtype)))
					streams.Add(PdfReader.GetStreamBytes(stream));
			}
			var text = string.Concat(streams.Select(Encoding.GetEncoding(1251).GetString));
			// Only a Tm followed directly by a Tj literal string matches; groups 1 and 2 are the
			// last two Tm operands, the x and y of the text origin, so "1 0 0 1 138 749 Tm (0)Tj"
			// gives (138, 749, "0"). The invariant culture is used because PDF numbers always use
			// a dot.
			return Regex.Matches(text, @"(\S+) (\S+) Tm\s*\((.*?)\)Tj").Cast<Match>()
				.Select(m => (float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture),
					float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), m.Groups[3].Value))
				.ToList();
		}

		/// <summary>
		/// Cells are 15.6 points wide: a text counts when its y is within 0.01 of the baseline and
		/// its x lies from fromX - 0.01 up to fromX + count × 15.6 - 1, so fromX 138 with 2 cells
		/// covers x from 137.99 to just under 168.2; matches are joined left to right.
		/// </summary>
		private static string Cells(List<(float X, float Y, string Text)> texts, float y, float fromX, int count) =>
			string.Concat(texts.Where(t => Math.Abs(t.Y - y) < 0.01 && t.X >= fromX - 0.01 && t.X < fromX + count * 15.6f - 1)
				.OrderBy(t => t.X).Select(t => t.Text));

		[Fact]
		public void OgeRegistrationSheetGetsItsCellsBarcodesAndQrCode()
		{
			var pdf = new PdfPageModifier.Modifiers.Oge.RegPdfPageModifier(Sheet(false))
				.Modify(PdfHelper.CreateEmpryDocument(includeQrCode: false));

			// The registration sheet is rotated to 270 degrees.
			Assert.Equal(270, new PdfReader(pdf).GetPageRotation(1));
			var texts = Texts(pdf, 1);
			// Region 7 is padded to two digits, one digit per cell.
			Assert.Equal("07", Cells(texts, 749, 138, 2));
			Assert.Equal("0012", Cells(texts, 749, 389, 4));
			Assert.Equal("02", Cells(texts, 692, 215, 2));
			// Three cells at x 254 are expected to hold the subject name's first three letters in
			// capitals.
			Assert.Equal("МАТ", Cells(texts, 693, 254, 3));
			// The day, month and two-digit year sit in three separate two-cell groups, so their
			// texts are joined before comparing.
			Assert.Equal("050624", Cells(texts, 692, 309, 2) + Cells(texts, 692, 346, 2) + Cells(texts, 692, 383, 2));
			// Only the main barcode prints its digits; the rotated side copy has none.
			Assert.Single(texts, t => t.Text == "2222333344445");
			// The QR code is checked only through a rectangle operator in the page's content
			// stream.
			Assert.Contains(" re", Encoding.ASCII.GetString(new PdfReader(pdf).GetPageContent(1)));
		}

		[Fact]
		public void EgeAnswerSheetTestPrintGetsLinkedBarcodeAndTestLabelUpsideDown()
		{
			var pdf = new PdfPageModifier.Modifiers.Ege.Answer2Sh1PdfPageModifier(Sheet(true))
				.Modify(PdfHelper.CreateEmpryDocument(includeQrCode: false));

			// 270 for the sheet, then 180 more for a test print.
			Assert.Equal(90, new PdfReader(pdf).GetPageRotation(1));
			var texts = Texts(pdf, 1);
			// The linked barcode's 13 digits fill 13 cells starting at x 225.
			Assert.Equal("9999888877776", Cells(texts, 732, 225, 13));
			Assert.Equal("1", Cells(texts, 732, 481.5f, 1));
			// Positions are compared with exact equality, so these texts must be placed at exactly
			// these whole-number points.
			Assert.Contains(texts, t => t.Text == "Тестовый комплект ЭМ" && t.X == 445 && t.Y == 502);
			Assert.Contains(texts, t => t.Text == "№ аудитории: 0034" && t.Y == 490);
			// The printed time is GenerationDate from Sheet, which keeps the expected string
			// fixed.
			Assert.Contains(texts, t => t.Text == "Время печати: 05.06.2024 09:00:00" && t.Y == 454);
		}

		[Fact]
		public void VariantPagesAreLabelledAndFollowedByTheCheckPage()
		{
			// Two blank one-page documents merged form a two-page variant.
			var variant = PdfHelper.MergePdf(new[]
			{
				PdfHelper.CreateEmpryDocument(false), PdfHelper.CreateEmpryDocument(false)
			});
			var prepare = new PdfPrepare();
			// Each page of the layered variant is split out and stamped for copy 2 of variant
			// 1234567, which is expected to read "Экземпляр №2".
			var pages = PdfHelper.SplitPdf(prepare.CreateLayer("1234567", variant, new System.Drawing.Printing.Margins(40, 10, 30, 30)))
				.Select(p => new OtherPageModifier(new OtherPageParam { EvvetiaIndex = 2, EvvetiaNumber = "1234567" }).Modify(p))
				.ToList();
			// The check page is made from its own blank page with the same layer and margins, and
			// goes last.
			pages.Add(new CheckPageModifier(new CheckPageParam
			{
				EvvetiaIndex = 2, EvvetiaNumber = "1234567", BlankName = "Бланк ответов №1", CheckBarcode = "5550001112223"
			}).Modify(prepare.CreateLayer("1234567", PdfHelper.CreateEmpryDocument(false), new System.Drawing.Printing.Margins(40, 10, 30, 30))));

			var printed = PdfHelper.MergePdf(pages.ToArray());

			// Two variant pages plus the check page make 3.
			Assert.Equal(3, PdfHelper.PdfPageCount(printed));
			for (var page = 1; page <= 3; page++)
			{
				// Every page, the check page included, carries the copy label.
				Assert.Contains(Texts(printed, page), t => t.Text == "Экземпляр №2");
			}
			Assert.Contains(Texts(printed, 1), t => t.Text == "КИМ № 1234567");
			// The check page's label joins BlankName and CheckBarcode.
			Assert.Contains(Texts(printed, 3), t => t.Text == "Бланк ответов №1 № 5550001112223");
		}
	}
}
