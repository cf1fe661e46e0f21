/*
 * Plain stand-in for the SautinSoft document converters (commercial renderers that cannot be had
 * here): only the members that the wizard calls. HtmlToRtf and PdfVision do no layout: they take
 * the text of the HTML (its paragraphs, line breaks and page breaks) and write it as plain RTF, or
 * as a plain PDF in Helvetica that text extractors can read back.
 * UseOffice drives MS Word, which cannot be had, and takes a purchased serial: this stand-in accepts
 * no serial, so InitWord always answers 4, the code the wizard reads as "no valid serial number",
 * and ConvertFile answers the same 4 and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SautinSoft
{
    /// <summary>The text of an HTML document: '\n' between lines and paragraphs, '\f' where an element starts a new page.</summary>
    internal static class HtmlText
    {
        private static readonly Regex Markup = new Regex(@"<!--.*?-->|<(script|style|head)\b.*?</\1\s*>|<[!?][^>]*>|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly HashSet<string> BlockTags = new HashSet<string>
        {
            "p", "div", "tr", "li", "ul", "ol", "dl", "dt", "dd", "table", "blockquote", "pre", "hr",
            "h1", "h2", "h3", "h4", "h5", "h6", "title", "address", "center"
        };

        internal static string ToText(string html)
        {
            var text = new StringBuilder();
            int position = 0, preDepth = 0;
            foreach (Match match in Markup.Matches(html ?? string.Empty))
            {
                AppendText(text, html.Substring(position, match.Index - position), preDepth > 0);
                position = match.Index + match.Length;
                string name = match.Groups[3].Value.ToLowerInvariant();
                bool closing = match.Groups[2].Length > 0;
                if (name == "pre") preDepth = Math.Max(0, preDepth + (closing ? -1 : 1));
                if (!closing && Regex.IsMatch(match.Groups[4].Value, @"page-break-before\s*:\s*always", RegexOptions.IgnoreCase))
                    text.Append('\f');
                else if (name == "br" || BlockTags.Contains(name))
                    text.Append('\n');
                else if ((name == "td" || name == "th") && !closing && text.Length > 0 && !char.IsWhiteSpace(text[text.Length - 1]))
                    text.Append(' ');
            }
            if (html != null) AppendText(text, html.Substring(position), preDepth > 0);
            string result = Regex.Replace(text.ToString(), " +(?=[\n\f])", string.Empty);
            result = Regex.Replace(Regex.Replace(result, "\n*\f\n*", "\f"), "\n{3,}", "\n\n");
            return result.Trim('\n', '\f', ' ');
        }

        private static void AppendText(StringBuilder text, string raw, bool preformatted)
        {
            if (preformatted)
            {
                text.Append(WebUtility.HtmlDecode(raw).Replace("\r\n", "\n").Replace('\r', '\n'));
                return;
            }
            string collapsed = WebUtility.HtmlDecode(Regex.Replace(raw, "[ \t\r\n\f]+", " "));
            if (text.Length == 0 || text[text.Length - 1] == ' ' || text[text.Length - 1] == '\n' || text[text.Length - 1] == '\f')
                collapsed = collapsed.TrimStart(' ');
            text.Append(collapsed);
        }
    }

    public class HtmlToRtf
    {
        /// <summary>An RTF document holding the text of the HTML, one \par per line and \page per page break.</summary>
        public string ConvertString(string htmlString)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0\uc1{\fonttbl{\f0\fswiss Arial;}}\f0\fs20 ");
            foreach (char character in HtmlText.ToText(htmlString))
            {
                if (character == '\\' || character == '{' || character == '}') rtf.Append('\\').Append(character);
                else if (character == '\n') rtf.Append("\\par\r\n");
                else if (character == '\f') rtf.Append("\\page\r\n");
                else if (character == '\t') rtf.Append("\\tab ");
                else if (character >= 0x80) rtf.Append("\\u").Append(((short)character).ToString(CultureInfo.InvariantCulture)).Append('?');
                else if (character >= 0x20) rtf.Append(character);
            }
            return rtf.Append("\\par\r\n}").ToString();
        }
    }

    public class PdfVision
    {
        private const int LinesPerPage = 56;
        private const int CharactersPerLine = 90;

        // The characters of WinAnsiEncoding codes 0x80 to 0x9F ('\0' where the code is unused).
        private const string WinAnsiHigh = "\u20AC\0\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\0\u017D\0" +
                                           "\0\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\0\u017E\u0178";

        /// <summary>
        /// Writes the text of the HTML as a PDF on Letter pages in 9 point Helvetica: a new page at
        /// each page break and whenever a page is full, long lines wrapped at spaces. Answers 0.
        /// </summary>
        public int ConvertHtmlStringToPDFFile(string htmlString, string pdfPath)
        {
            var pages = new List<List<string>> { new List<string>() };
            foreach (string section in HtmlText.ToText(htmlString).Split('\f'))
            {
                if (pages[pages.Count - 1].Count > 0) pages.Add(new List<string>());
                foreach (string line in WrapLines(section.Replace("\t", "    ")))
                {
                    if (pages[pages.Count - 1].Count == LinesPerPage) pages.Add(new List<string>());
                    pages[pages.Count - 1].Add(line);
                }
            }

            var pdf = new MemoryStream();
            var offsets = new List<long>();
            Action<string> write = value => { byte[] bytes = Encoding.ASCII.GetBytes(value); pdf.Write(bytes, 0, bytes.Length); };
            Action<string> writeObject = body => { offsets.Add(pdf.Position); write(offsets.Count + " 0 obj\n" + body + "\nendobj\n"); };
            write("%PDF-1.4\n");
            var kids = new StringBuilder();
            for (int page = 0; page < pages.Count; page++) kids.Append(4 + 2 * page).Append(" 0 R ");
            writeObject("<< /Type /Catalog /Pages 2 0 R >>");
            writeObject("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            writeObject("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int page = 0; page < pages.Count; page++)
            {
                var content = new StringBuilder("BT\n/F1 9 Tf\n12 TL\n50 742 Td\n");
                foreach (string line in pages[page]) content.Append('(').Append(PdfString(line)).Append(") Tj T*\n");
                content.Append("ET");
                writeObject("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * page) + " 0 R >>");
                writeObject("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            long xref = pdf.Position;
            var table = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets) table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            write(table + "trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllBytes(pdfPath, pdf.ToArray());
            return 0;
        }

        private static IEnumerable<string> WrapLines(string text)
        {
            foreach (string paragraph in text.Split('\n'))
            {
                string rest = paragraph.TrimEnd();
                while (rest.Length > CharactersPerLine)
                {
                    int cut = rest.LastIndexOf(' ', CharactersPerLine);
                    if (cut <= 0) cut = CharactersPerLine;
                    yield return rest.Substring(0, cut);
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                yield return rest;
            }
        }

        // A PDF literal string body in WinAnsiEncoding: \ ( ) escaped, codes above 0x7E written as octal, other characters as '?'.
        private static string PdfString(string line)
        {
            var text = new StringBuilder();
            foreach (char character in line)
            {
                int high = character == '\0' ? -1 : WinAnsiHigh.IndexOf(character);
                int code = (character >= 0x20 && character < 0x7F) || (character >= 0xA0 && character <= 0xFF) ? character : high >= 0 ? 0x80 + high : '?';
                if (code < 0x80) text.Append(code == '\\' || code == '(' || code == ')' ? "\\" : string.Empty).Append((char)code);
                else text.Append('\\').Append(Convert.ToString(code, 8));
            }
            return text.ToString();
        }
    }

    public class UseOffice
    {
        public enum eDirection
        {
            HTML_to_XPS
        }

        public string Serial { get; set; }

        public int InitWord()
        {
            return 4;
        }

        /// <summary>Word cannot be started without a valid serial (see InitWord), so nothing is converted.</summary>
        public int ConvertFile(string inputFile, string outputFile, eDirection direction)
        {
            return 4;
        }

        public void CloseWord()
        {
        }
    }
}
