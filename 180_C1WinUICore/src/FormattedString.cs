/*
 * Builds a list of XAML text runs in call order, each made from a string with an optional
 * foreground brush and font settings applied before the run is appended.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using System.Collections.Generic;

namespace C1.WinUI.Core
{
    internal class FormattedString : List<Inline>
    {
        public void AddSpan(string text, Brush foreground = null, C1Font font = null)
        {
            Run run = new Run()
            {
                Text = text
            };
            if (foreground != null)
            {
                run.Foreground = foreground;
            }
            // A null brush or font leaves the run's inherited values alone. Within a font, a blank
            // family name or a NaN size is skipped, while weight and style are always copied.
            if (font != null)
            {
                if (!string.IsNullOrWhiteSpace(font.FontFamily))
                {
                    run.FontFamily = new FontFamily(font.FontFamily);
                }
                if (!double.IsNaN(font.FontSize))
                {
                    run.FontSize = font.FontSize;
                }
                run.FontWeight = font.FontWeight;
                run.FontStyle = font.FontStyle;
            }

            Add(run);
        }
    }
}
