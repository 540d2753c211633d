/*
 * Drives the form's menu items by caption through form.Choose and checks the active sheet
 * afterwards. The items covered are copy, select all, header toggling, merging the active row or
 * the selected ranges, unmerging, and setting cell types. xUnit gives each test a new instance and
 * so a freshly opened form, which keeps one test's changes out of the next. The merge and unmerge
 * tests add ranges in the -1 forms of CellRange, checking that whole columns, whole rows and the
 * whole sheet are expanded to the sheet's 10 × 5 size.
 */
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using Winform_Spread7_2_DemoShow;
using Xunit;

public class MenuTests
{
    readonly KemuForm form = TestForm.Open();
    SheetView Sheet => form.Grid().ActiveSheet;

    /// <summary>
    /// Reading through the Cells indexer adds an empty cell when none is stored, so an untouched
    /// cell reads (1, 1).
    /// </summary>
    static (int, int) Span(SheetView sheet, int row, int column) => (sheet.Cells[row, column].RowSpan, sheet.Cells[row, column].ColumnSpan);

    [Fact]
    public void CopyPutsTheActiveValueOnTheClipboardAndAnEmptyCellLeavesItAsItWas()
    {
        // The active column is still 0 from the sheet's Reset, so this copies A2, whose text is
        // 项目.
        Sheet.ActiveRowIndex = 1;
        form.Choose("复制");
        Assert.Equal("项目", Clipboard.GetText());

        // C9 is empty, so copying it must leave the earlier text on the clipboard.
        Sheet.ActiveRowIndex = 8;
        Sheet.ActiveColumnIndex = 2;
        form.Choose("复制");
        Assert.Equal("项目", Clipboard.GetText());
    }

    [Fact]
    public void SelectAllSelectsTheWholeSheet()
    {
        form.Choose("全部选择");

        CellRange range = Assert.Single(Sheet.GetSelections());
        // Select-all stores the sheet's real size, 10 rows by 5 columns from A1, and not the all
        // -1 form.
        Assert.Equal((0, 0, 10, 5), (range.Row, range.Column, range.RowCount, range.ColumnCount));
    }

    [Fact]
    public void ShowHeadersHidesBothHeadersAndUnticksThenShowsThemAgain()
    {
        // Headers start shown, so the first choice hides both and unticks the item that Choose
        // returns.
        ToolStripMenuItem item = form.Choose("显示行列标");
        Assert.False(Sheet.RowHeader.Visible || Sheet.ColumnHeader.Visible || item.Checked);

        form.Choose("显示行列标");
        Assert.True(Sheet.RowHeader.Visible && Sheet.ColumnHeader.Visible && item.Checked);
    }

    [Fact]
    public void MergeCurrentRowSpansTheActiveRowAcrossAllColumns()
    {
        Sheet.ActiveRowIndex = 3;
        form.Choose("合并当前行");

        Assert.Equal((1, 5), Span(Sheet, 3, 0));
    }

    [Fact]
    public void MergeSelectionMergesEachRangeWithWholeColumnsRowsAndSheetExpanded()
    {
        // The block at B3 becomes a 2 × 2 span. The whole of column D becomes a 10-row span from
        // D1. The whole of row 6 becomes a 5-column span from A6.
        Sheet.AddSelection(2, 1, 2, 2);
        Sheet.AddSelection(-1, 3, -1, 1);
        Sheet.AddSelection(5, -1, 1, -1);
        form.Choose("合并选中区域");

        Assert.Equal((2, 2), Span(Sheet, 2, 1));
        Assert.Equal((10, 1), Span(Sheet, 0, 3));
        Assert.Equal((1, 5), Span(Sheet, 5, 0));

        // A fresh form, whose sheet has only the title span, takes the all -1 range on its own. It
        // must become a single 10 × 5 span at A1.
        KemuForm whole = TestForm.Open();
        whole.Grid().ActiveSheet.AddSelection(-1, -1, -1, -1);
        whole.Choose("合并选中区域");
        Assert.Equal((10, 5), Span(whole.Grid().ActiveSheet, 0, 0));
    }

    [Fact]
    public void UnmergeRemovesEverySpanAnchoredInsideTheSelectedRanges()
    {
        // Spans are judged by their top-left cell. B4 lies in rows 3 to 6 and columns A to D of
        // the first range, and A1's title span lies in the whole first row, so both are cleared.
        // D8 lies outside every range and keeps its 2 × 2 span.
        Sheet.AddSpanCell(3, 1, 2, 2);
        Sheet.AddSpanCell(7, 3, 2, 2);
        Sheet.AddSelection(2, 0, 4, 4);
        Sheet.AddSelection(0, -1, 1, -1);
        form.Choose("取消合并区域");

        Assert.Equal((1, 1), Span(Sheet, 3, 1));
        Assert.Equal((1, 1), Span(Sheet, 0, 0));
        Assert.Equal((2, 2), Span(Sheet, 7, 3));
    }

    [Fact]
    public void CellTypeItemsSetTheActiveCellsTypeAloneAndTheParentItemNothing()
    {
        // Each tuple names an item and the cell made active before choosing it. The last one is
        // the parent item, chosen on C6.
        foreach (var (item, row, column) in new[] { ("数字类型", 2, 1), ("日期类型", 8, 1), ("文本类型", 1, 0), ("单选框类型", 9, 1), ("货币类型", 7, 3), ("单元格类型", 5, 2) })
        {
            Sheet.ActiveRowIndex = row;
            Sheet.ActiveColumnIndex = column;
            form.Choose(item);
        }

        var number = Assert.IsType<NumberCellType>(Sheet.Cells[2, 1].CellType);
        // A number type with no decimals, values from 1 to 9999 and no thousands separator.
        Assert.Equal((0, 1.0, 9999.0, false), (number.DecimalPlaces, number.MinimumValue, number.MaximumValue, number.ShowSeparator));
        Assert.Equal(DateTimeFormat.ShortDate, Assert.IsType<DateTimeCellType>(Sheet.Cells[8, 1].CellType).DateTimeFormat);
        Assert.Equal(100, Assert.IsType<TextCellType>(Sheet.Cells[1, 0].CellType).MaxLength);
        Assert.False(Assert.IsType<CheckBoxCellType>(Sheet.Cells[9, 1].CellType).ThreeState);
        var currency = Assert.IsType<CurrencyCellType>(Sheet.Cells[7, 3].CellType);
        Assert.Equal((LeadingZero.Yes, true, true), (currency.LeadingZero, currency.NegativeRed, currency.FixedPoint));
        // Only the five cells set above carry a type out of all 10 × 5 cells. So no item touched
        // any cell but the active one, and the parent item set nothing.
        Assert.Equal(5, Enumerable.Range(0, 10).SelectMany(r => Enumerable.Range(0, 5).Select(c => Sheet.Cells[r, c].CellType)).Count(type => type != null));
    }
}
