namespace C1.Blazor.Chart
{
    public class ErrorBar : Series, C1.Chart.IErrorBar, C1.Chart.ISeries, C1.Chart.IStyleProvider
    {
        private C1.Chart.ErrorBarDirection _direction;
        private C1.Chart.ErrorBarEndStyle _endStyle;
        private C1.Chart.ErrorAmount _errorAmount;
        private double _errorValue;
        private C1.Chart.ErrorBarHelper _helper;
        private double _customPlusErrorValue;
        private double _customMinusErrorValue;
        private ChartStyle _errorBarStyle;
        private string _sErrorBarStyle;

        public ErrorBar()
        {
            _errorBarStyle = new ChartStyle() { StrokeColor = System.Drawing.Color.Black, StrokeWidth = 2f };
            _helper = new C1.Chart.ErrorBarHelper(this);
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public C1.Chart.ErrorBarDirection Direction
        {
            get { return _direction; }
            set
            {
                if(_direction != value)
                {
                    _direction = value;
                    Invalidate();
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public C1.Chart.ErrorBarEndStyle EndStyle
        {
            get { return _endStyle; }
            set
            {
                if(_endStyle != value)
                {
                    _endStyle = value;
                    Invalidate();
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public C1.Chart.ErrorAmount ErrorAmount
        {
            get { return _errorAmount; }
            set
            {
                if(_errorAmount != value)
                {
                    _errorAmount = value;
                    _helper.ClearCache();
                    Invalidate();
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public double CustomPlusErrorValue
        {
            get { return _customPlusErrorValue; }
            set
            {
                if(_customPlusErrorValue != value)
                {
                    _customPlusErrorValue = value;
                    if(_errorAmount == C1.Chart.ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public double CustomMinusErrorValue
        {
            get { return _customMinusErrorValue; }
            set
            {
                if(_customMinusErrorValue != value)
                {
                    _customMinusErrorValue = value;
                    if(_errorAmount == C1.Chart.ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public double ErrorValue
        {
            get { return _errorValue; }
            set
            {
                if(_errorValue != value)
                {
                    _errorValue = value;
                    _helper.ClearCache();
                    Invalidate();
                }
            }
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public string ErrorBarStyle
        {
            get { return _sErrorBarStyle; }
            set
            {
                if(_sErrorBarStyle != value)
                {
                    _sErrorBarStyle = value;
                    _errorBarStyle = ChartStyle.Parse(value, null);
                    Invalidate();
                }
            }
        }

        protected override bool HasCustomSymbol
        {
            get { return true; }
        }

        protected override C1.Chart._Rect? GetDataRect(C1.Chart._Rect currentRect)
        {
            return _helper.GetDataRect(currentRect);
        }

        protected override void OnSymbolRendered(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            base.OnSymbolRendered(engine, i, x, y);
            _helper.DrawErrorBar(engine, i, x, y);
        }

        protected override void SetStyle(C1.Chart._Style style, string name)
        {
            if(name == "ErrorBar")
            {
                _errorBarStyle.FromStyle(style);
                return;
            }
            base.SetStyle(style, name);
        }

        protected override C1.Chart._Style GetStyle(string name = null)
        {
            if(name == "ErrorBar")
            {
                return _errorBarStyle.ToStyle();
            }
            return base.GetStyle(name);
        }
    }
}
