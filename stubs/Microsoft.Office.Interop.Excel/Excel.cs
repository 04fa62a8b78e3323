// Stand-in for Microsoft Excel's interop assembly (Microsoft.Office.Interop.Excel).
// Excel cannot run on this Linux machine, so this is a small in-memory Excel with just the types and members the
// Belrovel Project Analyzer calls (shared/inventory/office.md section 2), behaving as section 5 of that page says.
//
// - Application is a concrete class; every instance is "started" when constructed and stays in a process-wide list.
//   Application.Running is the most recently started one (or null).
// - A visible application shows its workbooks the only way a headless machine can: when the process exits it writes a
//   plain-text view of each open workbook to standard output (workbook name, each sheet's name, then each used row
//   with its cells separated by " | ").
// - Errors are COMExceptions, as from the real Excel.
//
// File format (what Workbooks.Open reads and SaveCopyAs / Close(SaveChanges: true) write), whatever the file extension:
//   <workbook activeSheet="NAME">                  root; activeSheet is optional (default: the first sheet)
//     <sheet name="NAME" freezeRows="N" freezeColumns="N">      one per sheet, in order; freeze* optional (default 0)
//       <column index="N" width="W"/>              column width in characters (set by AutoFit), optional
//       <cell row="R" col="C" value="TEXT" type="number|bool" bold="true|false" fontColor="BGR" interiorColor="BGR"
//             format="NUMBER FORMAT" borders="9:1 10:1">   row and col are 1-based; every other attribute is optional;
//                                                  type is absent for text; the colours are Win32 BGR integers;
//                                                  borders lists XlBordersIndex:XlLineStyle numbers
//         <hyperlink address="" subAddress="'Sheet2'!A1" screenTip="3 tasks"/>   optional; the cell's value is its text
//       </cell>
//     </sheet>
//   </workbook>
// Example (a Matrix template):
//   <workbook>
//     <sheet name="Sheet1">
//       <cell row="1" col="1" value="Criteria matrix" bold="true"/>
//       <cell row="2" col="2" value="{x-axis}"/>
//       <cell row="3" col="1" value="{y-axis}"/>
//     </sheet>
//   </workbook>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
        Workbook ActiveWorkbook { get; }
    }

    public class Application : _Application
    {
        private static readonly List<Application> running = new List<Application>();
        internal readonly List<Workbook> books = new List<Workbook>();
        internal Workbook activeBook;
        internal Range clipboard;
        internal int newBooks;
        private readonly Workbooks workbooks;
        private readonly Window window;

        /// <summary>
        /// Visible applications print their open workbooks as text to standard output when the
        /// process exits; Excel shows them in a window and prints nothing.
        /// </summary>
        static Application()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => ShowVisible();
        }

        public Application()
        {
            workbooks = new Workbooks(this);
            window = new Window(this);
            lock (running)
            {
                running.Add(this);
            }
        }

        /// <summary>The most recently started application that has not quit, or null.</summary>
        public static Application Running
        {
            get
            {
                lock (running)
                {
                    return running.Count == 0 ? null : running[running.Count - 1];
                }
            }
        }

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public Workbook ActiveWorkbook
        {
            get { return activeBook; }
        }

        public Window ActiveWindow
        {
            get { return activeBook == null ? null : window; }
        }

        private static void ShowVisible()
        {
            lock (running)
            {
                foreach (Application app in running.Where(a => a.Visible))
                {
                    foreach (Workbook book in app.books)
                    {
                        Console.WriteLine("Workbook: " + Path.GetFileName(book.FullName));
                        foreach (Worksheet sheet in book.sheets)
                        {
                            Console.WriteLine("  Sheet: " + sheet.Name);
                            var used = sheet.cells.Where(p => !p.Value.IsEmpty).ToList();
                            if (used.Count == 0)
                            {
                                continue;
                            }
                            int left = used.Min(p => p.Key.Item2);
                            int right = used.Max(p => p.Key.Item2);
                            foreach (int row in used.Where(p => p.Value.Value != null).Select(p => p.Key.Item1).Distinct().OrderBy(r => r))
                            {
                                var texts = Enumerable.Range(left, right - left + 1).Select(c => sheet.Text(row, c)).ToList();
                                while (texts[texts.Count - 1] == "")
                                {
                                    texts.RemoveAt(texts.Count - 1);
                                }
                                Console.WriteLine("    " + row + ": " + string.Join(" | ", texts));
                            }
                        }
                    }
                }
            }
            Console.Out.Flush();
        }
    }

    public class Workbooks
    {
        private readonly Application app;

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        /// <summary>Opens a workbook file (or returns it if it is open already) and makes it the active workbook.</summary>
        public Workbook Open(string Filename, [Optional] object UpdateLinks, [Optional] object ReadOnly)
        {
            string path = Path.GetFullPath(Filename);
            Workbook book = app.books.FirstOrDefault(b => string.Equals(b.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (book == null)
            {
                if (!File.Exists(path))
                {
                    throw new COMException("'" + path + "' could not be found. Check the spelling of the file name, and verify that the file location is correct.");
                }
                book = new Workbook(app, path, ReadOnly is bool && (bool)ReadOnly);
                // Load reads only the XML layout described at the top of this file, whatever the
                // extension, while Excel reads its own workbook formats such as .xlsx.
                book.Load(path);
                app.books.Add(book);
            }
            app.activeBook = book;
            return book;
        }

        /// <summary>Adds a new workbook (BookN with one sheet, or a copy of the template file) and makes it active.</summary>
        public Workbook Add([Optional] object Template)
        {
            app.newBooks++;
            var book = new Workbook(app, null, false);
            string template = Template as string;
            if (template != null)
            {
                if (!File.Exists(template))
                {
                    throw new COMException("'" + template + "' could not be found.");
                }
                book.Load(template);
                book.name = Path.GetFileNameWithoutExtension(template) + app.newBooks;
            }
            else
            {
                book.name = "Book" + app.newBooks;
                book.sheets.Add(new Worksheet(book, "Sheet1"));
                book.activeSheet = book.sheets[0];
            }
            app.books.Add(book);
            app.activeBook = book;
            return book;
        }
    }

    public class Workbook
    {
        private static readonly char[] badNameChars = { '\\', '/', '?', '*', '[', ']', ':' };
        internal readonly Application app;
        internal readonly List<Worksheet> sheets = new List<Worksheet>();
        internal Worksheet activeSheet;
        internal string name;
        private string path;
        private readonly bool readOnly;
        private readonly Sheets sheetList;

        internal Workbook(Application app, string path, bool readOnly)
        {
            this.app = app;
            this.path = path;
            this.readOnly = readOnly;
            name = path == null ? null : Path.GetFileName(path);
            sheetList = new Sheets(this);
        }

        public Sheets Sheets
        {
            get { return sheetList; }
        }

        public Sheets Worksheets
        {
            get { return sheetList; }
        }

        public object ActiveSheet
        {
            get { return activeSheet; }
        }

        /// <summary>The full path of the workbook's file, or its name (BookN) when it has never been saved.</summary>
        public string FullName
        {
            get { return path ?? name; }
        }

        /// <summary>Writes a copy of the workbook; the workbook's own path stays as it is.</summary>
        public void SaveCopyAs([Optional] object Filename)
        {
            string file = Filename as string;
            if (string.IsNullOrEmpty(file))
            {
                throw new COMException("SaveCopyAs needs a file name.");
            }
            Save(Path.GetFullPath(file));
        }

        /// <summary>Closes the workbook, saving it first only when SaveChanges is true (to Filename if given).</summary>
        public void Close([Optional] object SaveChanges, [Optional] object Filename, [Optional] object RouteWorkbook)
        {
            // An omitted SaveChanges closes the workbook without saving here, while Excel asks the
            // user whether to save a changed workbook.
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                string file = Filename is string ? Path.GetFullPath((string)Filename) : path;
                if (file == null)
                {
                    throw new COMException("'" + name + "' has never been saved; give a file name.");
                }
                if (readOnly && string.Equals(file, path, StringComparison.OrdinalIgnoreCase))
                {
                    throw new COMException("'" + name + "' is read-only.");
                }
                Save(file);
            }
            app.books.Remove(this);
            if (app.activeBook == this)
            {
                app.activeBook = app.books.LastOrDefault();
            }
        }

        internal void CheckName(string newName, Worksheet sheet)
        {
            if (string.IsNullOrEmpty(newName) || newName.Length > 31 || newName.IndexOfAny(badNameChars) >= 0
                || newName.StartsWith("'") || newName.EndsWith("'"))
            {
                throw new COMException("The sheet name '" + newName + "' is not valid: it must have 1 to 31 characters, none of \\ / ? * [ ] :, and not begin or end with an apostrophe.");
            }
            if (sheets.Any(s => s != sheet && string.Equals(s.Name, newName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new COMException("The sheet name '" + newName + "' is already taken. Try a different one.");
            }
        }

        internal void Load(string file)
        {
            XElement root = XDocument.Load(file).Root;
            if (root.Name != "workbook")
            {
                throw new COMException("'" + file + "' is not a workbook file.");
            }
            foreach (XElement s in root.Elements("sheet"))
            {
                var sheet = new Worksheet(this, (string)s.Attribute("name"));
                sheets.Add(sheet);
                sheet.freezeRows = (int?)s.Attribute("freezeRows") ?? 0;
                sheet.freezeColumns = (int?)s.Attribute("freezeColumns") ?? 0;
                foreach (XElement c in s.Elements("column"))
                {
                    sheet.widths[(int)c.Attribute("index")] = (double)c.Attribute("width");
                }
                foreach (XElement c in s.Elements("cell"))
                {
                    Cell cell = sheet.Edit((int)c.Attribute("row"), (int)c.Attribute("col"));
                    string value = (string)c.Attribute("value");
                    string type = (string)c.Attribute("type");
                    cell.Value = value == null ? null : type == "number" ? XmlConvert.ToDouble(value) : type == "bool" ? (object)XmlConvert.ToBoolean(value) : value;
                    cell.Bold = (bool?)c.Attribute("bold");
                    cell.FontColor = (double?)c.Attribute("fontColor");
                    cell.InteriorColor = (double?)c.Attribute("interiorColor");
                    cell.NumberFormat = (string)c.Attribute("format");
                    string borders = (string)c.Attribute("borders");
                    if (borders != null)
                    {
                        cell.Borders = new SortedDictionary<int, int>(borders.Split(' ').Select(b => b.Split(':')).ToDictionary(b => int.Parse(b[0]), b => int.Parse(b[1])));
                    }
                    XElement link = c.Element("hyperlink");
                    if (link != null)
                    {
                        cell.Link = new Link((string)link.Attribute("address") ?? "", (string)link.Attribute("subAddress"), (string)link.Attribute("screenTip"));
                    }
                }
            }
            if (sheets.Count == 0)
            {
                throw new COMException("'" + file + "' has no sheet.");
            }
            activeSheet = sheets.FirstOrDefault(s => s.Name == (string)root.Attribute("activeSheet")) ?? sheets[0];
        }

        private void Save(string file)
        {
            var root = new XElement("workbook", new XAttribute("activeSheet", activeSheet.Name));
            foreach (Worksheet sheet in sheets)
            {
                var s = new XElement("sheet", new XAttribute("name", sheet.Name));
                if (sheet.freezeRows > 0)
                {
                    s.Add(new XAttribute("freezeRows", sheet.freezeRows));
                }
                if (sheet.freezeColumns > 0)
                {
                    s.Add(new XAttribute("freezeColumns", sheet.freezeColumns));
                }
                foreach (var width in sheet.widths)
                {
                    s.Add(new XElement("column", new XAttribute("index", width.Key), new XAttribute("width", width.Value)));
                }
                foreach (var pair in sheet.cells.Where(p => !p.Value.IsEmpty).OrderBy(p => p.Key.Item1).ThenBy(p => p.Key.Item2))
                {
                    Cell cell = pair.Value;
                    var c = new XElement("cell", new XAttribute("row", pair.Key.Item1), new XAttribute("col", pair.Key.Item2));
                    if (cell.Value is bool)
                    {
                        c.Add(new XAttribute("value", cell.Value), new XAttribute("type", "bool"));
                    }
                    else if (cell.Value is DateTime)
                    {
                        c.Add(new XAttribute("value", ((DateTime)cell.Value).ToOADate()), new XAttribute("type", "number"));
                    }
                    else if (cell.Value != null && Type.GetTypeCode(cell.Value.GetType()) >= TypeCode.SByte && Type.GetTypeCode(cell.Value.GetType()) <= TypeCode.Decimal)
                    {
                        c.Add(new XAttribute("value", Convert.ToDouble(cell.Value)), new XAttribute("type", "number"));
                    }
                    else if (cell.Value != null)
                    {
                        c.Add(new XAttribute("value", Convert.ToString(cell.Value, CultureInfo.InvariantCulture)));
                    }
                    if (cell.Bold != null)
                    {
                        c.Add(new XAttribute("bold", cell.Bold));
                    }
                    if (cell.FontColor != null)
                    {
                        c.Add(new XAttribute("fontColor", cell.FontColor));
                    }
                    if (cell.InteriorColor != null)
                    {
                        c.Add(new XAttribute("interiorColor", cell.InteriorColor));
                    }
                    if (cell.NumberFormat != null)
                    {
                        c.Add(new XAttribute("format", cell.NumberFormat));
                    }
                    if (cell.Borders != null)
                    {
                        c.Add(new XAttribute("borders", string.Join(" ", cell.Borders.Select(b => b.Key + ":" + b.Value))));
                    }
                    if (cell.Link != null)
                    {
                        var link = new XElement("hyperlink", new XAttribute("address", cell.Link.Address));
                        if (cell.Link.SubAddress != null)
                        {
                            link.Add(new XAttribute("subAddress", cell.Link.SubAddress));
                        }
                        if (cell.Link.ScreenTip != null)
                        {
                            link.Add(new XAttribute("screenTip", cell.Link.ScreenTip));
                        }
                        c.Add(link);
                    }
                    s.Add(c);
                }
                root.Add(s);
            }
            // The written file is always this XML layout, whatever the extension of file, while
            // Excel writes a real workbook file.
            new XDocument(root).Save(file);
        }
    }

    /// <summary>The sheets of a workbook (both Workbook.Sheets and Workbook.Worksheets).</summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook book;

        internal Sheets(Workbook book)
        {
            this.book = book;
        }

        /// <summary>A sheet by name (case-insensitive) or by 1-based position.</summary>
        public object this[object Index]
        {
            get
            {
                string sheetName = Index as string;
                Worksheet sheet = sheetName != null
                    ? book.sheets.FirstOrDefault(s => string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase))
                    : book.sheets.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (sheet == null)
                {
                    throw new COMException("Invalid index: there is no sheet " + Index + ".");
                }
                return sheet;
            }
        }

        /// <summary>Adds a worksheet named SheetN before the active sheet, before Before or after After; it becomes the active sheet.</summary>
        public object Add([Optional] object Before, [Optional] object After, [Optional] object Count, [Optional] object Type)
        {
            // Count and Type are ignored, so exactly one worksheet is added, while Excel adds
            // Count sheets of the given Type.
            int index = book.sheets.IndexOf(book.activeSheet);
            if (Before is Worksheet)
            {
                index = book.sheets.IndexOf((Worksheet)Before);
            }
            else if (After is Worksheet)
            {
                index = book.sheets.IndexOf((Worksheet)After) + 1;
            }
            if (index < 0)
            {
                throw new COMException("Add method of Sheets class failed: the sheet to place the new one by is not in this workbook.");
            }
            int n = book.sheets.Count + 1;
            while (book.sheets.Any(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase)))
            {
                n++;
            }
            var sheet = new Worksheet(book, "Sheet" + n);
            book.sheets.Insert(index, sheet);
            book.activeSheet = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return book.sheets.ToArray().GetEnumerator();
        }
    }

    public class Worksheet
    {
        internal readonly Workbook book;
        internal readonly Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
        internal readonly SortedDictionary<int, double> widths = new SortedDictionary<int, double>();
        internal Range selection;
        internal int freezeRows;
        internal int freezeColumns;
        private string name;

        internal Worksheet(Workbook book, string name)
        {
            this.book = book;
            Name = name;
            selection = new Range(this, 1, 1, 1, 1);
        }

        public string Name
        {
            get { return name; }
            set
            {
                book.CheckName(value, this);
                name = value;
            }
        }

        public Range Cells
        {
            get { return new Range(this, 1, 1, Range.MaxRows, Range.MaxColumns); }
        }

        /// <summary>The smallest rectangle holding every cell with a value or a format (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                var used = cells.Where(p => !p.Value.IsEmpty).Select(p => p.Key).ToList();
                if (used.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1);
                }
                return new Range(this, used.Min(k => k.Item1), used.Min(k => k.Item2), used.Max(k => k.Item1), used.Max(k => k.Item2));
            }
        }

        public void Select([Optional] object Replace)
        {
            book.activeSheet = this;
        }

        public void Activate()
        {
            book.activeSheet = this;
            book.app.activeBook = book;
        }

        internal Cell Get(int row, int column)
        {
            Cell cell;
            cells.TryGetValue((row, column), out cell);
            return cell;
        }

        internal Cell Edit(int row, int column)
        {
            Cell cell = Get(row, column);
            if (cell == null)
            {
                cell = new Cell();
                cells[(row, column)] = cell;
            }
            return cell;
        }

        /// <summary>The cell's value as shown, with its number format applied to numbers.</summary>
        internal string Text(int row, int column)
        {
            Cell cell = Get(row, column);
            if (cell == null || cell.Value == null)
            {
                return "";
            }
            IFormattable number = cell.Value as IFormattable;
            if (number != null && !string.IsNullOrEmpty(cell.NumberFormat) && cell.NumberFormat != "General")
            {
                // NumberFormat is applied as a .NET format string, which reads some Excel format
                // codes differently from the way Excel displays them.
                return number.ToString(cell.NumberFormat, CultureInfo.CurrentCulture);
            }
            return cell.Value.ToString();
        }

        /// <summary>The last row and column holding a value or a format (0 on an empty sheet).</summary>
        internal void Extent(out int lastRow, out int lastColumn)
        {
            var used = cells.Where(p => !p.Value.IsEmpty).Select(p => p.Key).ToList();
            lastRow = used.Count == 0 ? 0 : used.Max(k => k.Item1);
            lastColumn = used.Count == 0 ? 0 : used.Max(k => k.Item2);
        }
    }

    /// <summary>One cell's contents and formatting; null means "not set" (Excel's default).</summary>
    internal class Cell
    {
        public object Value;
        public bool? Bold;
        public double? FontColor;
        public double? InteriorColor;
        public string NumberFormat;
        public SortedDictionary<int, int> Borders;
        public Link Link;

        public bool IsEmpty
        {
            get { return Value == null && Bold == null && FontColor == null && InteriorColor == null && NumberFormat == null && Borders == null && Link == null; }
        }

        public void CopyFormat(Cell from)
        {
            Bold = from == null ? null : from.Bold;
            FontColor = from == null ? null : from.FontColor;
            InteriorColor = from == null ? null : from.InteriorColor;
            NumberFormat = from == null ? null : from.NumberFormat;
            Borders = from == null || from.Borders == null ? null : new SortedDictionary<int, int>(from.Borders);
        }
    }

    internal class Link
    {
        public readonly string Address;
        public readonly string SubAddress;
        public readonly string ScreenTip;

        public Link(string address, string subAddress, string screenTip)
        {
            Address = address;
            SubAddress = subAddress;
            ScreenTip = screenTip;
        }
    }

    /// <summary>A rectangle of cells on a sheet; enumerating it yields its single cells row by row.</summary>
    public class Range : IEnumerable
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;
        internal readonly Worksheet sheet;
        internal readonly int top;
        internal readonly int left;
        internal readonly int bottom;
        internal readonly int right;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right)
        {
            if (top < 1 || left < 1 || bottom > MaxRows || right > MaxColumns)
            {
                throw new COMException("The range lies outside the sheet.");
            }
            this.sheet = sheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }

        /// <summary>The cell at (RowIndex, ColumnIndex), 1-based from this range's top-left cell; it may lie outside the range.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = top + Convert.ToInt32(RowIndex) - 1;
                int column = left + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, column, row, column);
            }
        }

        /// <summary>The top-left cell's value (null when empty); setting stores the value in every cell, null or "" empties it.</summary>
        public object Value2
        {
            get
            {
                // Only the top-left cell's value is returned even for a larger range, while Excel
                // returns a two-dimensional array of all the values.
                Cell cell = sheet.Get(top, left);
                return cell == null ? null : cell.Value;
            }
            set
            {
                // An array assigned to a multi-cell range is stored whole in each cell here, while
                // Excel spreads its elements over the cells.
                object stored = value as string == "" ? null : value;
                foreach (Cell cell in EditCells())
                {
                    cell.Value = stored;
                }
            }
        }

        public int Row
        {
            get { return top; }
        }

        public int Column
        {
            get { return left; }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        public Hyperlinks Hyperlinks
        {
            get { return new Hyperlinks(); }
        }

        public Range EntireRow
        {
            get { return new Range(sheet, top, 1, bottom, MaxColumns); }
        }

        public Range EntireColumn
        {
            get { return new Range(sheet, 1, left, MaxRows, right); }
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>On entire columns, sets each column's width to its longest shown text (in characters).</summary>
        public object AutoFit()
        {
            if (bottom != MaxRows)
            {
                if (right == MaxColumns)
                {
                    return true; // entire rows: row heights are not kept
                }
                throw new COMException("AutoFit method of Range class failed: the range is not entire rows or columns.");
            }
            foreach (int column in sheet.cells.Keys.Select(k => k.Item2).Where(c => c >= left && c <= right).Distinct().ToList())
            {
                // The width is the character count of the longest shown text, with none of Excel's
                // measuring of fonts and padding.
                int width = sheet.cells.Keys.Where(k => k.Item2 == column).Select(k => sheet.Text(k.Item1, k.Item2).Length).Max();
                if (width > 0)
                {
                    sheet.widths[column] = width;
                }
                else
                {
                    sheet.widths.Remove(column);
                }
            }
            return true;
        }

        public object Select()
        {
            sheet.selection = this;
            return true;
        }

        /// <summary>Puts this range on the application's clipboard, or copies it (values and formats) to Destination.</summary>
        public object Copy([Optional] object Destination)
        {
            Range destination = Destination as Range;
            if (destination != null)
            {
                destination.PasteFrom(this, false);
            }
            else
            {
                sheet.book.app.clipboard = this;
            }
            return true;
        }

        public Range get_Offset([Optional] object RowOffset, [Optional] object ColumnOffset)
        {
            int rows = RowOffset == Type.Missing ? 0 : Convert.ToInt32(RowOffset);
            int columns = ColumnOffset == Type.Missing ? 0 : Convert.ToInt32(ColumnOffset);
            return new Range(sheet, top + rows, left + columns, bottom + rows, right + columns);
        }

        /// <summary>Pastes the clipboard range here: only its formats for xlPasteFormats, else values and formats too.</summary>
        public object PasteSpecial(XlPasteType Paste, XlPasteSpecialOperation Operation, [Optional] object SkipBlanks, [Optional] object Transpose)
        {
            Range source = sheet.book.app.clipboard;
            if (source == null)
            {
                throw new COMException("PasteSpecial method of Range class failed: nothing has been copied.");
            }
            // Operation, SkipBlanks and Transpose are ignored, and every Paste type except
            // xlPasteFormats pastes both values and formats, while Excel pastes only what the
            // Paste type names (only values for xlPasteValues, for example).
            PasteFrom(source, Paste == XlPasteType.xlPasteFormats);
            return true;
        }

        /// <summary>Deletes the cells: the cells below move up (for entire columns, the cells to the right move left).</summary>
        public object Delete([Optional] object Shift)
        {
            // Shift is ignored: only an entire-column range shifts cells left and every other
            // range shifts cells up, while Excel follows Shift when it is given; column widths
            // also stay where they are, while Excel moves them with deleted columns.
            bool toLeft = bottom == MaxRows && right != MaxColumns;
            var moved = new Dictionary<(int, int), Cell>();
            foreach (var pair in sheet.cells)
            {
                int row = pair.Key.Item1;
                int column = pair.Key.Item2;
                bool inRows = row >= top && row <= bottom;
                bool inColumns = column >= left && column <= right;
                if (inRows && inColumns)
                {
                    continue;
                }
                if (!toLeft && inColumns && row > bottom)
                {
                    row -= bottom - top + 1;
                }
                else if (toLeft && inRows && column > right)
                {
                    column -= right - left + 1;
                }
                moved[(row, column)] = pair.Value;
            }
            sheet.cells.Clear();
            foreach (var pair in moved)
            {
                sheet.cells[pair.Key] = pair.Value;
            }
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return Addresses().Select(a => new Range(sheet, a.Item1, a.Item2, a.Item1, a.Item2)).ToList().GetEnumerator();
        }

        /// <summary>This range's cell addresses, row by row; entire rows and columns stop at the sheet's last used column or row.</summary>
        internal List<(int, int)> Addresses()
        {
            int lastRow = bottom;
            int lastColumn = right;
            if (bottom == MaxRows || right == MaxColumns)
            {
                sheet.Extent(out lastRow, out lastColumn);
            }
            int endRow = bottom == MaxRows ? Math.Min(bottom, lastRow) : bottom;
            int endColumn = right == MaxColumns ? Math.Min(right, lastColumn) : right;
            var list = new List<(int, int)>();
            for (int row = top; row <= endRow; row++)
            {
                for (int column = left; column <= endColumn; column++)
                {
                    list.Add((row, column));
                }
            }
            return list;
        }

        internal IEnumerable<Cell> EditCells()
        {
            return Addresses().Select(a => sheet.Edit(a.Item1, a.Item2)).ToList();
        }

        private void PasteFrom(Range source, bool formatsOnly)
        {
            var copies = source.Addresses().Select(a => new { Row = a.Item1 - source.top, Column = a.Item2 - source.left, Cell = source.sheet.Get(a.Item1, a.Item2) })
                .Select(c => new { c.Row, c.Column, c.Cell, Value = c.Cell == null ? null : c.Cell.Value, Link = c.Cell == null ? null : c.Cell.Link, Format = Clone(c.Cell) })
                .ToList();
            foreach (var copy in copies)
            {
                Cell cell = sheet.Edit(top + copy.Row, left + copy.Column);
                cell.CopyFormat(copy.Format);
                if (!formatsOnly)
                {
                    cell.Value = copy.Value;
                    cell.Link = copy.Link;
                }
            }
        }

        private static Cell Clone(Cell cell)
        {
            if (cell == null)
            {
                return null;
            }
            var copy = new Cell();
            copy.CopyFormat(cell);
            return copy;
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Bold
        {
            set
            {
                foreach (Cell cell in range.EditCells())
                {
                    cell.Bold = Convert.ToBoolean(value);
                }
            }
        }

        /// <summary>The font colour as a Win32 BGR number.</summary>
        public object Color
        {
            set
            {
                foreach (Cell cell in range.EditCells())
                {
                    cell.FontColor = Convert.ToDouble(value);
                }
            }
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        /// <summary>The fill colour as a Win32 BGR number.</summary>
        public object Color
        {
            set
            {
                foreach (Cell cell in range.EditCells())
                {
                    cell.InteriorColor = Convert.ToDouble(value);
                }
            }
        }
    }

    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        public Border this[XlBordersIndex Index]
        {
            get { return new Border(range, Index); }
        }
    }

    public class Border
    {
        private readonly Range range;
        private readonly XlBordersIndex index;

        internal Border(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        /// <summary>The line style (an XlLineStyle) of this edge of the range, kept on the cells along that edge.</summary>
        public object LineStyle
        {
            set
            {
                foreach (var a in range.Addresses().Where(p => index == XlBordersIndex.xlEdgeLeft ? p.Item2 == range.left : index == XlBordersIndex.xlEdgeRight
                    ? p.Item2 == range.right : index == XlBordersIndex.xlEdgeTop ? p.Item1 == range.top : p.Item1 == range.bottom))
                {
                    Cell cell = range.sheet.Edit(a.Item1, a.Item2);
                    cell.Borders = cell.Borders ?? new SortedDictionary<int, int>();
                    cell.Borders[(int)index] = Convert.ToInt32(value);
                }
            }
        }
    }

    public class Hyperlinks
    {
        internal Hyperlinks()
        {
        }

        /// <summary>Attaches a hyperlink to the Anchor's cells; their value becomes TextToDisplay when it is given.</summary>
        public object Add(object Anchor, string Address, [Optional] object SubAddress, [Optional] object ScreenTip, [Optional] object TextToDisplay)
        {
            Range anchor = Anchor as Range;
            if (anchor == null)
            {
                throw new COMException("Add method of Hyperlinks class failed: the anchor is not a range.");
            }
            var link = new Link(Address ?? "", SubAddress as string, ScreenTip as string);
            foreach (Cell cell in anchor.EditCells())
            {
                cell.Link = link;
                if (TextToDisplay != Type.Missing && TextToDisplay != null)
                {
                    cell.Value = Convert.ToString(TextToDisplay);
                }
            }
            return link;
        }
    }

    public class Window
    {
        private readonly Application app;

        internal Window(Application app)
        {
            this.app = app;
        }

        /// <summary>Freezes the rows above and the columns left of the active sheet's selection.</summary>
        public bool FreezePanes
        {
            set
            {
                Worksheet sheet = app.activeBook.activeSheet;
                sheet.freezeRows = value ? sheet.selection.top - 1 : 0;
                sheet.freezeColumns = value ? sheet.selection.left - 1 : 0;
            }
        }
    }

    public enum XlPasteType
    {
        xlPasteFormats = -4122
    }

    public enum XlPasteSpecialOperation
    {
        xlPasteSpecialOperationNone = -4142
    }

    public enum XlBordersIndex
    {
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10
    }

    public enum XlLineStyle
    {
        xlContinuous = 1
    }
}
