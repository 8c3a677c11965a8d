using System;
using System.Globalization;
using System.Xml;

namespace C1.PivotEngine
{
    public partial class PivotField
    {
        /// <summary>
        /// Writes the field's settings of part 014's editors with its other attributes (in the view definition): how
        /// its values are shown and its range grouping, each only where set (the filter writes its Top N condition).
        /// </summary>
        void WriteNewerAttributes(XmlWriter xw)
        {
            if (_showAs != ShowAs.NoCalculation)
                xw.WriteAttributeString("showAs", _showAs.ToString());
            if (_range != null && _range.IsActive)
            {
                xw.WriteAttributeString("rangeType", _range.RangeType.ToString());
                xw.WriteAttributeString("rangeStep", _range.NumericStep.ToString(CultureInfo.InvariantCulture));
                xw.WriteAttributeString("fiscalYearFirstMonth", _range.FiscalYearFirstMonth.ToString(CultureInfo.InvariantCulture));
                xw.WriteAttributeString("fiscalYearShift", _range.FiscalYearShift.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Reads what <see cref="WriteNewerAttributes"/> writes; an absent attribute leaves (or puts back) the default.
        /// </summary>
        void ReadNewerAttributes(XmlReader xr)
        {
            ShowAs = xr.MoveToAttribute("showAs") ? (ShowAs)Enum.Parse(typeof(ShowAs), xr.Value, true) : ShowAs.NoCalculation;
            if (xr.MoveToAttribute("rangeStep"))
                Range.NumericStep = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            if (xr.MoveToAttribute("fiscalYearFirstMonth"))
                Range.FiscalYearFirstMonth = int.Parse(xr.Value, CultureInfo.InvariantCulture);
            if (xr.MoveToAttribute("fiscalYearShift"))
                Range.FiscalYearShift = int.Parse(xr.Value, CultureInfo.InvariantCulture);
            Range.RangeType = xr.MoveToAttribute("rangeType") ? (RangeType)Enum.Parse(typeof(RangeType), xr.Value, true) : RangeType.Normal;
        }
    }

    public partial class PivotFilter
    {
        // The Top N condition as attributes of the filter's element (written only while the filter is active).
        void WriteTopN(XmlWriter xw)
        {
            if (_topN > 0)
            {
                xw.WriteAttributeString("topN", _topN.ToString(CultureInfo.InvariantCulture));
                if (_topNBottom)
                    xw.WriteAttributeString("topNBottom", "true");
                if (_topNValueField != null)
                    xw.WriteAttributeString("topNValueField", _topNValueField.Name);
            }
        }

        // Reads the Top N condition when the reader stands on the filter's element; the value field by its name among
        // the engine's fields.
        void ReadTopN(XmlReader xr)
        {
            if (xr.NodeType != XmlNodeType.Element || xr.Name != "Filter")
                return;
            if (xr.MoveToAttribute("topN"))
                TopN = int.Parse(xr.Value, CultureInfo.InvariantCulture);
            TopNBottom = xr.MoveToAttribute("topNBottom") && bool.Parse(xr.Value);
            if (xr.MoveToAttribute("topNValueField") && Field != null && Field.PivotEngine.Fields.IndexOf(xr.Value) > -1)
                TopNValueField = Field.PivotEngine.Fields[xr.Value];
            xr.MoveToElement();
        }
    }
}
