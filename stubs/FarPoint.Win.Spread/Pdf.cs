// Stand-in for FarPoint Spread, written for this project (see README.md): printing a sheet to a
// PDF file, through PdfSharpCore. There is no printer here, so only PDF output is modelled.
using FarPoint.Win.Spread.CellType;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread
    {
        /// <summary>
        /// Writes the sheet to a new file at PrintInfo.PdfFileName: each used cell as a box with its
        /// shown text, a span as one box; rows that do not fit go on to further pages.
        /// </summary>
        public void PrintSheet(int sheetIndex)
        {
            SheetView sheet = Sheets[sheetIndex];
            PrintInfo info = sheet.PrintInfo;
            if (!info.PrintToPdf)
            {
                return;
            }
            const double Margin = 36, Scale = 0.75; // points, and points per pixel
            var document = new PdfDocument();
            var font = new XFont("AR PL SungtiL GB", 9, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            XGraphics g = null;
            double pageTop = 0;
            sheet.EachCell((row, column, rowSpan, columnSpan, cell) =>
            {
                if (cell?.Value == null)
                {
                    return;
                }
                var box = new XRect(Margin + column * ColumnWidth * Scale, Margin + row * RowHeight * Scale - pageTop, columnSpan * ColumnWidth * Scale, rowSpan * RowHeight * Scale);
                if (g == null || box.Bottom > g.PageSize.Height - Margin)
                {
                    g?.Dispose();
                    g = XGraphics.FromPdfPage(document.AddPage());
                    pageTop = row * RowHeight * Scale;
                    box.Y = Margin;
                }
                g.DrawRectangle(XPens.Black, box);
                if (cell.CellType is CheckBoxCellType)
                {
                    DrawCheckBox(box.X, box.Y, box.Height, CheckBoxCellType.Ticked(cell.Value), (x1, y1, x2, y2) => g.DrawLine(XPens.Black, x1, y1, x2, y2));
                }
                g.DrawString(cell.Text, font, new XSolidBrush(XColor.FromArgb(cell.ForeColor.ToArgb())), new XRect(box.X + 2, box.Y, box.Width - 4, box.Height), XStringFormats.CenterLeft);
            });
            g?.Dispose();
            if (document.PageCount == 0)
            {
                document.AddPage();
            }
            document.Save(info.PdfFileName);
        }
    }
}
