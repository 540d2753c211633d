// Stand-in for FarPoint Spread, written for this project (see README.md): the sheet model that
// KemuForm uses, with only the members it calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    public class SheetView : ISupportInitialize
    {
        internal readonly List<CellRange> Selections = new List<CellRange>();
        internal FpSpread Owner;
        int rowCount, columnCount, activeRowIndex, activeColumnIndex;

        public SheetView()
        {
            Cells = new Cells(this);
            RowHeader = new Header(this);
            ColumnHeader = new Header(this);
            Rows = new Axis(() => rowCount);
            Columns = new Axis(() => columnCount);
            Reset();
        }

        public string SheetName { get; set; }
        public Cells Cells { get; }
        public Axis Rows { get; }
        public Axis Columns { get; }
        public Header RowHeader { get; }
        public Header ColumnHeader { get; }
        public PrintInfo PrintInfo { get; set; } = new PrintInfo();
        public int RowCount { get { return rowCount; } set { rowCount = value; Changed(); } }
        public int ColumnCount { get { return columnCount; } set { columnCount = value; Changed(); } }
        public int ActiveRowIndex { get { return activeRowIndex; } set { activeRowIndex = value; Changed(); } }
        public int ActiveColumnIndex { get { return activeColumnIndex; } set { activeColumnIndex = value; Changed(); } }
        public Cell ActiveCell => Cells[ActiveRowIndex, ActiveColumnIndex];

        /// <summary>
        /// An empty sheet of the default size: headers shown, active cell 0,0, no selection, no span.
        /// </summary>
        public void Reset()
        {
            Cells.Items.Clear();
            Selections.Clear();
            RowCount = 20;
            ColumnCount = 10;
            RowHeader.Visible = ColumnHeader.Visible = true;
            ActiveRowIndex = ActiveColumnIndex = 0;
        }

        public void AddSelection(int row, int column, int rowCount, int columnCount)
        {
            Selections.Add(new CellRange(row, column, rowCount, columnCount));
            Changed();
        }

        public CellRange[] GetSelections() => Selections.ToArray();

        public void AddSpanCell(int row, int column, int rowCount, int columnCount)
        {
            Cells[row, column].RowSpan = rowCount;
            Cells[row, column].ColumnSpan = columnCount;
        }

        public void BeginInit() { }

        public void EndInit() { }

        internal void Changed() => Owner?.Invalidate();

        /// <summary>
        /// Calls draw(row, column, rowSpan, columnSpan, cell or null) for each cell that a span does
        /// not cover, row by row; a span is one call for its top-left cell.
        /// </summary>
        internal void EachCell(Action<int, int, int, int, Cell> draw)
        {
            bool[,] covered = new bool[RowCount, ColumnCount];
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {
                    if (covered[row, column])
                    {
                        continue;
                    }
                    Cell cell;
                    Cells.Items.TryGetValue((row, column), out cell);
                    int rowSpan = Math.Max(1, Math.Min(cell?.RowSpan ?? 1, RowCount - row));
                    int columnSpan = Math.Max(1, Math.Min(cell?.ColumnSpan ?? 1, ColumnCount - column));
                    for (int i = 0; i < rowSpan; i++)
                    {
                        for (int j = 0; j < columnSpan; j++)
                        {
                            covered[row + i, column + j] = true;
                        }
                    }
                    draw(row, column, rowSpan, columnSpan, cell);
                }
            }
        }
    }

    public class Cells
    {
        internal readonly Dictionary<(int Row, int Column), Cell> Items = new Dictionary<(int Row, int Column), Cell>();
        readonly SheetView sheet;

        internal Cells(SheetView sheet) { this.sheet = sheet; }

        public Cell this[int row, int column]
        {
            get
            {
                Cell cell;
                if (!Items.TryGetValue((row, column), out cell))
                {
                    Items[(row, column)] = cell = new Cell(sheet);
                }
                return cell;
            }
        }
    }

    public class Cell
    {
        readonly SheetView sheet;
        object value;
        BaseCellType cellType;
        int rowSpan = 1, columnSpan = 1;

        /// <summary>The formula read from a file, without its leading '='.</summary>
        internal string Formula;

        internal Cell(SheetView sheet) { this.sheet = sheet; }

        /// <summary>
        /// Setting Value only repaints, and nothing here evaluates Formula, so a formula cell keeps
        /// the result read from the file. Spread's own engine recalculates formulas when their
        /// inputs change.
        /// </summary>
        public object Value { get { return value; } set { this.value = value; sheet.Changed(); } }
        public BaseCellType CellType { get { return cellType; } set { cellType = value; sheet.Changed(); } }
        public int RowSpan { get { return rowSpan; } set { rowSpan = value; sheet.Changed(); } }
        public int ColumnSpan { get { return columnSpan; } set { columnSpan = value; sheet.Changed(); } }

        /// <summary>The text shown for the value, on screen and in a PDF.</summary>
        internal string Text => cellType == null ? Convert.ToString(value) : cellType.Format(value);
        internal Color ForeColor => cellType == null ? Color.Black : cellType.ForeColor(value);
    }

    public class Axis
    {
        readonly Func<int> count;

        internal Axis(Func<int> count) { this.count = count; }

        public int Count => count();
    }

    public class Header
    {
        readonly SheetView sheet;
        bool visible = true;

        internal Header(SheetView sheet) { this.sheet = sheet; }

        public bool Visible { get { return visible; } set { visible = value; sheet.Changed(); } }
    }

    public class PrintInfo
    {
        public bool PrintToPdf { get; set; }
        public PdfWriteMode PdfWriteMode { get; set; }
        public PdfWriteTo PdfWriteTo { get; set; }
        public string PdfFileName { get; set; }
    }

    public enum PdfWriteMode { New }

    public enum PdfWriteTo { File }
}

namespace FarPoint.Win.Spread.Model
{
    /// <summary>
    /// A block of cells. Row -1 (RowCount -1) stands for whole columns, Column -1 (ColumnCount -1)
    /// for whole rows, both for the whole sheet.
    /// </summary>
    public class CellRange
    {
        public CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; }
        public int Column { get; }
        public int RowCount { get; }
        public int ColumnCount { get; }
    }
}

namespace FarPoint.Excel
{
    public enum ExcelSaveFlags { None, DataOnly }
}
