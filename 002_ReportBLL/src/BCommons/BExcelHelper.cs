using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// Fills a copy of an .xls report template and saves it back. Rows are Excel row numbers (1 is the
    /// first row); a written cell keeps the template's style.
    /// </summary>
    public class BExcelHelper
    {
        private string mPath;
        private HSSFWorkbook mBook;

        public BExcelHelper(string aPath)
        {
            mPath = aPath;
            // Read into memory, so the file is not held open when the caller stops before saving.
            mBook = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(aPath)));
        }

        /// <summary>
        /// Sets the text of the sheet's aIndex-th text box.
        /// </summary>
        public void SetTextValue(string aSheet, int aIndex, string aText)
        {
            HSSFPatriarch tPatriarch = (HSSFPatriarch)mBook.GetSheet(aSheet).DrawingPatriarch;
            tPatriarch.Children.OfType<HSSFTextbox>().ElementAt(aIndex).String = new HSSFRichTextString(aText);
        }

        /// <summary>
        /// Writes one cell: aCol is a column letter, or a whole cell address (then aRow is not used).
        /// </summary>
        public void SetTableValue(string aSheet, int aRow, string aCol, object aValue)
        {
            CellReference tRef = new CellReference(char.IsDigit(aCol[aCol.Length - 1]) ? aCol : aCol + aRow);
            SetValue(mBook.GetSheet(aSheet), tRef.Row, tRef.Col, aValue);
        }

        /// <summary>
        /// Writes one cell of a block, at row aRow + aRowOffset and aColOffset columns right of the
        /// block's first column. Where aCol names a sheet, the block is on that sheet and starts in
        /// aAnchor's column; otherwise it is on the first sheet and starts in column aCol.
        /// </summary>
        public void SetTableValue(string aAnchor, int aRow, string aCol, int aRowOffset, int aColOffset, object aValue)
        {
            ISheet tSheet = mBook.GetSheet(aCol);
            int tCol = tSheet != null ? new CellReference(aAnchor).Col : CellReference.ConvertColStringToIndex(aCol);
            SetValue(tSheet ?? mBook.GetSheetAt(0), aRow - 1 + aRowOffset, tCol + aColOffset, aValue);
        }

        public void SaveData()
        {
            using (FileStream tStream = new FileStream(mPath, FileMode.Create))
            {
                mBook.Write(tStream);
            }
        }

        private static void SetValue(ISheet aSheet, int aRow, int aCol, object aValue)
        {
            IRow tRow = aSheet.GetRow(aRow) ?? aSheet.CreateRow(aRow);
            ICell tCell = tRow.GetCell(aCol) ?? tRow.CreateCell(aCol);
            if (aValue is DateTime)
            {
                tCell.SetCellValue((DateTime)aValue);
            }
            else if (aValue is double || aValue is long)
            {
                tCell.SetCellValue(Convert.ToDouble(aValue));
            }
            else
            {
                tCell.SetCellValue(Convert.ToString(aValue));
            }
        }
    }
}
