namespace C1.Blazor.Chart
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class PieDataLabel : DataLabelBase, C1.Chart.IPieDataLabel, C1.Chart.IStyleProvider
    {
        private C1.Chart.PieLabelPosition _position;
        private C1.Chart.PieLabelOverlapping _overlapping;

        public PieDataLabel() : base(null, null)
        {
        }

        internal PieDataLabel(FlexPie chart) : base(chart, null)
        {
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public C1.Chart.PieLabelPosition Position
        {
            get { return _position; }
            set
            {
                if(_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public C1.Chart.PieLabelOverlapping Overlapping
        {
            get { return _overlapping; }
            set
            {
                if(_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }
    }
}
