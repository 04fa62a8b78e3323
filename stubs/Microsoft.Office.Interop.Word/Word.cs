// Stand-in for Microsoft.Office.Interop.Word, which cannot be had on this machine: a small in-memory Microsoft Word.
// It declares the types and members the project calls (WordDriver, HardContraintsReport, ReportUtils) with their exact call
// shapes (every optional argument is "ref object" and is only read, never assigned). A few more members let the product and
// tests reach and inspect the live documents: Application.Running, Application.ActiveDocument, Hyperlinks' enumeration
// and Hyperlink.SubAddress/TextToDisplay.
//
// Starting Word: "new Application()". Started instances are kept in a process-wide list; Application.Running is the most
// recently started one, or null.
// Showing: a headless machine has no screen, so when the process exits every running application whose Visible is true
// writes a plain-text view of each open document to standard output: a line with the document's name, then each paragraph
// as a line (fields and hyperlinks as their result text, a page break as a "----- page break -----" line) and each table
// row as a line of cells separated by " | ". Range.Text of a table or a row gives the same view, with lines separated by
// "\r"; Range.Text of a cell is the cell's text alone (no end-of-cell marks).
//
// Model: the main story is a list of paragraphs and tables (it always ends with a paragraph). A paragraph, and every table
// cell, holds runs of text, fields (code text and result text), hyperlinks (HYPERLINK fields) and page breaks. Bookmarks
// mark whole tables and follow them as rows are added. Each document has one window and one selection.
// Errors are thrown as COMException; indexers are 1-based; null text is "".
//
// File format. Documents are opened and saved as XML, whatever the extension (.dot, .doc):
//   <document>                 the root; holds <p> and <table> elements in order
//   <p>                        a paragraph; its content is inline (below), taken exactly as written, spaces included
//   <table format="37" apply="Borders Shading" autofit="2">   a table; holds <row> and <bookmark> elements. The
//                              attributes are optional: format is the WdTableFormat last applied by AutoFormat, apply the
//                              AutoFormat flags that were on, autofit the WdAutoFitBehavior given to Tables.Add
//   <row>                      holds <cell> elements, left to right
//   <cell bold="1">            a table cell; inline content as in <p>; bold="1" when its font is bold
//   <bookmark name="table1"/>  (inside <table>) a bookmark that covers that table
//   inline content: plain text; <field code=" MERGEFIELD name \* MERGEFORMAT ">«name»</field> (a field: its code, and its
//                              result as content); <hyperlink address="" subaddress="table1" screentip="">12</hyperlink>
//                              (a hyperlink; attributes optional; content is the text shown); <pagebreak/>
// Example (a title, a list table with a header row and a template row, and an empty last paragraph):
//   <document>
//     <p>Belrovel Project Analyzer Scorecard</p>
//     <table>
//       <row><cell bold="1">Name</cell><cell bold="1">Score</cell></row>
//       <row><cell><field code=" MERGEFIELD name \* MERGEFORMAT ">«name»</field></cell><cell><field code=" MERGEFIELD score \* MERGEFORMAT ">«score»</field></cell></row>
//     </table>
//     <p/>
//   </document>

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public enum WdAutoFitBehavior
    {
        wdAutoFitWindow = 2
    }

    public enum WdTableFormat
    {
        wdTableFormatGrid1 = 16,
        wdTableFormatElegant = 36,
        wdTableFormatProfessional = 37,
        wdTableFormatWeb1 = 40
    }

    public enum WdGoToDirection
    {
        wdGoToLast = -1
    }

    public enum WdGoToItem
    {
        wdGoToPage = 1
    }

    public enum WdBreakType
    {
        wdPageBreak = 7
    }

    public enum WdUnits
    {
        wdStory = 6
    }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Window ActiveWindow { get; }
        Selection Selection { get; }
    }

    public class Application : _Application
    {
        private static readonly List<Application> running = new List<Application>();
        private readonly Documents documents = new Documents();

        static Application()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => ShowVisible();
        }

        public Application()
        {
            running.Add(this);
        }

        public static Application Running
        {
            get { return running.Count > 0 ? running[running.Count - 1] : null; }
        }

        public bool Visible { get; set; }

        public Documents Documents
        {
            get { return documents; }
        }

        public Document ActiveDocument
        {
            get
            {
                if (documents.Active == null)
                {
                    throw new COMException("This command is not available because no document is open.");
                }
                return documents.Active;
            }
        }

        public Window ActiveWindow
        {
            get { return ActiveDocument.ActiveWindow; }
        }

        public Selection Selection
        {
            get { return ActiveWindow.Selection; }
        }

        private static void ShowVisible()
        {
            foreach (Application app in running.ToArray())
            {
                if (!app.Visible)
                {
                    continue;
                }
                foreach (Document doc in app.documents.list)
                {
                    Console.WriteLine("===== Microsoft Word: " + doc.FullName + " =====");
                    foreach (string line in doc.View())
                    {
                        Console.WriteLine(line);
                    }
                }
            }
            Console.Out.Flush();
        }
    }

    public class Documents
    {
        internal readonly List<Document> list = new List<Document>();
        private int untitled;
        internal Document Active;

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            untitled++;
            Document doc = new Document("Document" + untitled, null);
            if (!Args.IsMissing(Template))
            {
                doc.Load(Args.Str(Template));
            }
            doc.Begin();
            return Activate(doc);
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = Path.GetFullPath(Args.Str(FileName));
            Document open = list.FirstOrDefault(d => d.Path == path);
            if (open != null)
            {
                if (!Args.Bool(Revert, false))
                {
                    Active = open;
                    return open;
                }
                list.Remove(open);
            }
            Document doc = new Document(System.IO.Path.GetFileName(path), path);
            doc.Load(path);
            doc.Begin();
            doc.ReadOnly = Args.Bool(ReadOnly, false);
            return Activate(doc);
        }

        private Document Activate(Document doc)
        {
            list.Add(doc);
            Active = doc;
            return doc;
        }
    }

    public class Document
    {
        internal readonly List<object> Blocks = new List<object>();   // Paragraph or Table, in order
        internal readonly List<Bookmark> BookmarkList = new List<Bookmark>();
        internal string Path;
        internal bool ReadOnly;
        private string name;
        private readonly Window window;

        internal Document(string name, string path)
        {
            this.name = name;
            Path = path;
            window = new Window(this);
        }

        internal string FullName
        {
            get { return Path ?? name; }
        }

        internal Range Content
        {
            get { return new Range(this); }
        }

        public Fields Fields
        {
            get { return new Fields(Content); }
        }

        public Tables Tables
        {
            get { return new Tables(this); }
        }

        public Window ActiveWindow
        {
            get { return window; }
        }

        public Hyperlinks Hyperlinks
        {
            get { return new Hyperlinks(this); }
        }

        public Bookmarks Bookmarks
        {
            get { return new Bookmarks(this); }
        }

        internal Selection Selection
        {
            get { return window.Selection; }
        }

        // Only GoTo(page, last) is called: a collapsed range just after the last page break (else at the start).
        // Like Word's Document.GoTo, it does not move the selection.
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            if (Args.Int(What, 0) != (int)WdGoToItem.wdGoToPage || Args.Int(Which, 0) != (int)WdGoToDirection.wdGoToLast)
            {
                throw new COMException("This Word stand-in only goes to the last page.");
            }
            Range found = null;
            foreach (Paragraph p in Paragraphs())
            {
                for (int i = 0; i < p.Inlines.Count; i++)
                {
                    if (p.Inlines[i].PageBreak)
                    {
                        found = new Range(p, i + 1, i + 1);
                    }
                }
            }
            return found ?? new Range(Paragraphs().First(), 0, 0);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string path = System.IO.Path.GetFullPath(Args.Str(FileName));
            if (ReadOnly && path == Path)
            {
                throw new COMException("This file is read-only: save it under another name.");
            }
            Write(path);
            Path = path;
            name = System.IO.Path.GetFileName(path);
            ReadOnly = false;
        }

        public void Save()
        {
            if (Path == null)
            {
                throw new COMException("The document " + name + " has never been saved: use SaveAs.");
            }
            if (ReadOnly)
            {
                throw new COMException("This file is read-only: save it under another name.");
            }
            Write(Path);
        }

        // every paragraph of the main story, table cells included, in document order
        internal IEnumerable<Paragraph> Paragraphs()
        {
            foreach (object block in Blocks)
            {
                Table table = block as Table;
                if (table == null)
                {
                    yield return (Paragraph)block;
                    continue;
                }
                foreach (Row row in table.RowList)
                {
                    foreach (Cell cell in row.CellList)
                    {
                        yield return cell.Para;
                    }
                }
            }
        }

        internal bool Contains(Table table)
        {
            return Blocks.Contains(table);
        }

        internal bool Contains(Paragraph p)
        {
            if (p.Cell == null)
            {
                return Blocks.Contains(p);
            }
            Row row = p.Cell.Row;
            return row.CellList.Contains(p.Cell) && row.Table.RowList.Contains(row) && Contains(row.Table);
        }

        internal bool Contains(Inline inline)
        {
            return inline.Paragraph.Inlines.Contains(inline) && Contains(inline.Paragraph);
        }

        // Replaces inlines [start, end) of a paragraph; a selection after or over them moves along.
        internal void Replace(Paragraph p, int start, int end, params Inline[] items)
        {
            start = Math.Min(start, p.Inlines.Count);
            end = Math.Max(start, Math.Min(end, p.Inlines.Count));
            p.Inlines.RemoveRange(start, end - start);
            foreach (Inline item in items)
            {
                item.Paragraph = p;
            }
            p.Inlines.InsertRange(start, items);

            Range sel = Selection.Extent;
            if (sel.Para == p && sel.Start >= end)
            {
                int delta = items.Length - (end - start);
                Selection.Extent = new Range(p, sel.Start + delta, sel.End + delta);
            }
            else if (sel.Para == p && sel.End > start)
            {
                Selection.Extent = new Range(p, start + items.Length, start + items.Length);
            }
        }

        internal List<string> View()
        {
            List<string> lines = new List<string>();
            foreach (object block in Blocks)
            {
                Table table = block as Table;
                if (table != null)
                {
                    lines.AddRange(table.RowList.Select(r => r.Text));
                    continue;
                }
                string[] parts = ((Paragraph)block).Text.Split('\f');
                if (parts.Length == 1)
                {
                    lines.Add(parts[0]);
                    continue;
                }
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i] != "")
                    {
                        lines.Add(parts[i]);
                    }
                    if (i < parts.Length - 1)
                    {
                        lines.Add("----- page break -----");
                    }
                }
            }
            return lines;
        }

        #region File format

        internal void Load(string file)
        {
            if (!File.Exists(file))
            {
                throw new COMException("Word could not find the file " + file + ".");
            }
            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = true;
            xml.Load(file);
            if (xml.DocumentElement.Name != "document")
            {
                throw new COMException("The file " + file + " is not a document of this Word stand-in.");
            }
            foreach (XmlElement e in xml.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (e.Name == "p")
                {
                    Paragraph p = new Paragraph(this, null);
                    ReadInlines(e, p);
                    Blocks.Add(p);
                }
                else if (e.Name == "table")
                {
                    Blocks.Add(ReadTable(e));
                }
                else
                {
                    throw new COMException("Unknown element <" + e.Name + "> in " + file + ".");
                }
            }
        }

        // The story always ends with a paragraph; the selection starts at the beginning.
        internal void Begin()
        {
            if (Blocks.Count == 0 || Blocks[Blocks.Count - 1] is Table)
            {
                Blocks.Add(new Paragraph(this, null));
            }
            Selection.Extent = new Range(Paragraphs().First(), 0, 0);
        }

        private Table ReadTable(XmlElement e)
        {
            Table table = new Table(this, 0, 0);
            table.TableFormat = e.HasAttribute("format") ? int.Parse(e.GetAttribute("format")) : 0;
            table.AutoFit = e.HasAttribute("autofit") ? int.Parse(e.GetAttribute("autofit")) : 0;
            table.Applied = e.GetAttribute("apply");
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "bookmark")
                {
                    BookmarkList.Add(new Bookmark(child.GetAttribute("name"), table));
                    continue;
                }
                Row row = new Row(table, 0);
                foreach (XmlElement c in child.ChildNodes.OfType<XmlElement>())
                {
                    Cell cell = new Cell(row);
                    cell.Bold = c.GetAttribute("bold") == "1";
                    ReadInlines(c, cell.Para);
                    row.CellList.Add(cell);
                }
                table.RowList.Add(row);
            }
            return table;
        }

        private static void ReadInlines(XmlElement e, Paragraph p)
        {
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlCharacterData && !(n is XmlComment))
                {
                    p.Add(new Inline { Text = n.Value });
                }
                else if (n.Name == "field")
                {
                    p.Add(new Inline { Code = ((XmlElement)n).GetAttribute("code"), Text = n.InnerText });
                }
                else if (n.Name == "hyperlink")
                {
                    XmlElement h = (XmlElement)n;
                    p.Add(Hyperlink.Make(h.GetAttribute("address"), h.GetAttribute("subaddress"), h.GetAttribute("screentip"), h.InnerText));
                }
                else if (n.Name == "pagebreak")
                {
                    p.Add(new Inline { PageBreak = true });
                }
                else if (n is XmlElement)
                {
                    throw new COMException("Unknown element <" + n.Name + "> in a paragraph.");
                }
            }
        }

        private void Write(string file)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(file, settings))
            {
                w.WriteStartDocument();
                w.WriteWhitespace("\n");
                w.WriteStartElement("document");
                foreach (object block in Blocks)
                {
                    w.WriteWhitespace("\n  ");
                    Table table = block as Table;
                    if (table == null)
                    {
                        w.WriteStartElement("p");
                        WriteInlines(w, (Paragraph)block);
                        w.WriteEndElement();
                        continue;
                    }
                    w.WriteStartElement("table");
                    WriteAttribute(w, "format", table.TableFormat == 0 ? "" : table.TableFormat.ToString());
                    WriteAttribute(w, "apply", table.Applied);
                    WriteAttribute(w, "autofit", table.AutoFit == 0 ? "" : table.AutoFit.ToString());
                    foreach (Row row in table.RowList)
                    {
                        w.WriteWhitespace("\n    ");
                        w.WriteStartElement("row");
                        foreach (Cell cell in row.CellList)
                        {
                            w.WriteStartElement("cell");
                            WriteAttribute(w, "bold", cell.Bold ? "1" : "");
                            WriteInlines(w, cell.Para);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    foreach (Bookmark b in BookmarkList.Where(b => b.Table == table))
                    {
                        w.WriteWhitespace("\n    ");
                        w.WriteStartElement("bookmark");
                        w.WriteAttributeString("name", b.Name);
                        w.WriteEndElement();
                    }
                    w.WriteWhitespace("\n  ");
                    w.WriteEndElement();
                }
                w.WriteWhitespace("\n");
                w.WriteEndElement();
            }
        }

        private static void WriteInlines(XmlWriter w, Paragraph p)
        {
            foreach (Inline i in p.Inlines)
            {
                if (i.PageBreak)
                {
                    w.WriteStartElement("pagebreak");
                    w.WriteEndElement();
                }
                else if (i.Link != null)
                {
                    w.WriteStartElement("hyperlink");
                    WriteAttribute(w, "address", i.Link.Address);
                    WriteAttribute(w, "subaddress", i.Link.SubAddress);
                    WriteAttribute(w, "screentip", i.Link.ScreenTip);
                    w.WriteString(i.Text);
                    w.WriteEndElement();
                }
                else if (i.Code != null)
                {
                    w.WriteStartElement("field");
                    w.WriteAttributeString("code", i.Code);
                    w.WriteString(i.Text);
                    w.WriteEndElement();
                }
                else
                {
                    w.WriteString(i.Text);
                }
            }
        }

        private static void WriteAttribute(XmlWriter w, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                w.WriteAttributeString(name, value);
            }
        }

        #endregion
    }

    public class Window
    {
        private readonly Selection selection;

        internal Window(Document doc)
        {
            selection = new Selection(doc);
        }

        public Selection Selection
        {
            get { return selection; }
        }
    }

    public class Selection
    {
        private readonly Document doc;
        internal Range Extent;   // a span of one paragraph, or a row after Row.Select

        internal Selection(Document doc)
        {
            this.doc = doc;
        }

        public Range Range
        {
            get { return Extent; }
        }

        public Hyperlinks Hyperlinks
        {
            get { return doc.Hyperlinks; }
        }

        // Only EndKey(wdStory) moving (not extending) is called: to the end of the main story's last paragraph.
        public int EndKey(ref object Unit, ref object Extend)
        {
            if (Args.Int(Unit, 0) != (int)WdUnits.wdStory || Args.Int(Extend, 0) != 0)
            {
                throw new COMException("This Word stand-in only moves to the end of the story.");
            }
            Paragraph last = (Paragraph)doc.Blocks[doc.Blocks.Count - 1];
            Extent = new Range(last, last.Inlines.Count, last.Inlines.Count);
            return 0;
        }

        public void TypeText(string Text)
        {
            Paragraph p;
            int start, end;
            if (!Extent.GetSpan(out p, out start, out end))
            {
                throw new COMException("This Word stand-in types only into text, not over a row.");
            }
            doc.Replace(p, start, end, string.IsNullOrEmpty(Text) ? new Inline[0] : new[] { new Inline { Text = Text } });
        }

        public void TypeParagraph()
        {
            Paragraph p;
            int start, end;
            if (!Extent.GetSpan(out p, out start, out end) || p.Cell != null)
            {
                throw new COMException("This Word stand-in starts new paragraphs only in the main text, not in tables.");
            }
            doc.Replace(p, start, end);
            Paragraph next = p.Split(start);
            doc.Blocks.Insert(doc.Blocks.IndexOf(p) + 1, next);
            Extent = new Range(next, 0, 0);
        }
    }

    public class Range
    {
        private enum Kind { Story, Span, Code, Result, Cell, Row, Table }

        private readonly Kind kind;
        private readonly Document doc;
        private readonly Inline inline;
        private readonly Cell cell;
        private readonly Row row;
        private readonly Table table;
        internal readonly Paragraph Para;
        internal readonly int Start;
        internal readonly int End;

        internal Range(Document doc)
        {
            kind = Kind.Story;
            this.doc = doc;
        }

        internal Range(Paragraph para, int start, int end)
        {
            kind = Kind.Span;
            doc = para.Doc;
            Para = para;
            Start = start;
            End = end;
        }

        internal Range(Inline inline, bool code)
        {
            kind = code ? Kind.Code : Kind.Result;
            doc = inline.Paragraph.Doc;
            this.inline = inline;
        }

        internal Range(Cell cell)
        {
            kind = Kind.Cell;
            doc = cell.Para.Doc;
            this.cell = cell;
        }

        internal Range(Row row)
        {
            kind = Kind.Row;
            doc = row.Table.Doc;
            this.row = row;
        }

        internal Range(Table table)
        {
            kind = Kind.Table;
            doc = table.Doc;
            this.table = table;
        }

        public string Text
        {
            get
            {
                switch (kind)
                {
                    case Kind.Code:
                        return inline.Code;
                    case Kind.Result:
                        return inline.Text;
                    case Kind.Cell:
                        return cell.Para.Text;
                    case Kind.Row:
                        return row.Text;
                    case Kind.Table:
                        return string.Join("\r", table.RowList.Select(r => r.Text));
                    case Kind.Story:
                        return string.Join("\r", doc.View());
                    default:
                        return string.Concat(Inlines().Select(i => i.PageBreak ? "\f" : i.Text));
                }
            }
            set
            {
                Paragraph p;
                int start, end;
                if (kind == Kind.Code)
                {
                    inline.Code = value ?? "";
                }
                else if (kind == Kind.Result)
                {
                    inline.Text = value ?? "";
                }
                else if (GetSpan(out p, out start, out end))
                {
                    doc.Replace(p, start, end, string.IsNullOrEmpty(value) ? new Inline[0] : new[] { new Inline { Text = value } });
                }
                else
                {
                    throw new COMException("This Word stand-in sets the text of cells and text spans only.");
                }
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Fields Fields
        {
            get { return new Fields(this); }
        }

        public void InsertAfter(string Text)
        {
            Paragraph p;
            int start, end;
            if (!GetSpan(out p, out start, out end))
            {
                throw new COMException("This Word stand-in inserts text into cells and text spans only.");
            }
            if (!string.IsNullOrEmpty(Text))
            {
                doc.Replace(p, end, end, new Inline { Text = Text });
            }
        }

        // Only page breaks are inserted; the break replaces the range.
        public void InsertBreak(ref object Type)
        {
            Paragraph p;
            int start, end;
            if (Args.Int(Type, (int)WdBreakType.wdPageBreak) != (int)WdBreakType.wdPageBreak || kind != Kind.Span || !GetSpan(out p, out start, out end))
            {
                throw new COMException("This Word stand-in inserts page breaks into text only.");
            }
            doc.Replace(p, start, end, new Inline { PageBreak = true });
        }

        // The paragraph and inline span this range covers: a text span, or the whole content of a cell.
        internal bool GetSpan(out Paragraph p, out int start, out int end)
        {
            p = kind == Kind.Span ? Para : kind == Kind.Cell ? cell.Para : null;
            start = p == null ? 0 : kind == Kind.Cell ? 0 : Math.Min(Start, p.Inlines.Count);
            end = p == null ? 0 : kind == Kind.Cell ? p.Inlines.Count : Math.Max(start, Math.Min(End, p.Inlines.Count));
            return p != null;
        }

        internal Row RowOf()
        {
            Paragraph p = kind == Kind.Span ? Para : kind == Kind.Code || kind == Kind.Result ? inline.Paragraph : null;
            return kind == Kind.Row ? row : kind == Kind.Cell ? cell.Row : p != null && p.Cell != null ? p.Cell.Row : null;
        }

        internal Table TableOf()
        {
            return table;
        }

        internal IEnumerable<Inline> Inlines()
        {
            switch (kind)
            {
                case Kind.Code:
                case Kind.Result:
                    return new[] { inline };
                case Kind.Span:
                    Paragraph p;
                    int start, end;
                    GetSpan(out p, out start, out end);
                    return p.Inlines.GetRange(start, end - start);
                case Kind.Cell:
                    return cell.Para.Inlines.ToList();
                case Kind.Row:
                    return row.CellList.SelectMany(c => c.Para.Inlines).ToList();
                case Kind.Table:
                    return table.RowList.SelectMany(r => r.CellList).SelectMany(c => c.Para.Inlines).ToList();
                default:
                    return doc.Paragraphs().SelectMany(x => x.Inlines).ToList();
            }
        }

        internal IEnumerable<Cell> Cells()
        {
            switch (kind)
            {
                case Kind.Cell:
                    return new[] { cell };
                case Kind.Row:
                    return row.CellList;
                case Kind.Table:
                    return table.RowList.SelectMany(r => r.CellList);
                default:
                    throw new COMException("This Word stand-in formats whole cells only.");
            }
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        // Word's int convention: any non-zero value sets bold.
        public int Bold
        {
            set
            {
                foreach (Cell cell in range.Cells())
                {
                    cell.Bold = value != 0;
                }
            }
        }
    }

    public class Fields : IEnumerable
    {
        private readonly Range range;

        internal Fields(Range range)
        {
            this.range = range;
        }

        // The fields present when the enumeration starts, in document order; those deleted meanwhile are skipped.
        public IEnumerator GetEnumerator()
        {
            List<Inline> fields = range.Inlines().Where(i => i.Code != null).ToList();
            foreach (Inline i in fields)
            {
                if (i.Paragraph.Doc.Contains(i))
                {
                    yield return i.Field;
                }
            }
        }
    }

    public class Field
    {
        private readonly Inline inline;

        internal Field(Inline inline)
        {
            this.inline = inline;
        }

        public Range Code
        {
            get { return new Range(inline, true); }
        }

        public void Select()
        {
            Paragraph p = inline.Paragraph;
            if (!p.Doc.Contains(inline))
            {
                throw new COMException("The field has been deleted.");
            }
            int i = p.Inlines.IndexOf(inline);
            p.Doc.Selection.Extent = new Range(p, i, i + 1);
        }
    }

    public class Tables : IEnumerable
    {
        private readonly Document doc;

        internal Tables(Document doc)
        {
            this.doc = doc;
        }

        // Inserts a table of empty cells at the range (a text span of the main story), replacing its content.
        // Text before the range stays above the table; the rest of the paragraph (possibly empty) follows it.
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Paragraph p;
            int start, end;
            if (Range == null || !Range.GetSpan(out p, out start, out end) || p.Cell != null || !doc.Contains(p))
            {
                throw new COMException("This Word stand-in adds tables only in the main text of the document, not in a table.");
            }
            if (NumRows < 1 || NumColumns < 1)
            {
                throw new COMException("The number must be between 1 and 63.");
            }
            doc.Replace(p, start, end);
            int at = doc.Blocks.IndexOf(p);
            if (start > 0)
            {
                at++;
                doc.Blocks.Insert(at, p.Split(start));
            }
            Table table = new Table(doc, NumRows, NumColumns);
            table.AutoFit = Args.Int(AutoFitBehavior, 0);
            doc.Blocks.Insert(at, table);
            doc.Selection.Extent = new Range((Paragraph)doc.Blocks[at + 1], 0, 0);
            return table;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (Table table in doc.Blocks.OfType<Table>().ToList())
            {
                if (doc.Contains(table))
                {
                    yield return table;
                }
            }
        }
    }

    public class Table
    {
        private static readonly string[] flagNames = { "Borders", "Shading", "Font", "Color", "HeadingRows", "LastRow", "FirstColumn", "LastColumn", "AutoFit" };
        private static readonly bool[] flagDefaults = { true, true, true, true, true, false, true, false, true };
        internal readonly Document Doc;
        internal readonly List<Row> RowList = new List<Row>();
        internal int TableFormat;
        internal string Applied = "";
        internal int AutoFit;

        internal Table(Document doc, int rows, int columns)
        {
            Doc = doc;
            for (int r = 0; r < rows; r++)
            {
                RowList.Add(new Row(this, columns));
            }
        }

        public Rows Rows
        {
            get { return new Rows(this); }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        // Records the format and which of its parts were applied.
        public void AutoFormat(ref object Format, ref object ApplyBorders, ref object ApplyShading, ref object ApplyFont,
            ref object ApplyColor, ref object ApplyHeadingRows, ref object ApplyLastRow, ref object ApplyFirstColumn,
            ref object ApplyLastColumn, ref object AutoFit)
        {
            object[] flags = { ApplyBorders, ApplyShading, ApplyFont, ApplyColor, ApplyHeadingRows, ApplyLastRow, ApplyFirstColumn, ApplyLastColumn, AutoFit };
            TableFormat = Args.Int(Format, 0);
            Applied = string.Join(" ", flagNames.Where((n, i) => Args.Bool(flags[i], flagDefaults[i])));
        }
    }

    public class Rows : IEnumerable
    {
        private readonly Table table;

        internal Rows(Table table)
        {
            this.table = table;
        }

        public Row this[int Index]
        {
            get
            {
                if (Index < 1 || Index > table.RowList.Count)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }
                return table.RowList[Index - 1];
            }
        }

        // Inserts an empty row, shaped and formatted like the given row, directly above it (at the end when missing).
        // BeforeRow may be a Row or a Range inside a row.
        public Row Add(ref object BeforeRow)
        {
            Row before = null;
            if (!Args.IsMissing(BeforeRow))
            {
                Range range = BeforeRow as Range;
                before = BeforeRow as Row ?? (range == null ? null : range.RowOf());
                if (before == null || !table.RowList.Contains(before))
                {
                    throw new COMException("BeforeRow is not a row of this table.");
                }
            }
            Row model = before ?? table.RowList[table.RowList.Count - 1];
            Row row = new Row(table, model.CellList.Count);
            for (int i = 0; i < model.CellList.Count; i++)
            {
                row.CellList[i].Bold = model.CellList[i].Bold;
            }
            table.RowList.Insert(before == null ? table.RowList.Count : table.RowList.IndexOf(before), row);
            return row;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (Row row in table.RowList.ToList())
            {
                if (table.RowList.Contains(row))
                {
                    yield return row;
                }
            }
        }
    }

    public class Row
    {
        internal readonly Table Table;
        internal readonly List<Cell> CellList = new List<Cell>();

        internal Row(Table table, int cells)
        {
            Table = table;
            for (int c = 0; c < cells; c++)
            {
                CellList.Add(new Cell(this));
            }
        }

        public Cells Cells
        {
            get { return new Cells(this); }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        internal string Text
        {
            get { return string.Join(" | ", CellList.Select(c => c.Para.Text)); }
        }

        public void Select()
        {
            Table.Doc.Selection.Extent = new Range(this);
        }

        // Removes this row; removing a table's last row removes the table.
        public void Delete()
        {
            if (!Table.RowList.Remove(this))
            {
                throw new COMException("The row has been deleted.");
            }
            if (Table.RowList.Count == 0)
            {
                Table.Doc.Blocks.Remove(Table);
            }
        }
    }

    public class Cells
    {
        private readonly Row row;

        internal Cells(Row row)
        {
            this.row = row;
        }

        public int Count
        {
            get { return row.CellList.Count; }
        }

        public Cell this[int Index]
        {
            get
            {
                if (Index < 1 || Index > row.CellList.Count)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }
                return row.CellList[Index - 1];
            }
        }
    }

    public class Cell
    {
        internal readonly Row Row;
        internal readonly Paragraph Para;
        internal bool Bold;

        internal Cell(Row row)
        {
            Row = row;
            Para = new Paragraph(row.Table.Doc, this);
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        // Merges the cells from this one to MergeTo (same row) into the leftmost; their contents are joined in it.
        public void Merge(Cell MergeTo)
        {
            int a = Row.CellList.IndexOf(this);
            int b = MergeTo.Row == Row ? Row.CellList.IndexOf(MergeTo) : -1;
            if (a < 0 || b < 0 || a == b)
            {
                throw new COMException("Cells to merge must be two different cells of one row.");
            }
            Cell keep = Row.CellList[Math.Min(a, b)];
            for (int i = Math.Min(a, b) + 1; i <= Math.Max(a, b); i++)
            {
                foreach (Inline inline in Row.CellList[i].Para.Inlines)
                {
                    keep.Para.Add(inline);
                }
            }
            Row.CellList.RemoveRange(Math.Min(a, b) + 1, Math.Abs(a - b));
        }
    }

    public class Hyperlinks : IEnumerable
    {
        private readonly Document doc;

        internal Hyperlinks(Document doc)
        {
            this.doc = doc;
        }

        // The anchor (a cell or a text span) is replaced by a hyperlink showing TextToDisplay.
        public Hyperlink Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target)
        {
            Range anchor = Anchor as Range;
            Paragraph p;
            int start, end;
            if (anchor == null || !anchor.GetSpan(out p, out start, out end))
            {
                throw new COMException("The hyperlink anchor must be a cell or text range.");
            }
            string address = Args.Str(Address);
            string subAddress = Args.Str(SubAddress);
            if (address == "" && subAddress == "")
            {
                throw new COMException("A hyperlink needs an address or a sub-address.");
            }
            string text = Args.Str(TextToDisplay);
            if (text == "")
            {
                text = anchor.Text != "" ? anchor.Text : address != "" ? address : subAddress;
            }
            Inline link = Hyperlink.Make(address, subAddress, Args.Str(ScreenTip), text);
            doc.Replace(p, start, end, link);
            return link.Link;
        }

        public IEnumerator GetEnumerator()
        {
            return doc.Content.Inlines().Where(i => i.Link != null).Select(i => i.Link).ToList().GetEnumerator();
        }
    }

    public class Hyperlink
    {
        private readonly Inline inline;
        private readonly string address;
        private readonly string subAddress;
        private readonly string screenTip;

        private Hyperlink(Inline inline, string address, string subAddress, string screenTip)
        {
            this.inline = inline;
            this.address = address;
            this.subAddress = subAddress;
            this.screenTip = screenTip;
        }

        internal string Address
        {
            get { return address; }
        }

        public string SubAddress
        {
            get { return subAddress; }
        }

        internal string ScreenTip
        {
            get { return screenTip; }
        }

        public string TextToDisplay
        {
            get { return inline.Text; }
        }

        // A HYPERLINK field showing text.
        internal static Inline Make(string address, string subAddress, string screenTip, string text)
        {
            string code = " HYPERLINK " + (address != "" ? "\"" + address + "\" " : "") + (subAddress != "" ? "\\l \"" + subAddress + "\" " : "");
            Inline inline = new Inline { Code = code, Text = text };
            inline.Link = new Hyperlink(inline, address, subAddress, screenTip);
            return inline;
        }
    }

    public class Bookmarks
    {
        private readonly Document doc;

        internal Bookmarks(Document doc)
        {
            this.doc = doc;
        }

        // Marks a whole table (Range = table.Range); adding an existing name moves the bookmark.
        public Bookmark Add(string Name, ref object Range)
        {
            Range range = Range as Range;
            Table table = range == null ? null : range.TableOf();
            if (table == null)
            {
                throw new COMException("This Word stand-in bookmarks whole tables only.");
            }
            if (string.IsNullOrEmpty(Name) || Name.Length > 40 || !char.IsLetter(Name[0]) || !Name.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                throw new COMException("Bad bookmark name.");
            }
            doc.BookmarkList.RemoveAll(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));
            Bookmark bookmark = new Bookmark(Name, table);
            doc.BookmarkList.Add(bookmark);
            return bookmark;
        }
    }

    public class Bookmark
    {
        private readonly string name;
        internal readonly Table Table;

        internal Bookmark(string name, Table table)
        {
            this.name = name;
            Table = table;
        }

        internal string Name
        {
            get { return name; }
        }
    }

    // A paragraph of the main story or the content of a table cell.
    internal class Paragraph
    {
        internal readonly Document Doc;
        internal readonly Cell Cell;   // null in the main story
        internal readonly List<Inline> Inlines = new List<Inline>();

        internal Paragraph(Document doc, Cell cell)
        {
            Doc = doc;
            Cell = cell;
        }

        internal string Text
        {
            get { return string.Concat(Inlines.Select(i => i.PageBreak ? "\f" : i.Text)); }
        }

        internal void Add(Inline inline)
        {
            inline.Paragraph = this;
            Inlines.Add(inline);
        }

        // Moves the inlines from index on into a new paragraph of the main story.
        internal Paragraph Split(int index)
        {
            Paragraph next = new Paragraph(Doc, null);
            foreach (Inline inline in Inlines.Skip(index).ToList())
            {
                next.Add(inline);
            }
            Inlines.RemoveRange(index, Inlines.Count - index);
            return next;
        }
    }

    // A run of text, a field (Code set; a hyperlink when Link is set) or a page break.
    internal class Inline
    {
        internal Paragraph Paragraph;
        internal string Text = "";
        internal string Code;
        internal bool PageBreak;
        internal Hyperlink Link;
        private Field field;

        internal Field Field
        {
            get
            {
                if (field == null)
                {
                    field = new Field(this);
                }
                return field;
            }
        }
    }

    // Reading the "ref object" arguments, which may hold Type.Missing, a boxed enum, an int, a bool or a string.
    internal static class Args
    {
        internal static bool IsMissing(object value)
        {
            return value == null || value is System.Reflection.Missing;
        }

        internal static int Int(object value, int missing)
        {
            return IsMissing(value) ? missing : Convert.ToInt32(value);
        }

        internal static bool Bool(object value, bool missing)
        {
            return IsMissing(value) ? missing : Convert.ToBoolean(value);
        }

        internal static string Str(object value)
        {
            return IsMissing(value) ? "" : value.ToString();
        }
    }
}
