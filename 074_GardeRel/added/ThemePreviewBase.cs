// Base of the preview controls in its shortest form (src/Controls/PreviewControls/ThemePreviewBase.cs names the schedule, not built yet):
// the members DesignerData calls.
using System;
using System.Windows.Forms;

using GardeRel.Classes;

namespace GardeRel.Controls.PreviewControls
{
    public class ThemePreviewBase : UserControl
    {
        public ThemeHandler Handler { get; set; }

        public int PreviewGroup { get; set; }

        public event PreviewAreaClickEventHandler PreviewAreaClick;
    }

    public class PreviewAreaClickEventArgs : EventArgs
    {
    }
}
