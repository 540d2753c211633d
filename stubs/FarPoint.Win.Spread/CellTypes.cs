// Stand-in for FarPoint Spread, written for this project (see README.md): the cell types that
// KemuForm sets. They govern how a value is shown; MinimumValue, MaximumValue, MaxLength,
// ThreeState and LeadingZero only hold what is set, as the stand-in offers no in-cell editing.
using System;
using System.Drawing;

namespace FarPoint.Win.Spread.CellType
{
    public enum DateTimeFormat { ShortDate }

    public enum LeadingZero { Yes }

    public abstract class BaseCellType
    {
        internal virtual string Format(object value) => Convert.ToString(value);

        internal virtual Color ForeColor(object value) => Color.Black;
    }

    public class NumberCellType : BaseCellType
    {
        public int DecimalPlaces { get; set; }
        public double MinimumValue { get; set; }
        public double MaximumValue { get; set; }
        public bool ShowSeparator { get; set; }

        internal override string Format(object value) =>
            value is double number ? number.ToString((ShowSeparator ? "N" : "F") + DecimalPlaces) : base.Format(value);
    }

    public class DateTimeCellType : BaseCellType
    {
        public DateTimeFormat DateTimeFormat { get; set; }

        /// <summary>A date, or an Excel serial number, as a short date.</summary>
        internal override string Format(object value) =>
            value is DateTime date ? date.ToShortDateString()
            : value is double serial ? DateTime.FromOADate(serial).ToShortDateString()
            : base.Format(value);
    }

    public class TextCellType : BaseCellType
    {
        public int MaxLength { get; set; }
    }

    public class CheckBoxCellType : BaseCellType
    {
        public bool ThreeState { get; set; }

        /// <summary>No text: a check box is drawn instead.</summary>
        internal override string Format(object value) => "";

        internal static bool Ticked(object value) => value is bool ticked ? ticked : value is double number && number != 0;
    }

    public class CurrencyCellType : BaseCellType
    {
        public LeadingZero LeadingZero { get; set; }
        public bool NegativeRed { get; set; }
        public bool FixedPoint { get; set; }

        internal override string Format(object value) =>
            value is double number ? number.ToString(FixedPoint ? "C2" : "C") : base.Format(value);

        internal override Color ForeColor(object value) =>
            NegativeRed && value is double number && number < 0 ? Color.Red : base.ForeColor(value);
    }
}
