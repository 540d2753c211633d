/*
 * Shows a spreadsheet loaded from an Excel workbook and controls it through a right-click menu
 * built in code. The constructor creates the designer controls, then the menu, then opens the
 * workbook, so the menu attaches to a grid that already exists. Every menu entry, including
 * separators and the submenu parent, goes to one click handler that picks an action by the entry's
 * visible text. Changing a caption without changing its matching case therefore disables that
 * action without any error. Export entries ask for a target path, write the file and open it with
 * its associated program, and merge entries turn selections into concrete ranges before changing
 * cell spans.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace Winform_Spread7_2_DemoShow
{
    public class KemuForm : Form
    {

        /// <summary>
        /// Grid control that every menu action reads from or writes to through its active sheet.
        /// </summary>
        FpSpread fpSpread1;
        SheetView fpSpread1_Sheet1;
        /// <summary>
        /// Designer-built menu and items; the grid's ContextMenuStrip is later set to the menu
        /// built by InitContextMenu instead.
        /// </summary>
        ContextMenuStrip contextMenuStrip1;
        ToolStripMenuItem aToolStripMenuItem;
        ToolStripMenuItem bToolStripMenuItem;
        ToolStripMenuItem dToolStripMenuItem;
        ToolStripMenuItem sToolStripMenuItem;
        ToolStripMenuItem cToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem1;
        private System.ComponentModel.IContainer components = null;
        
        public KemuForm()
        {
            // Must run first, because InitContextMenu and OpenExcel both use fpSpread1, which is
            // created here.
            InitializeComponent();
            InitContextMenu();
            // The workbook path is resolved two directories above the executable's folder, so it
            // depends on where the build output sits.
            string full = AppDomain.CurrentDomain.BaseDirectory + @"..\..\财务报表.xls";
            this.fpSpread1.OpenExcel(full);

        }

        
        /// <summary>
        /// Builds a new context menu and attaches it to the grid; items are recognised later only
        /// by their Text, so the captions here must match the cases in item_Click and SetCellType.
        /// </summary>
        private void InitContextMenu()
        {
            //构造快捷菜单
            ContextMenuStrip cms = new ContextMenuStrip();
            ToolStripMenuItem tsmi_Copy = new ToolStripMenuItem("复制");
            ToolStripMenuItem tsmi_SelectAll = new ToolStripMenuItem("全部选择");
            ToolStripMenuItem tsmi_ExportPDF = new ToolStripMenuItem("导出PDF文件");
            ToolStripMenuItem tsmi_ExportExcel = new ToolStripMenuItem("导出Excel文件");
            ToolStripMenuItem tsmi_ExportExcelNoF = new ToolStripMenuItem("导出Excel文件(无公式)");
            
            ToolStripMenuItem tsmi_MergeCurrentRow = new ToolStripMenuItem("合并当前行");
            ToolStripMenuItem tsmi_MergeSelectRange = new ToolStripMenuItem("合并选中区域");
            ToolStripMenuItem tsmi_CancelMergeRange = new ToolStripMenuItem("取消合并区域");
            ToolStripMenuItem tsmi_ShowRowColTabs = new ToolStripMenuItem("显示行列标");
                // Starts checked because the headers are visible on load; the handler flips this
                // mark each time it toggles the headers.
                tsmi_ShowRowColTabs.Checked=true;
            ToolStripMenuItem tsmi_CellType = new ToolStripMenuItem("单元格类型");

            tsmi_CellType.DropDownItems.Add(new ToolStripMenuItem("数字类型"));
            tsmi_CellType.DropDownItems.Add(new ToolStripMenuItem("日期类型"));
            tsmi_CellType.DropDownItems.Add(new ToolStripMenuItem("文本类型"));
            tsmi_CellType.DropDownItems.Add(new ToolStripMenuItem("单选框类型"));
            tsmi_CellType.DropDownItems.Add(new ToolStripMenuItem("货币类型"));
            // Submenu items are not in cms.Items, so they get their own handler here; the later
            // loop covers only the top-level entries.
            foreach (ToolStripMenuItem item in tsmi_CellType.DropDownItems)
            {
                item.Click += new EventHandler(this.item_Click);
            }

            cms.Items.AddRange(new ToolStripItem[]{ 
                tsmi_Copy, tsmi_SelectAll,
                new ToolStripSeparator(), 
                tsmi_ExportPDF, tsmi_ExportExcel, tsmi_ExportExcelNoF, 
                new ToolStripSeparator(), 
                tsmi_MergeCurrentRow, tsmi_MergeSelectRange, tsmi_CancelMergeRange, 
                new ToolStripSeparator(),
                tsmi_ShowRowColTabs,
                new ToolStripSeparator(),
                new ToolStripSeparator(), 
                tsmi_CellType 
            });


            // Attaches the handler to every top-level item, separators and the cell-type parent
            // included; entries with no matching case reach SetCellType, where they change
            // nothing.
            foreach (ToolStripItem item in cms.Items)
            {
                item.Click += new EventHandler(this.item_Click);
            }

            fpSpread1.ContextMenuStrip = cms;
        }
        /// <summary>
        /// Single dispatcher for all menu clicks, switching on the sender's caption; captions
        /// without a case here are passed on as cell-type names.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            string txt = (sender as ToolStripItem).Text;

            // Sizes of the whole sheet, used by select-all and by the row merge, which always
            // spans every column.
            int nRow = fpSpread1.ActiveSheet.Rows.Count;
            int nCol = fpSpread1.ActiveSheet.Columns.Count;

            switch (txt)
            {
                    #region  Copy  SelectAll
                case "复制":
                    // Copies only the active cell's value, not the selection; a null value leaves
                    // the clipboard unchanged.
                    object val = fpSpread1.ActiveSheet.ActiveCell.Value;

                    if (val != null)
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(val);
                    }
                    break;
                case "全部选择":
                    // Adds a selection from (0,0) that covers all rows and columns; existing
                    // selections are not cleared first.
                    fpSpread1.ActiveSheet.AddSelection(0, 0, nRow, nCol);
                    break;
                #endregion
                    #region  Excel  PDF  section
                case "导出PDF文件":
                    {
                        string fileName = GetSaveFilename("PDF files (*.pdf)|*.pdf");

                        // A cancelled dialog gives null, so the handler returns before any file is
                        // written.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            return;
                        }

                        // Sends printing of the active sheet to a new PDF file instead of a
                        // printer; these settings replace the sheet's previous PrintInfo.
                        PrintInfo info = new PrintInfo();
                        info.PrintToPdf = true;
                        info.PdfWriteMode = PdfWriteMode.New;
                        info.PdfWriteTo = PdfWriteTo.File;
                        info.PdfFileName = fileName;

                        this.fpSpread1.ActiveSheet.PrintInfo = info;
                        this.fpSpread1.PrintSheet(this.fpSpread1.ActiveSheetIndex);

                        // Opens the written file with the program associated with its type.
                        OpenFileByProcess(fileName);
                        break;
                    }
                case "导出Excel文件":
                    {
                        string fileName = GetSaveFilename("Excel files (*.xls)|*.xls");

                        if (string.IsNullOrEmpty(fileName))
                        {
                            return;
                        }

                        this.fpSpread1.SaveExcel(fileName);

                        OpenFileByProcess(fileName);
                        break;
                    }
                case "导出Excel文件(无公式)":
                    {
                        string fileName = GetSaveFilename("Excel files (*.xls)|*.xls");
                        if (string.IsNullOrEmpty(fileName))
                        {
                            return;
                        }
                        // Saves with the DataOnly flag, the variant this menu offers as the
                        // formula-free export.
                        this.fpSpread1.SaveExcel(fileName, FarPoint.Excel.ExcelSaveFlags.DataOnly);

                        OpenFileByProcess(fileName);
                        break;
                    }
                #endregion   
                    #region   ShowRowColTabs  MergeAndUnMerge
                case "显示行列标":
                    // Row and column header visibility are flipped separately, and the check mark
                    // is flipped too, so the mark follows the number of toggles from its checked
                    // start.
                    this.fpSpread1.ActiveSheet.RowHeader.Visible = !this.fpSpread1.ActiveSheet.RowHeader.Visible;
                    this.fpSpread1.ActiveSheet.ColumnHeader.Visible = !this.fpSpread1.ActiveSheet.ColumnHeader.Visible;
                    (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
                    break;
                case "合并当前行":
                    // Spans the active row from column 0 across nCol columns; for example, active
                    // row 4 on a 10-column sheet becomes one cell covering columns 0 to 9.
                    fpSpread1.ActiveSheet.AddSpanCell(fpSpread1.ActiveSheet.ActiveRowIndex, 0, 1, nCol);
                    break;
                case "合并选中区域":
                    this.Merge_Click();
                    break;
                case "取消合并区域":
                    this.UnMerge_Click();
                    break;
                #endregion Merge  section
                default:
                    // Anything without a case above, including the submenu entries, is treated as
                    // a cell-type name.
                    SetCellType(txt);
                    break;
            }


        }
        /// <summary>
        /// 根据指定类型设置单元格类型
        /// </summary>
        /// <param name="menuText"></param>
        private void SetCellType(string menuText)
        {
            // Stays null for text it does not recognise, so only known types replace the active
            // cell's type.
            BaseCellType cellType = null;
            switch (menuText)
            {
                // The parent entry also raises a click when its submenu is opened; this case
                // leaves cellType null so nothing changes.
                case "单元格类型":
                    break;
                case "数字类型":
                    NumberCellType numberCellType = new NumberCellType();
                    // Accepts whole numbers from 1 to 9999, shown without a thousands separator.
                    numberCellType.DecimalPlaces = 0;
                    numberCellType.MinimumValue = 1;
                    numberCellType.MaximumValue = 9999;
                    numberCellType.ShowSeparator = false;
                    cellType = numberCellType;
                    break;
                case "日期类型":

                    DateTimeCellType dateTimeCellType = new DateTimeCellType();
                    dateTimeCellType.DateTimeFormat = DateTimeFormat.ShortDate;
                    cellType = dateTimeCellType;
                    break;
                case "文本类型":
                    TextCellType textCellType = new TextCellType();
                    // Limits text entry to 100 characters.
                    textCellType.MaxLength = 100;
                    cellType = textCellType;
                    break;
                case "单选框类型":
                    CheckBoxCellType checkBoxCellType = new CheckBoxCellType();
                    checkBoxCellType.ThreeState = false;
                    cellType = checkBoxCellType;
                    break;
                case "货币类型":
                    CurrencyCellType currencyCellType = new CurrencyCellType();
                    // Shows a leading zero, red negatives and a fixed decimal point.
                    currencyCellType.LeadingZero = LeadingZero.Yes;
                    currencyCellType.NegativeRed = true;
                    currencyCellType.FixedPoint = true;
                    cellType = currencyCellType;
                    break;
                default:
                    break;

            }
            if (cellType != null)
            {
                // Only the active cell changes, not the rest of the selection.
                fpSpread1.ActiveSheet.ActiveCell.CellType = cellType;
            }
        }

        /// <summary>
        /// Shows a modal save dialog owned by this form and returns the chosen path, or null when
        /// the user does not confirm with OK.
        /// </summary>
        private string GetSaveFilename(string filter)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = filter;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                return dialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Launches the file through the shell; any failure, such as no program registered for the
        /// extension, is shown in a message box instead of being thrown.
        /// </summary>
        private void OpenFileByProcess(string fileName)
        {
            try
            {
                System.Diagnostics.Process.Start(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Turns a selection whose Row or Column is -1 (a whole-row, whole-column or whole-sheet
        /// selection) into concrete indices. For example, a selection of column 3 with Row -1 on a
        /// 50-row sheet becomes a range starting at (0,3) with 50 rows and the selection's column
        /// count. When Row and Column are both -1 the result is the full sheet
        /// (0,0,rowCount,columnCount).
        /// </summary>
        private FarPoint.Win.Spread.Model.CellRange GetActualCellRange(FarPoint.Win.Spread.Model.CellRange cellRange, int rowCount, int columnCount)
        {
            if (cellRange.Row == -1 && cellRange.Column == -1)
            {
                return new FarPoint.Win.Spread.Model.CellRange(0, 0, rowCount, columnCount);
            }

            if (cellRange.Row == -1)
            {
                return new FarPoint.Win.Spread.Model.CellRange(0, cellRange.Column, rowCount, cellRange.ColumnCount);
            }

            if (cellRange.Column == -1)
            {
                return new FarPoint.Win.Spread.Model.CellRange(cellRange.Row, 0, cellRange.RowCount, columnCount);
            }

            return cellRange;
        }
        /// <summary>
        /// 合并单元格
        /// </summary>
        private void Merge_Click()
        {
            SheetView sheet = fpSpread1.ActiveSheet;


            FarPoint.Win.Spread.Model.CellRange range;
            // Each selection is merged on its own, so several separate selections give several
            // merged blocks.
            FarPoint.Win.Spread.Model.CellRange[] ranges = sheet.GetSelections();
            for (int i = 0; i < ranges.Length; ++i)
            {
                range = ranges[i];

                FarPoint.Win.Spread.Model.CellRange actualRange = GetActualCellRange(range, sheet.RowCount, sheet.ColumnCount);

                // The spans are set on the top-left cell of the range; the other cells are covered
                // by it, not changed.
                sheet.Cells[actualRange.Row, actualRange.Column].RowSpan = actualRange.RowCount;
                sheet.Cells[actualRange.Row, actualRange.Column].ColumnSpan = actualRange.ColumnCount;
            }
          
        }
        /// <summary>
        /// 取消合并
        /// </summary>
        private void UnMerge_Click()
        {
            SheetView sheet = fpSpread1.ActiveSheet;

            FarPoint.Win.Spread.Model.CellRange range;
            FarPoint.Win.Spread.Model.CellRange[] ranges = sheet.GetSelections();
            for (int i = 0; i < ranges.Length; ++i)
            {
                range = ranges[i];

                // Resolves the range the same way as merging, so a whole-row or whole-column
                // selection clears spans across the full sheet width or height.
                FarPoint.Win.Spread.Model.CellRange actualRange = GetActualCellRange(range, sheet.RowCount, sheet.ColumnCount);

                // Resets every cell in the range to a 1x1 span; spans anchored outside the range
                // are not touched, even if they overlap it.
                for (int row = 0; row < actualRange.RowCount; row++)
                {
                    for (int column = 0; column < actualRange.ColumnCount; column++)
                    {
                        sheet.Cells[actualRange.Row + row, actualRange.Column + column].RowSpan = 1;
                        sheet.Cells[actualRange.Row + row, actualRange.Column + column].ColumnSpan = 1;
                    }
                }
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread();
            this.fpSpread1_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "";
            this.fpSpread1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fpSpread1.Location = new System.Drawing.Point(0, 0);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpSpread1_Sheet1});
            this.fpSpread1.Size = new System.Drawing.Size(629, 641);
            this.fpSpread1.TabIndex = 0;
            // 
            // fpSpread1_Sheet1
            // 
            this.fpSpread1_Sheet1.Reset();
            this.fpSpread1_Sheet1.SheetName = "Sheet1";
          
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aToolStripMenuItem,
            this.bToolStripMenuItem,
            this.dToolStripMenuItem,
            this.toolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 98);
            // 
            // aToolStripMenuItem
            // 
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            this.aToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aToolStripMenuItem.Text = "a";
            // 
            // bToolStripMenuItem
            // 
            this.bToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sToolStripMenuItem,
            this.cToolStripMenuItem});
            this.bToolStripMenuItem.Name = "bToolStripMenuItem";
            this.bToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bToolStripMenuItem.Text = "b";
            // 
            // dToolStripMenuItem
            // 
            this.dToolStripMenuItem.Name = "dToolStripMenuItem";
            this.dToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.dToolStripMenuItem.Text = "d";
            // 
            // sToolStripMenuItem
            // 
            this.sToolStripMenuItem.Name = "sToolStripMenuItem";
            this.sToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.sToolStripMenuItem.Text = "s";
            // 
            // cToolStripMenuItem
            // 
            this.cToolStripMenuItem.Name = "cToolStripMenuItem";
            this.cToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.cToolStripMenuItem.Text = "c";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // KemuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(629, 641);
            this.Controls.Add(this.fpSpread1);
            this.Name = "KemuForm";
            this.Text = "KemuForm";
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
  

 



}
