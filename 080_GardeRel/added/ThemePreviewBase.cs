// Base of the preview controls in its shortest form (074's ThemePreviewBase names the schedule, not built yet):
// the members DesignerData calls.
using System;

namespace GardeRel.Controls.PreviewControls
{
    public class ThemePreviewBase : ThemeHandlerControl
    {
        public int PreviewGroup { get; set; }

        public event PreviewAreaClickEventHandler PreviewAreaClick;
    }

    public class PreviewAreaClickEventArgs : EventArgs
    {
    }
}
