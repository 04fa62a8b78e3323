// Stand-in for Microsoft.Office.Interop.PowerPoint, which cannot be had on this machine: a small in-memory PowerPoint.
// It declares only the types and members the project calls (PowerPointDriver), plus Application.Running, which lets the
// product and tests reach the live application.
//
// Starting PowerPoint: "new Application()". Started, not-yet-quit instances are kept in a process-wide list;
// Application.Running is the most recently started one still running, or null. Quit closes its presentations and
// removes it from the list.
// Showing: a headless machine has no screen, so when the process exits every running application whose Visible is msoTrue
// writes a plain-text view of each open presentation to standard output (its file name, each slide, each shape's text,
// each table as rows of cells separated by " | ").
//
// File format. Presentations are opened and saved as XML (whatever the file's extension, e.g. .ppt):
//   <presentation>     the root; holds <slide> elements in order
//   <slide>            holds its shapes in order: <shape> and <table> elements
//   <shape>            a text shape (HasTextFrame msoTrue, HasTable msoFalse); its text is the element's content, exactly as
//                      written (write tags inline: <shape>{Name:field}</shape>, no spaces or line breaks around them)
//   <table>            a table shape (HasTable msoTrue, HasTextFrame msoFalse); holds <row> elements
//   <row>              holds <cell> elements, left to right; a row shorter than the longest row is padded with empty cells
//   <cell>             a table cell; its text is the element's content, exactly as written
// No attributes are used. Example (a title, a 1x1 matrix table and a list table whose last row holds the tags):
//   <presentation>
//     <slide>
//       <shape>{Total Float:name}</shape>
//       <table>
//         <row><cell>{scoringmatrix}</cell></row>
//       </table>
//       <table>
//         <row><cell>Name</cell><cell>Score</cell></row>
//         <row><cell>{name}</cell><cell>{score}</cell></row>
//       </table>
//     </slide>
//   </presentation>

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1
    }

    public interface _Application
    {
        MsoTriState Visible { get; set; }
        Presentations Presentations { get; }
        void Quit();
    }

    public class Application : _Application
    {
        private static readonly List<Application> running = new List<Application>();
        private readonly Presentations presentations = new Presentations();

        static Application()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => ShowVisible();
        }

        public Application()
        {
            Visible = MsoTriState.msoFalse;
            running.Add(this);
        }

        /// <summary>The most recently started application that has not quit, or null.</summary>
        public static Application Running
        {
            get { return running.Count > 0 ? running[running.Count - 1] : null; }
        }

        public MsoTriState Visible { get; set; }

        public Presentations Presentations
        {
            get { return presentations; }
        }

        public void Quit()
        {
            presentations.list.Clear();
            running.Remove(this);
        }

        private static void ShowVisible()
        {
            foreach (Application app in running.Where(a => a.Visible == MsoTriState.msoTrue))
            {
                foreach (Presentation presentation in app.presentations.list)
                {
                    presentation.WriteView(Console.Out);
                }
            }
            Console.Out.Flush();
        }
    }

    public class Presentations
    {
        internal readonly List<Presentation> list = new List<Presentation>();

        /// <summary>Loads the file; throws if it is missing. ReadOnly, Untitled and WithWindow change nothing here.</summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            Presentation presentation = new Presentation(this, FileName);
            list.Add(presentation);
            return presentation;
        }
    }

    public class Presentation
    {
        private readonly Presentations owner;
        private readonly Slides slides = new Slides();
        private string fullName;

        internal Presentation(Presentations owner, string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new COMException("PowerPoint could not open the file " + fileName + ".");
            }
            this.owner = owner;
            fullName = Path.GetFullPath(fileName);
            XElement root = XDocument.Load(fileName, LoadOptions.PreserveWhitespace).Root;
            foreach (XElement slideElement in root.Elements("slide"))
            {
                Slide slide = new Slide();
                foreach (XElement shapeElement in slideElement.Elements())
                {
                    if (shapeElement.Name == "shape")
                    {
                        slide.Shapes.list.Add(new Shape(shapeElement.Value));
                    }
                    else if (shapeElement.Name == "table")
                    {
                        List<XElement> rowElements = shapeElement.Elements("row").ToList();
                        Table table = new Table(rowElements.Select(r => r.Elements("cell").Count()).DefaultIfEmpty(0).Max());
                        foreach (XElement rowElement in rowElements)
                        {
                            Row row = table.Rows.Add(-1);
                            int index = 0;
                            foreach (XElement cellElement in rowElement.Elements("cell"))
                            {
                                row.cellList[index++].Shape.TextFrame.TextRange.Text = cellElement.Value;
                            }
                        }
                        slide.Shapes.list.Add(new Shape(table));
                    }
                }
                slides.list.Add(slide);
            }
        }

        public Slides Slides
        {
            get { return slides; }
        }

        /// <summary>Writes the presentation to FileName (allowed after a read-only open); it then carries that name.</summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedTrueTypeFonts)
        {
            // FileFormat and EmbedTrueTypeFonts are ignored, and the file is always written as the
            // XML described above. PowerPoint writes the format that was asked for.
            XElement root = new XElement("presentation");
            foreach (Slide slide in slides.list)
            {
                XElement slideElement = new XElement("slide");
                foreach (Shape shape in slide.Shapes.list)
                {
                    if (shape.table == null)
                    {
                        slideElement.Add(new XElement("shape", shape.TextFrame.TextRange.Text));
                    }
                    else
                    {
                        slideElement.Add(new XElement("table", shape.table.rowList.Select(r =>
                            new XElement("row", r.cellList.Select(c => new XElement("cell", c.Shape.TextFrame.TextRange.Text))))));
                    }
                }
                root.Add(slideElement);
            }
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter writer = XmlWriter.Create(FileName, settings))
            {
                root.Save(writer);
            }
            fullName = Path.GetFullPath(FileName);
        }

        public void Close()
        {
            owner.list.Remove(this);
        }

        /// <summary>Every open presentation is shown at exit, so a window changes nothing.</summary>
        public void NewWindow()
        {
        }

        internal void WriteView(TextWriter writer)
        {
            writer.WriteLine("PowerPoint presentation: " + Path.GetFileName(fullName));
            int number = 1;
            foreach (Slide slide in slides.list)
            {
                writer.WriteLine("Slide " + number++);
                foreach (Shape shape in slide.Shapes.list)
                {
                    if (shape.table == null)
                    {
                        writer.WriteLine("  " + shape.TextFrame.TextRange.Text);
                    }
                    else
                    {
                        writer.WriteLine("  Table:");
                        foreach (Row row in shape.table.rowList)
                        {
                            writer.WriteLine("    " + string.Join(" | ", row.cellList.Select(c => c.Shape.TextFrame.TextRange.Text)));
                        }
                    }
                }
            }
        }
    }

    public class Slides : IEnumerable
    {
        internal readonly List<Slide> list = new List<Slide>();

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class Slide
    {
        private readonly Shapes shapes = new Shapes();

        public Shapes Shapes
        {
            get { return shapes; }
        }
    }

    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> list = new List<Shape>();

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    /// <summary>A text shape (also the shape of a table cell) or a table shape.</summary>
    public class Shape
    {
        internal readonly Table table;
        private readonly TextFrame textFrame;

        internal Shape(string text)
        {
            textFrame = new TextFrame(text);
        }

        internal Shape(Table table)
        {
            this.table = table;
        }

        public MsoTriState HasTable
        {
            get { return table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        public MsoTriState HasTextFrame
        {
            get { return textFrame != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        /// <summary>The one table of a table shape; throws on any other shape.</summary>
        public Table Table
        {
            get
            {
                if (table == null)
                {
                    throw new COMException("Shape.Table : This member can only be accessed for a table.");
                }
                return table;
            }
        }

        public TextFrame TextFrame
        {
            get
            {
                if (textFrame == null)
                {
                    throw new COMException("Shape.TextFrame : This type of shape cannot have text.");
                }
                return textFrame;
            }
        }
    }

    public class TextFrame
    {
        private readonly TextRange textRange;

        internal TextFrame(string text)
        {
            textRange = new TextRange { Text = text };
        }

        public TextRange TextRange
        {
            get { return textRange; }
        }

        public MsoTriState HasText
        {
            get { return textRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }
    }

    public class TextRange
    {
        private string text = "";

        internal TextRange()
        {
        }

        /// <summary>The whole text; never null (null is stored as "").</summary>
        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }
    }

    public class Table
    {
        internal readonly List<Row> rowList = new List<Row>();
        internal int columnCount;
        private readonly Rows rows;
        private readonly Columns columns;

        internal Table(int columnCount)
        {
            this.columnCount = columnCount;
            rows = new Rows(this);
            columns = new Columns(this);
        }

        public Rows Rows
        {
            get { return rows; }
        }

        public Columns Columns
        {
            get { return columns; }
        }

        /// <summary>Turns a 1-based index into a list index, or throws as PowerPoint does when it is out of range.</summary>
        internal static int CheckIndex(string collection, int index, int count)
        {
            if (index < 1 || index > count)
            {
                throw new COMException(collection + " (unknown member) : Integer out of range. " + index
                    + " is not in the valid range of 1 to " + count + ".");
            }
            return index - 1;
        }
    }

    /// <summary>The rows of a table. Enumeration is live: rows added meanwhile are visited too, and it never throws.</summary>
    public class Rows : IEnumerable
    {
        private readonly Table table;

        internal Rows(Table table)
        {
            this.table = table;
        }

        public Row this[int Index]
        {
            get { return table.rowList[Table.CheckIndex("Rows", Index, table.rowList.Count)]; }
        }

        /// <summary>Adds a row of empty cells before row BeforeRow, or at the bottom for -1.</summary>
        public Row Add(int BeforeRow = -1)
        {
            Row row = new Row(table.columnCount);
            if (BeforeRow == -1)
            {
                table.rowList.Add(row);
            }
            else
            {
                table.rowList.Insert(Table.CheckIndex("Rows", BeforeRow, table.rowList.Count), row);
            }
            return row;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < table.rowList.Count; i++)
            {
                yield return table.rowList[i];
            }
        }
    }

    public class Row
    {
        internal readonly List<Cell> cellList = new List<Cell>();
        private readonly CellRange cells;

        internal Row(int columnCount)
        {
            for (int i = 0; i < columnCount; i++)
            {
                cellList.Add(new Cell());
            }
            cells = new CellRange(this);
        }

        public CellRange Cells
        {
            get { return cells; }
        }
    }

    public class Columns
    {
        private readonly Table table;

        internal Columns(Table table)
        {
            this.table = table;
        }

        /// <summary>Adds a column of empty cells (one in every row) before column BeforeColumn, or at the right for -1.</summary>
        public Column Add(int BeforeColumn = -1)
        {
            int index = BeforeColumn == -1 ? table.columnCount + 1 : Table.CheckIndex("Columns", BeforeColumn, table.columnCount) + 1;
            foreach (Row row in table.rowList)
            {
                row.cellList.Insert(index - 1, new Cell());
            }
            table.columnCount++;
            return new Column(table, index);
        }
    }

    public class Column
    {
        private readonly CellRange cells;

        internal Column(Table table, int index)
        {
            cells = new CellRange(table, index);
        }

        public CellRange Cells
        {
            get { return cells; }
        }
    }

    /// <summary>The cells of a row (left to right) or of a column (top to bottom). 1-based; live enumeration.</summary>
    public class CellRange : IEnumerable
    {
        private readonly Row row;
        private readonly Table table;
        private readonly int column;

        internal CellRange(Row row)
        {
            this.row = row;
        }

        internal CellRange(Table table, int column)
        {
            this.table = table;
            this.column = column;
        }

        private int Count
        {
            get { return row != null ? row.cellList.Count : table.rowList.Count; }
        }

        private Cell Get(int i)
        {
            return row != null ? row.cellList[i] : table.rowList[i].cellList[column - 1];
        }

        public Cell this[int Index]
        {
            get { return Get(Table.CheckIndex("Cells", Index, Count)); }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return Get(i);
            }
        }
    }

    public class Cell
    {
        private readonly Shape shape = new Shape("");

        internal Cell()
        {
        }

        public Shape Shape
        {
            get { return shape; }
        }
    }
}
