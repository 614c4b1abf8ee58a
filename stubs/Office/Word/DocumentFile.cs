// Stand-in for Microsoft Word's file formats: the stand-in writes a document (.doc/.dot) as a small XML file
// holding its text, bookmarks, fields, protection and custom properties, an .rtf as plain RTF of its text and a
// .txt as its text; it reads all three back (an RTF of other origin is read for its text). A file or folder named in
// another letter case is the one on disk, as on the case-insensitive file system Word writes to.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocumentFile
    {
        private const string Root = "WordStandInDocument";

        internal static void Write(_Document document, string fileName, WdSaveFormat format)
        {
            fileName = OnDisk(fileName);
            string text = document.Store.Text.ToString();
            if (format == WdSaveFormat.wdFormatText)
            {
                File.WriteAllText(fileName, text.Replace("\r", Environment.NewLine));
                return;
            }
            if (format == WdSaveFormat.wdFormatRTF)
            {
                File.WriteAllText(fileName, ToRtf(text), Encoding.ASCII);
                return;
            }
            Core.DocumentProperties properties = (Core.DocumentProperties)document.CustomDocumentProperties;
            // Shapes, inline shapes, tables, tables of contents, sections and the attached
            // template are not written, so Read gives them back empty, unlike a Word document
            // file.
            XElement root = new XElement(Root,
                new XAttribute("Protection", document.ProtectionType),
                new XAttribute("Password", document.password ?? ""),
                new XElement("Text", text),
                document.Store.Bookmarks.Select(b => new XElement("Bookmark", new XAttribute("Name", b.Name), new XAttribute("Start", b.start), new XAttribute("End", b.end))),
                document.Store.Fields.Select(f => new XElement("Field", new XAttribute("Type", f.Type), new XAttribute("Start", f.start), new XAttribute("End", f.end), new XAttribute("Code", f.CodeText))),
                properties.Items.Select(p => new XElement("Property", new XAttribute("Name", p.Name), new XAttribute("Type", p.Type), new XAttribute("Value", Convert.ToString(p.Value)))));
            root.Save(fileName);
        }

        internal static Document Read(_Application app, string fileName)
        {
            fileName = OnDisk(fileName);
            if (!File.Exists(fileName)) throw new System.Runtime.InteropServices.COMException("This file could not be found. (" + fileName + ")");
            Document document = new Document(app);
            document.Store.Text.Clear();
            string content = File.ReadAllText(fileName);
            // (Write saves it with its XML declaration first.)
            if (content.TrimStart().StartsWith("<" + Root) || content.TrimStart().StartsWith("<?xml"))
            {
                XElement root = XElement.Parse(content, LoadOptions.PreserveWhitespace);
                // (XML gives line ends back as "\n": the paragraph marks Write saved.)
                document.Store.Text.Append(((string)root.Element("Text") ?? "").Replace("\r\n", "\r").Replace('\n', '\r'));
                foreach (XElement b in root.Elements("Bookmark"))
                    document.Store.Bookmarks.Add(new Bookmark(document, document.Store, (string)b.Attribute("Name"), (int)b.Attribute("Start"), (int)b.Attribute("End")));
                foreach (XElement f in root.Elements("Field"))
                    document.Store.Fields.Add(new Field(document, document.Store, (WdFieldType)Enum.Parse(typeof(WdFieldType), (string)f.Attribute("Type")), (int)f.Attribute("Start"), (int)f.Attribute("End")) { CodeText = (string)f.Attribute("Code") });
                Core.DocumentProperties properties = (Core.DocumentProperties)document.CustomDocumentProperties;
                foreach (XElement p in root.Elements("Property"))
                    properties.Add((string)p.Attribute("Name"), false, (Core.MsoDocProperties)Enum.Parse(typeof(Core.MsoDocProperties), (string)p.Attribute("Type")), (string)p.Attribute("Value"), Type.Missing);
                document.ProtectionType = root.Attribute("Protection") == null ? WdProtectionType.wdNoProtection : (WdProtectionType)Enum.Parse(typeof(WdProtectionType), (string)root.Attribute("Protection"));
                document.password = (string)root.Attribute("Password") ?? "";
            }
            else if (content.StartsWith(@"{\rtf"))
            {
                document.Store.Text.Append(FromRtf(content));
            }
            else
            {
                // A real Word .doc or .docx file is not recognised. Anything that is neither this
                // XML nor RTF is taken as plain text.
                document.Store.Text.Append(content.Replace("\r\n", "\r").Replace('\n', '\r'));
            }
            document.Store.KeepFinalMark();
            document.Path = Path.GetDirectoryName(Path.GetFullPath(fileName));
            document.Name = Path.GetFileName(fileName);
            document.Saved = true;
            return document;
        }

        /// <summary>The file's path with each folder or file that is there in another letter case named as it is there.</summary>
        private static string OnDisk(string fileName)
        {
            string full = Path.GetFullPath(fileName), found = Path.GetPathRoot(full);
            foreach (string part in full.Substring(found.Length).Split(Path.DirectorySeparatorChar))
            {
                string exact = Path.Combine(found, part);
                found = File.Exists(exact) || Directory.Exists(exact) || !Directory.Exists(found) ? exact
                    : Directory.EnumerateFileSystemEntries(found).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) ?? exact;
            }
            return found;
        }

        private static string ToRtf(string text)
        {
            // Every document is written in Arial 10 pt, whatever Font values were set, unlike
            // Word, which saves the formatting of each run.
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 ");
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                else if (c == '\r') rtf.Append(@"\par ");
                else if (c == '\t') rtf.Append(@"\tab ");
                else if (c == '\f') rtf.Append(@"\page ");
                else if (c > 127) rtf.Append(@"\u").Append((int)c).Append('?');
                else rtf.Append(c);
            }
            return rtf.Append('}').ToString();
        }

        /// <summary>The text of an RTF file: control words dropped, \par as paragraph marks, the font/colour/style tables and destinations skipped.</summary>
        private static string FromRtf(string rtf)
        {
            StringBuilder text = new StringBuilder();
            int depth = 0, skipDepth = int.MaxValue;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { depth++; continue; }
                if (c == '}') { if (depth == skipDepth) skipDepth = int.MaxValue; depth--; continue; }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\') { if (depth < skipDepth) text.Append(c); continue; }
                if (i + 1 < rtf.Length && "\\{}".IndexOf(rtf[i + 1]) >= 0) { if (depth < skipDepth) text.Append(rtf[i + 1]); i++; continue; }
                if (i + 1 < rtf.Length && rtf[i + 1] == '*') { skipDepth = Math.Min(skipDepth, depth); i++; continue; }
                if (i + 1 < rtf.Length && rtf[i + 1] == '\'')
                {
                    if (i + 3 < rtf.Length && depth < skipDepth) text.Append((char)Convert.ToInt32(rtf.Substring(i + 2, 2), 16));
                    i += 3; continue;
                }
                int j = i + 1;
                while (j < rtf.Length && char.IsLetter(rtf[j])) j++;
                string word = rtf.Substring(i + 1, j - i - 1);
                int k = j;
                while (k < rtf.Length && (char.IsDigit(rtf[k]) || rtf[k] == '-')) k++;
                string number = rtf.Substring(j, k - j);
                if (k < rtf.Length && rtf[k] == ' ') k++;
                i = k - 1;
                if (word == "fonttbl" || word == "colortbl" || word == "stylesheet" || word == "info" || word == "pict") skipDepth = Math.Min(skipDepth, depth);
                if (depth >= skipDepth) continue;
                if (word == "par" || word == "line") text.Append('\r');
                else if (word == "tab") text.Append('\t');
                else if (word == "page") text.Append('\f');
                else if (word == "u" && number.Length > 0) { text.Append((char)(short)int.Parse(number)); if (i + 1 < rtf.Length && rtf[i + 1] == '?') i++; }
            }
            return text.ToString();
        }
    }
}
