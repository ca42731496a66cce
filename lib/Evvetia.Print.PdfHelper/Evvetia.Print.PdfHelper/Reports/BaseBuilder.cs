using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Evvetia.Print.PdfHelper.Common;
using Evvetia.Print.PdfHelper.Interface;
using iTextSharp.text;

namespace Evvetia.Print.PdfHelper.Reports
{
    /// <summary>
    /// Builds protocol forms from their templates.
    /// </summary>
    public static class BaseBuilder
    {
        private static readonly Regex Field = new Regex(@"\{(\w+)(?::([^}]*))?\}");

        /// <summary>
        /// Fills the source's template with the data and lays it out on A4 pages, leaving the top left
        /// corner free for the form's QR code, which is drawn there (100 x 100 at 30, 720) when qrData is
        /// given.
        /// Template: one line per printed line. {Name} or {Name:format} is replaced by the data's property
        /// Name (true/false print as да/нет, tuples as their items in a row). A line starting with "# " is a
        /// bold heading. A line starting with "@Name " is printed once for each item of the list property
        /// Name, its fields taken from the item.
        /// </summary>
        public static byte[] CreateProtocol(object data, IProtocolSource source, string qrData = null)
        {
            var font = new Font(PdfFonts.GetFont(false), 10);
            var headingFont = new Font(PdfFonts.GetFont(true), 12);
            byte[] pdf;
            using (var stream = new MemoryStream())
            {
                var document = new Document(PageSize.A4, 40, 40, 140, 40);
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                foreach (var line in source.GetTemplate().Replace("\r", "").Split('\n'))
                {
                    if (line.StartsWith("@"))
                    {
                        var name = line.Substring(1).Split(' ')[0];
                        foreach (var item in (IEnumerable)GetValue(data, name) ?? new object[0])
                        {
                            document.Add(new Paragraph(Fill(line.Substring(name.Length + 2), item), font));
                        }
                    }
                    else if (line.StartsWith("# "))
                    {
                        document.Add(new Paragraph(Fill(line.Substring(2), data), headingFont));
                    }
                    else
                    {
                        document.Add(new Paragraph(Fill(line, data) + " ", font));
                    }
                }
                document.Close();
                pdf = stream.ToArray();
            }

            return qrData == null ? pdf : PdfHelper.AddQRCodeTOPdf(qrData, pdf, 30, 720, 100, 100, 21, 21);
        }

        private static string Fill(string line, object data)
        {
            return Field.Replace(line, m => Format(GetValue(data, m.Groups[1].Value), m.Groups[2].Value));
        }

        private static object GetValue(object data, string name)
        {
            var property = data.GetType().GetProperty(name);
            if (property == null)
            {
                throw new ArgumentException($"В данных {data.GetType().Name} нет поля {name}", nameof(name));
            }
            return property.GetValue(data);
        }

        private static string Format(object value, string format)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case bool flag:
                    return flag ? "да" : "нет";
                case ITuple tuple:
                    return string.Concat(Enumerable.Range(0, tuple.Length).Select(i => tuple[i]));
                case IFormattable formattable when format != string.Empty:
                    return formattable.ToString(format, null);
                default:
                    return value.ToString();
            }
        }
    }
}
