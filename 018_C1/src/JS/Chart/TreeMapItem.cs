using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Chart;

#if LIGHT
using Size = C1.Web.Dalveno.Controls.C1Chart.Light.C1SizeF;
#elif COMPACT
using Size = C1.Web.Dalveno.Controls.C1Chart.Compact.C1SizeF;
#elif MOBILE
using Size = C1.Mobile.Chart.C1SizeF;
#elif GRAPECITY
using Size = C1.JS.C1SizeF;
#elif SILVERLIGHT
using Size = System.Windows.Size;
#elif WINDOWS_PHONE
using Size = System.Windows.Size;
#elif BQPLOT
using Size = C1.Silverlight.Size;
#endif

#if GRAPECITY
namespace C1.JS.Chart
#elif LIGHT
namespace C1.Web.Dalveno.Controls.C1Chart.Light
#elif COMPACT
namespace C1.Web.Dalveno.Controls.C1Chart.Compact
#elif MOBILE
namespace C1.Mobile.Chart
#elif SILVERLIGHT
namespace C1.Silverlight.Chart
#elif WINDOWS_PHONE
namespace C1.Phone.Chart
#elif BQPLOT
namespace C1.Chart.Bridge.BqPlot
#else
namespace C1.Chart
#endif
{
	[Obfuscation(Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	#region ** class TreeMapItem

	internal class TreeMapItem
	{
		private double _titleSize = 24d;
        #region ** fields

        private bool _isTitle;
        private _Rect _rect;

        #endregion ** fields

        #region ** ctor

        public TreeMapItem(ITreeMap treemap, double titleSize = 20d)
        {
            Treemap = treemap;
			_titleSize = titleSize;
            TitleStroke = Stroke = (uint)4294901760;
            Max = Double.MinValue;
            Min = Double.MaxValue;
            Items = new List<TreeMapItem>();
        }

        #endregion ** ctor

        #region ** object model

        public string Label { get; set; }

        public double Value { get; set; }

        public TreeMapItem Parent { get; set; }
		public List<TreeMapItem> Items { get; private set; }

        public double Min { get; set; }

        public double Max { get; set; }

        public object TitleFill { get; set; }

        public object TitleStroke { get; set; }

        public object Fill { get; set; }

        public object Stroke { get; set; }

        public TreeMapType Type { get; set; }

        public ITreeMap Treemap { get; private set; }

        public int Depth { get; set; }

        public object Item { get; set; }

        #endregion ** object model

        #region ** methods

        public void Draw(IRenderEngine engine)
        {
            var rect = Rect;
            double left = rect.Left, top = rect.Top, width = rect.Width, height = rect.Height;

            if (width <= 0 || height <= 0)
                return;

            engine.SetStrokeThickness(0);

            if (IsTitle)
            {
                engine.SetFill(TitleFill);
                engine.SetStroke(TitleStroke);

            }
            else
            {

                engine.SetFill(Fill);
                engine.SetStroke(Stroke);
            }

            Treemap.OnNodeRendering(engine, Item, left, top, width, height, Depth, IsTitle);
			engine.DrawRect(left, top, width, height);
            Treemap.OnNodeRendered(engine, Item, left, top, width, height, Depth, IsTitle);
        }

        #endregion ** methods

        #region ** Internal properties
        public _Rect ItemsRect
        {
            get
            {
                var rect = Rect;
                var borderRect = _rect;
                double padding = (Depth == 1) ? 2 : 0.5;

                if (IsTitle)
                {
                    if (Type == TreeMapType.Horizontal)
                        return new _Rect(rect.Left + rect.Width + 1, rect.Top, borderRect.Width - rect.Width - padding * 2,
                            rect.Height + 1);
                    else
                        return new _Rect(rect.Left, rect.Top + rect.Height + 1, rect.Width + 1,
                            borderRect.Height - rect.Height - padding * 2);
                }

                else
                    return new _Rect(0, 0, 0, 0);
            }
        }

        public _Rect Rect
		{
			get
            {
                var rect = _rect;
                double padding = (Depth == 1) ? 2 : 0.5;
                double width = rect.Width;
                double height = rect.Height;
                double left = rect.Left;
                double top = rect.Top;

                if (IsTitle)
                {
                    if (Type == TreeMapType.Horizontal)
                    {
                        width = (rect.Width > _titleSize) ? _titleSize : width;
                        width = Math.Max(_titleSize, width - 2 * padding);
                        height = height > padding * 2 ? height - padding * 2 : 0;
                    }
                    else
                    {
                        height = (rect.Height > _titleSize) ? _titleSize : height;
                        height = Math.Max(_titleSize, height - 2 * padding);
                        width = width > padding * 2 ? width - padding * 2 : 0;
                    }

                    left = left + padding;
                    top = top + padding;
                }
                else
                {
                    width = width > padding * 2 ? width - padding * 2 : 0;
                    height = height > padding * 2 ? height - padding * 2 : 0;
                }

                return new _Rect(left, top, width, height);
			}

			set
			{
				if (value != _rect)
				{
					_rect = value;
				}
			}
		}
        public bool IsTitle
        {
            get
            {
                return _isTitle;
            }
            set
            {
                if (value != _isTitle)
                {
                    _isTitle = value;
                }
            }
        }
        #endregion ** Internal properties
    }

	#endregion ** class TreeMapItem
}
