using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using System;
using System.Drawing;

#if GRIDDLL || GROUPPANELDLL || FLEXGRIDMAIN
using SmartAssembly.Attributes;
#endif

#if GRIDDLL
[assembly: DoNotObfuscate]
#endif

namespace C1.Win.C1FlexGrid
{
    #region ** CommonGroupPanelStyle
    internal class CommonGroupPanelStyle: Style
    {
        private Color _dragMarkerColor = Color.Empty;

        public CommonGroupPanelStyle(string name) : base(name)
        {
        }

        public Color DragMarkerColor
        {
            get { return _dragMarkerColor; }
            set
            {
                if (_dragMarkerColor != value)
                {
                    _dragMarkerColor = value;
                    this.OnStyleChanged(EventArgs.Empty);
                }
            }
        }
    }
    #endregion
}
