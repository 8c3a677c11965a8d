/*
 * Event data holding a font, a color that starts as red, and a preset name that starts empty.
 */
using System;
using System.Drawing;

namespace C1.Util.VisualEffects
{
    internal class SampleInfoEventArgs:EventArgs
    {
        public Font Font;
        public Color Color = Color.Red;
        public string PresetName = string.Empty;
        
    }
}
