// Stand-in for FarPoint Spread, written for this project (see README.md): the grid control, which
// paints the active sheet and selects with the mouse. No scrolling and no in-cell editing.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread : Control, ISupportInitialize
    {
        /// <summary>
        /// Every column is 80 pixels wide and every row 22 high here, behind a 40-pixel row header.
        /// Spread itself lets each row and column have its own height and width.
        /// </summary>
        const int ColumnWidth = 80, RowHeight = 22, RowHeaderWidth = 40;
        static readonly StringFormat CellFormat = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center };
        static readonly StringFormat HeaderFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        int anchorRow, anchorColumn, activeSheetIndex;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public SheetViewCollection Sheets { get; }

        public int ActiveSheetIndex { get { return activeSheetIndex; } set { activeSheetIndex = value; Invalidate(); } }

        public SheetView ActiveSheet => Sheets[ActiveSheetIndex];

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>Where the cells start: right of the row header and below the column header.</summary>
        static Point Origin(SheetView sheet) =>
            new Point(sheet.RowHeader.Visible ? RowHeaderWidth : 0, sheet.ColumnHeader.Visible ? RowHeight : 0);

        static string ColumnName(int column) =>
            (column < 26 ? "" : ColumnName(column / 26 - 1)) + (char)('A' + column % 26);

        /// <summary>Draws a check box at the left of a cell, ticked or not, with the given line drawer.</summary>
        internal static void DrawCheckBox(double x, double y, double height, bool ticked, Action<double, double, double, double> line)
        {
            double size = height / 2, left = x + 3, top = y + height / 4;
            line(left, top, left + size, top);
            line(left + size, top, left + size, top + size);
            line(left + size, top + size, left, top + size);
            line(left, top + size, left, top);
            if (ticked)
            {
                line(left + size / 5, top + size / 2, left + size / 2.5, top + size * 0.8);
                line(left + size / 2.5, top + size * 0.8, left + size * 0.8, top + size / 5);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SheetView sheet = ActiveSheet;
            Graphics g = e.Graphics;
            Point origin = Origin(sheet);
            for (int column = 0; origin.Y > 0 && column < sheet.ColumnCount; column++)
            {
                DrawHeader(g, new Rectangle(origin.X + column * ColumnWidth, 0, ColumnWidth, RowHeight), ColumnName(column));
            }
            for (int row = 0; origin.X > 0 && row < sheet.RowCount; row++)
            {
                DrawHeader(g, new Rectangle(0, origin.Y + row * RowHeight, RowHeaderWidth, RowHeight), (row + 1).ToString());
            }
            foreach (CellRange range in sheet.Selections)
            {
                int row = Math.Max(range.Row, 0), column = Math.Max(range.Column, 0);
                int rowCount = range.Row < 0 ? sheet.RowCount : range.RowCount;
                int columnCount = range.Column < 0 ? sheet.ColumnCount : range.ColumnCount;
                g.FillRectangle(Brushes.LightSteelBlue, origin.X + column * ColumnWidth, origin.Y + row * RowHeight, columnCount * ColumnWidth, rowCount * RowHeight);
            }
            sheet.EachCell((row, column, rowSpan, columnSpan, cell) =>
            {
                var box = new Rectangle(origin.X + column * ColumnWidth, origin.Y + row * RowHeight, columnSpan * ColumnWidth, rowSpan * RowHeight);
                g.DrawRectangle(Pens.LightGray, box);
                if (cell == null)
                {
                    return;
                }
                if (cell.CellType is CheckBoxCellType)
                {
                    DrawCheckBox(box.X, box.Y, box.Height, CheckBoxCellType.Ticked(cell.Value), (x1, y1, x2, y2) => g.DrawLine(Pens.Black, (float)x1, (float)y1, (float)x2, (float)y2));
                }
                using (var brush = new SolidBrush(cell.ForeColor))
                {
                    g.DrawString(cell.Text, Font, brush, new Rectangle(box.X + 2, box.Y, box.Width - 4, box.Height), CellFormat);
                }
            });
            using (var pen = new Pen(Color.Black, 2))
            {
                g.DrawRectangle(pen, origin.X + sheet.ActiveColumnIndex * ColumnWidth, origin.Y + sheet.ActiveRowIndex * RowHeight, ColumnWidth, RowHeight);
            }
        }

        void DrawHeader(Graphics g, Rectangle box, string text)
        {
            g.FillRectangle(SystemBrushes.Control, box);
            g.DrawRectangle(Pens.Gray, box);
            g.DrawString(text, Font, Brushes.Black, box, HeaderFormat);
        }

        /// <summary>
        /// A left click makes a new selection (Ctrl+click adds one): a cell, a column or a row from
        /// its header, or the whole sheet from the corner, in the -1 forms of CellRange.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            SheetView sheet = ActiveSheet;
            HitTest(e.Location, out anchorRow, out anchorColumn);
            if ((ModifierKeys & Keys.Control) == 0)
            {
                sheet.Selections.Clear();
            }
            sheet.Selections.Add(null);
            sheet.ActiveRowIndex = Math.Max(anchorRow, 0);
            sheet.ActiveColumnIndex = Math.Max(anchorColumn, 0);
            ExtendSelection(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && ActiveSheet.Selections.Count > 0)
            {
                ExtendSelection(e.Location);
            }
        }

        /// <summary>The last selection runs from where the button went down to the given point.</summary>
        void ExtendSelection(Point point)
        {
            SheetView sheet = ActiveSheet;
            int row, column;
            HitTest(point, out row, out column);
            row = Math.Max(row, 0);
            column = Math.Max(column, 0);
            sheet.Selections[sheet.Selections.Count - 1] = new CellRange(
                anchorRow < 0 ? -1 : Math.Min(anchorRow, row),
                anchorColumn < 0 ? -1 : Math.Min(anchorColumn, column),
                anchorRow < 0 ? -1 : Math.Abs(row - anchorRow) + 1,
                anchorColumn < 0 ? -1 : Math.Abs(column - anchorColumn) + 1);
            sheet.Changed();
        }

        /// <summary>The cell under a point; -1 on a header.</summary>
        void HitTest(Point point, out int row, out int column)
        {
            SheetView sheet = ActiveSheet;
            Point origin = Origin(sheet);
            row = point.Y < origin.Y ? -1 : Math.Min((point.Y - origin.Y) / RowHeight, sheet.RowCount - 1);
            column = point.X < origin.X ? -1 : Math.Min((point.X - origin.X) / ColumnWidth, sheet.ColumnCount - 1);
        }
    }

    public class SheetViewCollection : Collection<SheetView>
    {
        readonly FpSpread owner;

        internal SheetViewCollection(FpSpread owner) { this.owner = owner; }

        public void AddRange(SheetView[] sheets)
        {
            foreach (SheetView sheet in sheets)
            {
                Add(sheet);
            }
        }

        protected override void InsertItem(int index, SheetView item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }
}
