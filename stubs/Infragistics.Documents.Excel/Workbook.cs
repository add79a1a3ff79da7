// Stand-in for Infragistics.Documents.Excel (not available here): the members that the alarm-log
// export calls, handed on to ClosedXML, which writes the real .xlsx file.
using System;
using System.Drawing;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat { Excel2007 }

    public enum WorksheetColumnWidthUnit { Pixel }

    public enum FillPatternStyle { Solid }

    public enum HorizontalCellAlignment { Center }

    public enum ExcelDefaultableBoolean { True }

    /// <summary>
    /// A workbook in memory; Save writes it as an Office Open XML (.xlsx) file.
    /// </summary>
    public class Workbook
    {
        readonly XLWorkbook _book = new XLWorkbook();

        public Workbook()
        {
            Worksheets = new WorksheetCollection(_book);
        }

        public WorksheetCollection Worksheets { get; }

        /// <summary>
        /// Excel2007 is the only format, so Save always writes .xlsx.
        /// </summary>
        public void SetCurrentFormat(WorkbookFormat format)
        {
        }

        public void Save(string fileName)
        {
            _book.SaveAs(fileName);
        }
    }

    public class WorksheetCollection
    {
        readonly XLWorkbook _book;

        internal WorksheetCollection(XLWorkbook book)
        {
            _book = book;
        }

        public Worksheet Add(string name)
        {
            return new Worksheet(_book.Worksheets.Add(name));
        }
    }

    /// <summary>
    /// Rows and columns are zero-based here and one-based in ClosedXML; both are created on demand.
    /// </summary>
    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            Rows = new RowCollection(sheet);
            Columns = new ColumnCollection(sheet);
        }

        public RowCollection Rows { get; }

        public ColumnCollection Columns { get; }
    }

    public class RowCollection
    {
        readonly IXLWorksheet _sheet;

        internal RowCollection(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public WorksheetRow this[int index] => new WorksheetRow(_sheet.Row(index + 1));
    }

    public class ColumnCollection
    {
        readonly IXLWorksheet _sheet;

        internal ColumnCollection(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public WorksheetColumn this[int index] => new WorksheetColumn(_sheet.Column(index + 1));
    }

    public class WorksheetRow
    {
        readonly IXLRow _row;

        internal WorksheetRow(IXLRow row)
        {
            _row = row;
            Cells = new CellCollection(row);
        }

        public CellCollection Cells { get; }

        public int OutlineLevel
        {
            set => _row.OutlineLevel = value;
        }
    }

    public class CellCollection
    {
        readonly IXLRow _row;

        internal CellCollection(IXLRow row)
        {
            _row = row;
        }

        public WorksheetCell this[int index] => new WorksheetCell(_row.Cell(index + 1));
    }

    public class WorksheetColumn
    {
        readonly IXLColumn _column;

        internal WorksheetColumn(IXLColumn column)
        {
            _column = column;
        }

        /// <summary>
        /// Excel keeps widths in characters of the default font (7 pixels wide, plus 5 pixels of
        /// padding).
        /// </summary>
        public void SetWidth(double value, WorksheetColumnWidthUnit unit)
        {
            _column.Width = Math.Truncate((value - 5) / 7 * 100 + 0.5) / 100;
        }
    }

    public class WorksheetCell
    {
        readonly IXLCell _cell;

        internal WorksheetCell(IXLCell cell)
        {
            _cell = cell;
            CellFormat = new CellFormat(cell.Style);
        }

        /// <summary>
        /// Strings stay text (no number or formula guessing), dates keep their date type and null
        /// empties the cell.
        /// </summary>
        public object Value
        {
            set
            {
                if (value == null) _cell.Clear(XLClearOptions.Contents);
                else if (value is string text) _cell.SetValue(text).SetDataType(XLDataType.Text);
                else _cell.Value = value;
            }
        }

        public CellFormat CellFormat { get; }
    }

    public class CellFormat
    {
        readonly IXLStyle _style;

        internal CellFormat(IXLStyle style)
        {
            _style = style;
            Font = new WorkbookFont(style.Font);
        }

        public WorkbookFont Font { get; }

        public CellFillPattern Fill
        {
            set => value.ApplyTo(_style.Fill);
        }

        public HorizontalCellAlignment Alignment
        {
            set => _style.Alignment.Horizontal = (XLAlignmentHorizontalValues)Enum.Parse(typeof(XLAlignmentHorizontalValues), value.ToString());
        }
    }

    public class WorkbookFont
    {
        readonly IXLFont _font;

        internal WorkbookFont(IXLFont font)
        {
            _font = font;
        }

        public string Name
        {
            set => _font.FontName = value;
        }

        public ExcelDefaultableBoolean Bold
        {
            set => _font.Bold = value == ExcelDefaultableBoolean.True;
        }

        public ExcelDefaultableBoolean Italic
        {
            set => _font.Italic = value == ExcelDefaultableBoolean.True;
        }

        public WorkbookColorInfo ColorInfo
        {
            set => _font.FontColor = XLColor.FromColor(value.Color);
        }

        /// <summary>
        /// In twentieths of a point: 160 is 8 pt.
        /// </summary>
        public int Height
        {
            set => _font.FontSize = value / 20.0;
        }
    }

    public class WorkbookColorInfo
    {
        public WorkbookColorInfo(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }
    }

    /// <summary>
    /// A solid fill shows the first colour; the pattern colour only matters for other patterns.
    /// </summary>
    public class CellFillPattern
    {
        readonly WorkbookColorInfo _background;
        readonly FillPatternStyle _patternStyle;

        public CellFillPattern(WorkbookColorInfo backgroundColorInfo, WorkbookColorInfo patternColorInfo, FillPatternStyle patternStyle)
        {
            _background = backgroundColorInfo;
            _patternStyle = patternStyle;
        }

        internal void ApplyTo(IXLFill fill)
        {
            fill.PatternType = (XLFillPatternValues)Enum.Parse(typeof(XLFillPatternValues), _patternStyle.ToString());
            fill.BackgroundColor = XLColor.FromColor(_background.Color);
        }
    }
}
