// Written for the build: the theme brushes the WPF grid (BELVIVAN.Grid, read from the WinUI grid 163/096) asks for
// and the WPF ThemeEx lacks, taken from WPF's system colours as the other WPF theme brushes are: the window's
// background, the control border, and an editor's (text box's) background and text.
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal partial class ThemeEx
    {
        public Brush BackgroundBrush
        {
            get { return FindBrush(SystemColors.WindowBrushKey, SystemColors.WindowBrush); }
        }

        public Brush BorderBrush
        {
            get { return FindBrush(SystemColors.ActiveBorderBrushKey, SystemColors.ActiveBorderBrush); }
        }

        public Brush EditorBackgroundBrush
        {
            get { return FindBrush(SystemColors.WindowBrushKey, SystemColors.WindowBrush); }
        }

        public Brush EditorForegroundBrush
        {
            get { return FindBrush(SystemColors.WindowTextBrushKey, SystemColors.WindowTextBrush); }
        }

        private Brush FindBrush(ResourceKey key, Brush systemBrush)
        {
            return (Context?.TryFindResource(key) as Brush) ?? systemBrush;
        }
    }
}
