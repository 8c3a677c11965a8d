// The report's label offset (the label positions left empty before the first label), which the rendering reads
// (C1FlexReport.GroupsAndDetails.cs, SkipLabelOffset) and 090 lacks: as the other WinForms edition (126, C1FlexReport.PublicMembers.cs) has it.
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
    public partial class C1FlexReport
    {
        /// <summary>
        /// The label offset.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LabelOffset
        {
            get { return _labelOffset; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.LabelOffsetCannotBeNegative);
                }
                if (_labelOffset == value)
                {
                    return;
                }
                _labelOffset = value;
                OnReportDefinitionChanged();
            }
        }
    }
}
