/*
 * Checks the form's export menu items end to end. Each test chooses an item, answers the save
 * dialog that appears by typing a temporary path into it and pressing Save or Cancel, then reads
 * the written file back with NPOI or PdfSharpCore and checks it. xUnit builds a new instance for
 * each test, so each test gets its own freshly opened form and its own random file name under the
 * temp folder. The Excel checks cover the formula, its cached value, the title text and the merged
 * regions. The PDF check covers the page count and the embedded font name.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharpCore.Pdf.IO;
using Winform_Spread7_2_DemoShow;
using Xunit;

public class ExportTests
{
    readonly KemuForm form = TestForm.Open();
    readonly string name = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    /// <summary>
    /// Chooses the export item and answers its save dialog with the path, pressing Save or Cancel;
    /// a message box that follows (this host may not open the file) is closed. Returns how many
    /// dialogs were answered.
    /// </summary>
    int Export(string item, string path, string button = "Save")
    {
        int answered = 0;
        // A Windows Forms timer ticks on this thread's message loop, which the modal save dialog
        // keeps running while form.Choose waits on it. So every 100 ms the handler can fill in and
        // close the dialog from inside that call.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            // Any open form other than the main one counts as a dialog. The one with an editable
            // DropDown combo box is taken as the save dialog; any other, such as a message box
            // after the export, is just closed. ToArray takes a copy first, because closing a form
            // changes Application.OpenForms.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
            {
                answered++;
                Control[] controls = dialog.Controls.Cast<Control>().ToArray();
                ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                if (fileName == null)
                {
                    dialog.Close();
                    continue;
                }
                fileName.Text = path;
                // Single needs exactly one button whose caption is the one asked for, Save or
                // Cancel.
                controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            }
        };
        timer.Start();
        form.Choose(item);
        // The timer stops once Choose returns, so only dialogs shown during the choice are
        // answered and counted.
        timer.Stop();
        return answered;
    }

    [Fact]
    public void ExcelExportWritesValuesFormulasAndMergedRegions()
    {
        form.Grid().ActiveSheet.ActiveRowIndex = 3;
        form.Choose("合并当前行");
        string path = name + ".xls";
        Export("导出Excel文件", path);

        ISheet sheet = new HSSFWorkbook(File.OpenRead(path)).GetSheetAt(0);
        // Row 2, cell 4 is E3. NPOI gives the formula without a leading '='.
        Assert.Equal("SUM(B3:D3)", sheet.GetRow(2).GetCell(4).CellFormula);
        Assert.Equal(361801.5, sheet.GetRow(2).GetCell(4).NumericCellValue);
        Assert.Equal("2026年度前三季度利润表", sheet.GetRow(0).GetCell(0).StringCellValue);
        // The regions are sorted because SaveExcel adds them in the order it walks the sheet's
        // cell dictionary. A1:E1 is the workbook's title span and A4:E4 is the row merged above.
        Assert.Equal(new[] { "A1:E1", "A4:E4" }, Enumerable.Range(0, sheet.NumMergedRegions).Select(i => sheet.GetMergedRegion(i).FormatAsString()).OrderBy(s => s));
    }

    [Fact]
    public void ExcelExportWithoutFormulasWritesTheValuesAlone()
    {
        string path = name + ".xls";
        Export("导出Excel文件(无公式)", path);

        ISheet sheet = new HSSFWorkbook(File.OpenRead(path)).GetSheetAt(0);
        // The formula is dropped, but its cached result must still be written as a plain number.
        Assert.Equal(361801.5, sheet.GetRow(2).GetCell(4).NumericCellValue);
        Assert.DoesNotContain(Enumerable.Range(0, sheet.LastRowNum + 1).SelectMany(i => sheet.GetRow(i).Cells), cell => cell.CellType == CellType.Formula);
    }

    [Fact]
    public void PdfExportWritesTheActiveSheetInTheChineseFont()
    {
        string path = name + ".pdf";
        Export("导出PDF文件", path);

        // The shipped sheet's 10 rows of 22 pixels, at 0.75 points per pixel, take 165 points, so
        // it fits on one page.
        Assert.Equal(1, PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount);
        Assert.Contains("SungtiL", Encoding.ASCII.GetString(File.ReadAllBytes(path)));

        // Only cells with a value are printed, here rows 0 and 59. Row 59 starts 36 + 59 × 22 ×
        // 0.75 = 1009.5 points down, past the foot of a Letter or A4 page, so it goes on a second
        // page.
        var second = new SheetView { RowCount = 60 };
        second.Cells[0, 0].Value = "第二页";
        second.Cells[59, 0].Value = 59;
        form.Grid().Sheets.Add(second);
        form.Grid().ActiveSheetIndex = 1;
        // Appending .pdf gives a new name, so the first file is left as it was.
        Export("导出PDF文件", path += ".pdf");

        Assert.Equal(2, PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount);
    }

    [Fact]
    public void CancelledSaveDialogWritesAndOpensNothing()
    {
        string path = name + ".xls";

        // One dialog is answered: the cancelled save dialog, with nothing after it.
        Assert.Equal(1, Export("导出Excel文件", path, "Cancel"));
        Assert.False(File.Exists(path));
    }
}
