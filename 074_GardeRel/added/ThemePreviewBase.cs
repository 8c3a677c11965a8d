// Base of the preview controls (their files need controls in no built assembly, so they are out):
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
