/*
 * Checks that the form opens with the shipped workbook loaded: its 10 × 5 size, title, five-column
 * title span and sample values. Also checks that ExcelTag shows only a path's file name while
 * mFullPath keeps the whole path.
 */
using FarPoint.Win.Spread;
using Winform_Spread7_2_DemoShow;
using Xunit;

public class KemuFormTests
{
    [Fact]
    public void OpensTheShippedWorkbook()
    {
        SheetView sheet = TestForm.Open().Grid().ActiveSheet;

        Assert.Equal(10, sheet.RowCount);
        Assert.Equal(5, sheet.ColumnCount);
        Assert.Equal("2026年度前三季度利润表", sheet.Cells[0, 0].Value);
        Assert.Equal(5, sheet.Cells[0, 0].ColumnSpan);
        Assert.Equal(125000.5, sheet.Cells[2, 1].Value);
        Assert.Equal(361801.5, sheet.Cells[2, 4].Value);
    }

    [Fact]
    public void ExcelTagShowsTheFileNameAndKeepsThePath()
    {
        var tag = new ExcelTag("/data/reports/财务报表.xls");

        Assert.Equal("财务报表.xls", tag.ToString());
        Assert.Equal("/data/reports/财务报表.xls", tag.mFullPath);
    }
}
