// Stand-in for FarPoint Spread, written for this project (see README.md): opening and saving .xls
// workbooks, through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FarPoint.Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using XCellType = NPOI.SS.UserModel.CellType;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread
    {
        /// <summary>
        /// Replaces the sheets with the workbook's: values (formulas with their cached results),
        /// formulas and merged regions as spans.
        /// </summary>
        public void OpenExcel(string fileName)
        {
            HSSFWorkbook workbook;
            using (FileStream stream = File.OpenRead(fileName))
            {
                workbook = new HSSFWorkbook(stream);
            }
            Sheets.Clear();
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                ISheet excelSheet = workbook.GetSheetAt(i);
                var sheet = new SheetView { SheetName = excelSheet.SheetName, RowCount = 0, ColumnCount = 0 };
                for (IEnumerator rows = excelSheet.GetRowEnumerator(); rows.MoveNext();)
                {
                    foreach (ICell excelCell in ((IRow)rows.Current).Cells)
                    {
                        sheet.RowCount = Math.Max(sheet.RowCount, excelCell.RowIndex + 1);
                        sheet.ColumnCount = Math.Max(sheet.ColumnCount, excelCell.ColumnIndex + 1);
                        Cell cell = sheet.Cells[excelCell.RowIndex, excelCell.ColumnIndex];
                        bool formula = excelCell.CellType == XCellType.Formula;
                        if (formula)
                        {
                            cell.Formula = excelCell.CellFormula;
                        }
                        switch (formula ? excelCell.CachedFormulaResultType : excelCell.CellType)
                        {
                            case XCellType.Numeric:
                                cell.Value = DateUtil.IsCellDateFormatted(excelCell) ? (object)excelCell.DateCellValue : excelCell.NumericCellValue;
                                break;
                            case XCellType.String:
                                cell.Value = excelCell.StringCellValue;
                                break;
                            case XCellType.Boolean:
                                cell.Value = excelCell.BooleanCellValue;
                                break;
                        }
                    }
                }
                for (int k = 0; k < excelSheet.NumMergedRegions; k++)
                {
                    CellRangeAddress region = excelSheet.GetMergedRegion(k);
                    sheet.AddSpanCell(region.FirstRow, region.FirstColumn, region.LastRow - region.FirstRow + 1, region.LastColumn - region.FirstColumn + 1);
                }
                Sheets.Add(sheet);
            }
        }

        public void SaveExcel(string fileName)
        {
            SaveExcel(fileName, ExcelSaveFlags.None);
        }

        /// <summary>
        /// Writes every sheet to a new .xls: values, formulas (not with DataOnly) and spans as
        /// merged regions.
        /// </summary>
        public void SaveExcel(string fileName, ExcelSaveFlags saveFlags)
        {
            var workbook = new HSSFWorkbook();
            ICellStyle dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = 14; // Excel's built-in short date format
            foreach (SheetView sheet in Sheets)
            {
                ISheet excelSheet = workbook.CreateSheet(sheet.SheetName);
                // Cell types and styles are not written here, so a number or currency cell goes
                // out as a plain number and only dates get a format. Spread's own SaveExcel
                // carries cell formatting into the workbook.
                foreach (KeyValuePair<(int Row, int Column), Cell> item in sheet.Cells.Items)
                {
                    int row = item.Key.Row, column = item.Key.Column;
                    Cell cell = item.Value;
                    ICell excelCell = (excelSheet.GetRow(row) ?? excelSheet.CreateRow(row)).CreateCell(column);
                    if (cell.Formula != null && saveFlags != ExcelSaveFlags.DataOnly)
                    {
                        excelCell.SetCellFormula(cell.Formula);
                    }
                    // On a formula cell these set the cached result.
                    if (cell.Value is double number)
                    {
                        excelCell.SetCellValue(number);
                    }
                    else if (cell.Value is DateTime date)
                    {
                        excelCell.SetCellValue(date);
                        excelCell.CellStyle = dateStyle;
                    }
                    else if (cell.Value is bool flag)
                    {
                        excelCell.SetCellValue(flag);
                    }
                    else if (cell.Value != null)
                    {
                        excelCell.SetCellValue(Convert.ToString(cell.Value));
                    }
                    if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                    {
                        excelSheet.AddMergedRegion(new CellRangeAddress(row, row + cell.RowSpan - 1, column, column + cell.ColumnSpan - 1));
                    }
                }
            }
            using (FileStream stream = File.Create(fileName))
            {
                workbook.Write(stream);
            }
        }
    }
}
