// Stand-in for Syncfusion.XlsIO, which is not served here: the members that
// MainViewModel.ConvertData calls, writing real .xlsx workbooks through ClosedXML.
// Columns, rows and cells are counted from 0 (column A, row 1); Range takes an A1 address.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel2007
    }

    public class ExcelEngine
    {
        public IApplication Excel { get; } = new Application();
    }

    public interface IApplication
    {
        Workbooks Workbooks { get; }
    }

    public interface IWorkbook
    {
        ExcelVersion Version { get; set; }
        Indexer<int, IWorksheet> Worksheets { get; }
        void SaveAs(string fileName);
    }

    public interface IWorksheet
    {
        string Name { set; }
        Indexer<string, IRange> Range { get; }
        Indexer<int, IRange> Columns { get; }
        Indexer<int, IRange> Rows { get; }
    }

    public interface IRange
    {
        /// <summary>
        /// Text that parses as a number in the current culture is stored as a number, other text
        /// as text. Read back as text in the current culture; an empty cell gives string.Empty.
        /// </summary>
        string Value { get; set; }
        Indexer<int, IRange> Cells { get; }
        double ColumnWidth { set; }
        CellStyle CellStyle { get; }
    }

    public class Indexer<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _find;

        internal Indexer(Func<TKey, TValue> find)
        {
            _find = find;
        }

        public TValue this[TKey key]
        {
            get { return _find(key); }
        }
    }

    public class Workbooks
    {
        public IWorkbook Create(int numberOfWorksheets)
        {
            return new Workbook(numberOfWorksheets);
        }
    }

    public class CellStyle
    {
        private readonly IXLStyle _style;

        internal CellStyle(IXLStyle style)
        {
            _style = style;
            Font = new Font(style.Font);
        }

        public string NumberFormat
        {
            set { _style.NumberFormat.Format = value; }
        }

        public Font Font { get; }
    }

    public class Font
    {
        private readonly IXLFont _font;

        internal Font(IXLFont font)
        {
            _font = font;
        }

        public bool Bold
        {
            set { _font.Bold = value; }
        }

        public string FontName
        {
            set { _font.FontName = value; }
        }

        public double Size
        {
            set { _font.FontSize = value; }
        }
    }

    internal class Application : IApplication
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    internal class Workbook : IWorkbook
    {
        private readonly XLWorkbook _book = new XLWorkbook();

        public Workbook(int numberOfWorksheets)
        {
            for (int i = 1; i <= numberOfWorksheets; i++)
                _book.AddWorksheet("Sheet" + i);
            Worksheets = new Indexer<int, IWorksheet>(i => new Worksheet(_book.Worksheet(i + 1)));
        }

        /// <summary>
        /// The stub only stores the version. SaveAs always writes an .xlsx workbook through
        /// ClosedXML, whereas in Syncfusion the version sets the format of the saved file.
        /// </summary>
        public ExcelVersion Version { get; set; }
        public Indexer<int, IWorksheet> Worksheets { get; }

        public void SaveAs(string fileName)
        {
            _book.SaveAs(fileName);
        }
    }

    internal class Worksheet : IWorksheet
    {
        private readonly IXLWorksheet _sheet;

        public Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
            Range = new Indexer<string, IRange>(address => new Range(_sheet.Range(address)));
            Columns = new Indexer<int, IRange>(i => new Range(_sheet.Column(i + 1)));
            Rows = new Indexer<int, IRange>(i => new Range(_sheet.Row(i + 1)));
        }

        public string Name
        {
            set { _sheet.Name = value; }
        }

        public Indexer<string, IRange> Range { get; }
        public Indexer<int, IRange> Columns { get; }
        public Indexer<int, IRange> Rows { get; }
    }

    internal class Range : IRange
    {
        private readonly IXLRangeBase _range;

        public Range(IXLRangeBase range)
        {
            _range = range;
        }

        private IXLCell FirstCell
        {
            get { return _range.FirstCell(); }
        }

        public string Value
        {
            get
            {
                XLCellValue value = FirstCell.Value;
                if (value.IsBlank)
                    return string.Empty;
                return value.IsNumber ? value.GetNumber().ToString(CultureInfo.CurrentCulture) : value.ToString();
            }
            set
            {
                double number;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    FirstCell.Value = number;
                else
                    FirstCell.Value = value;
            }
        }

        /// <summary>
        /// The cells along the range's row, counted from its first cell.
        /// </summary>
        public Indexer<int, IRange> Cells
        {
            get { return new Indexer<int, IRange>(j => new Range(FirstCell.CellRight(j).AsRange())); }
        }

        public double ColumnWidth
        {
            set { _range.Worksheet.Column(FirstCell.Address.ColumnNumber).Width = value; }
        }

        public CellStyle CellStyle
        {
            get { return new CellStyle(_range.Style); }
        }
    }
}
