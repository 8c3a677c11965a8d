// Members of the older editions of the libraries that the previews, primitives and main form set in their designer
// code, on the built controls that lack them (written from the callers; C# extension members, as
// added/Tree/OlderControlMembers.cs). Where the built control holds the same setting under another form it is read
// and written there (the combo box's selected value); the settings the built controls have no member for (the
// input panel's group headers and track bars, the tile control's swipe distances and text position, the split
// container's cue and tooltip colours, the schedule's and panel's visual styles) are kept per control for the code
// that reads them back. The enum members these editions named and the built enums lack are named here (static
// extension members) as the built member that does the same.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeRel.Controls.ThemeTree;

namespace GardeRel
{
    /// <summary>The gradient of the older split container's tooltips (read for C1.Win.C1SplitContainer.ToolTipGradient).</summary>
    public enum SplitContainerToolTipGradient
    {
        Default,
        Blue,
        Olive,
        Silver,
        Custom
    }

    public static class OlderPreviewControlMembers
    {
        extension(C1.Win.Input.C1ComboBox comboBox)
        {
            /// <summary>
            /// The older combo box's SelectedItem: the value of the selected item (an enum value for a combo box bound to
            /// an enum), or null. Set, it selects the first item of that value; a value not in the list leaves no item
            /// selected.
            /// </summary>
            public object SelectedItemValue
            {
                get { return comboBox.SelectedItem == null ? null : comboBox.SelectedItem.Value; }
                set { comboBox.SelectedItem = comboBox.Items.FirstOrDefault(item => Equals(item.Value, value)); }
            }
        }

        extension(C1.Win.Input.C1SplitButton button)
        {
            public bool UseVisualStyleBackColor
            {
                get { return OlderControlSettings.Get(button, "UseVisualStyleBackColor", false); }
                set { OlderControlSettings.Set(button, "UseVisualStyleBackColor", value); }
            }
        }

        extension(C1.Win.Input.C1NumericEdit edit)
        {
            /// <summary>The label that names the editor.</summary>
            public C1.Win.Input.C1Label Label
            {
                get { return OlderControlSettings.Get<C1.Win.Input.C1Label>(edit, "Label", null); }
                set { OlderControlSettings.Set(edit, "Label", value); }
            }
        }

        extension(C1.Win.InputPanel.GaldaZoPanel panel)
        {
            public DropDownVisualStyle VisualStyle
            {
                get { return OlderControlSettings.Get(panel, "VisualStyle", DropDownVisualStyle.Custom); }
                set { OlderControlSettings.Set(panel, "VisualStyle", value); }
            }
        }

        extension(C1.Win.InputPanel.InputGroupHeader header)
        {
            /// <summary>Whether the header offers to collapse its group.</summary>
            public bool Collapsible
            {
                get { return OlderControlSettings.Get(header, "Collapsible", false); }
                set { OlderControlSettings.Set(header, "Collapsible", value); }
            }

            public Image Image
            {
                get { return OlderControlSettings.Get<Image>(header, "Image", null); }
                set { OlderControlSettings.Set(header, "Image", value); }
            }
        }

        extension(C1.Win.InputPanel.InputTrackBar trackBar)
        {
            /// <summary>The value step between two tick marks.</summary>
            public int TickFrequency
            {
                get { return OlderControlSettings.Get(trackBar, "TickFrequency", 1); }
                set { OlderControlSettings.Set(trackBar, "TickFrequency", value); }
            }

            /// <summary>The value step of one arrow key.</summary>
            public int StepFrequency
            {
                get { return OlderControlSettings.Get(trackBar, "StepFrequency", 1); }
                set { OlderControlSettings.Set(trackBar, "StepFrequency", value); }
            }

            public Orientation Orientation
            {
                get { return OlderControlSettings.Get(trackBar, "Orientation", Orientation.Horizontal); }
                set { OlderControlSettings.Set(trackBar, "Orientation", value); }
            }
        }

        extension(C1.Win.Schedule.C1Schedule schedule)
        {
            public C1.Win.Schedule.UI.VisualStyle VisualStyle
            {
                get { return OlderControlSettings.Get(schedule, "VisualStyle", C1.Win.Schedule.UI.VisualStyle.Default); }
                set { OlderControlSettings.Set(schedule, "VisualStyle", value); }
            }
        }

        extension(C1.Win.Tile.C1TileControl tileControl)
        {
            /// <summary>The most rows (or, in a vertical layout, columns) of tiles a group lays out.</summary>
            public int MaximumRowsOrColumns
            {
                get { return OlderControlSettings.Get(tileControl, "MaximumRowsOrColumns", -1); }
                set { OlderControlSettings.Set(tileControl, "MaximumRowsOrColumns", value); }
            }

            /// <summary>The distance a touch moves before it counts as a swipe.</summary>
            public int SwipeDistance
            {
                get { return OlderControlSettings.Get(tileControl, "SwipeDistance", 0); }
                set { OlderControlSettings.Set(tileControl, "SwipeDistance", value); }
            }

            /// <summary>The distance a touch moves before the swipe starts to move the tile.</summary>
            public int SwipeRearrangeDistance
            {
                get { return OlderControlSettings.Get(tileControl, "SwipeRearrangeDistance", 0); }
                set { OlderControlSettings.Set(tileControl, "SwipeRearrangeDistance", value); }
            }

            /// <summary>The left of the control's text.</summary>
            public int TextX
            {
                get { return OlderControlSettings.Get(tileControl, "TextX", 0); }
                set { OlderControlSettings.Set(tileControl, "TextX", value); }
            }

            /// <summary>The top of the control's text.</summary>
            public int TextY
            {
                get { return OlderControlSettings.Get(tileControl, "TextY", 0); }
                set { OlderControlSettings.Set(tileControl, "TextY", value); }
            }
        }

        extension(C1.Win.SplitContainer.C1SplitContainer splitContainer)
        {
            /// <summary>The colour of the cue drawn while a panel collapses.</summary>
            public Color CollapsingCueColor
            {
                get { return OlderControlSettings.Get(splitContainer, "CollapsingCueColor", Color.Empty); }
                set { OlderControlSettings.Set(splitContainer, "CollapsingCueColor", value); }
            }

            public SplitContainerToolTipGradient ToolTipGradient
            {
                get { return OlderControlSettings.Get(splitContainer, "ToolTipGradient", SplitContainerToolTipGradient.Default); }
                set { OlderControlSettings.Set(splitContainer, "ToolTipGradient", value); }
            }
        }

    }

    /// <summary>The enum members of the older editions, named as the built members that do the same.</summary>
    public static class OlderEnumMembers
    {

        extension(C1.Win.Command.TabSizeModeEnum)
        {
            /// <summary>The tabs share the strip's length (111: Fit).</summary>
            public static C1.Win.Command.TabSizeModeEnum FillEqual => C1.Win.Command.TabSizeModeEnum.Fit;
            /// <summary>Each tab as long as its text; the docking tab's ItemSize, where set, gives every tab one length (111: Normal).</summary>
            public static C1.Win.Command.TabSizeModeEnum LargestTab => C1.Win.Command.TabSizeModeEnum.Normal;
            /// <summary>The tabs take the docking tab's ItemSize (111: Normal, which sizes by ItemSize where it is set).</summary>
            public static C1.Win.Command.TabSizeModeEnum Fixed => C1.Win.Command.TabSizeModeEnum.Normal;
            /// <summary>The last tab row is stretched to the strip's end (111: FillToEnd).</summary>
            public static C1.Win.Command.TabSizeModeEnum Wide => C1.Win.Command.TabSizeModeEnum.FillToEnd;
        }

        extension(C1.Win.C1Ribbon.ColoredButton)
        {
            public static C1.Win.C1Ribbon.ColoredButton Blue => C1.Win.C1Ribbon.ColoredButton.DarkBlue;
        }

        extension(C1.Win.Schedule.UI.VisualStyle)
        {
            /// <summary>The schedule library's own look (081: Default).</summary>
            public static C1.Win.Schedule.UI.VisualStyle C1 => C1.Win.Schedule.UI.VisualStyle.Default;
        }

    }

    public static class OlderSplitContainerEnumMembers
    {
        extension(C1.Win.SplitContainer.PanelDockStyle)
        {
            /// <summary>Not docked beside the next panel: the panels stand one above the other (076: Top).</summary>
            public static C1.Win.SplitContainer.PanelDockStyle None => C1.Win.SplitContainer.PanelDockStyle.Top;
        }

    }

    public static class OlderInputPanelEnumMembers
    {
        extension(C1.Win.InputPanel.InputImageAlignment)
        {
            public static C1.Win.InputPanel.InputImageAlignment CenterCenter => C1.Win.InputPanel.InputImageAlignment.MiddleCenter;
        }

        extension(C1.Win.InputPanel.InputImageScaling)
        {
            /// <summary>No scaling: the image is clipped to its frame (173: Clip).</summary>
            public static C1.Win.InputPanel.InputImageScaling None => C1.Win.InputPanel.InputImageScaling.Clip;
        }

        extension(C1.Win.InputPanel.InputContentAlignment)
        {
            /// <summary>The content takes all the space it is given (173: Spread).</summary>
            public static C1.Win.InputPanel.InputContentAlignment Stretch => C1.Win.InputPanel.InputContentAlignment.Spread;
        }

    }

    public static class OlderChartEnumMembers
    {
        extension(C1.Chart.ContentOptions)
        {
            /// <summary>The label text is wrapped and what does not fit trimmed.</summary>
            public static C1.Chart.ContentOptions Both => (C1.Chart.ContentOptions)((int)C1.Chart.ContentOptions.WordWrap | (int)C1.Chart.ContentOptions.Trim);
        }

        extension(C1.Chart.LabelOverlapping)
        {
            /// <summary>The chart engine moves no labels: overlapping labels are laid out as Default.</summary>
            public static C1.Chart.LabelOverlapping MoveHorizontal => C1.Chart.LabelOverlapping.Default;
        }

        extension(C1.Chart.LabelOverlappingOptions)
        {
            /// <summary>The chart's own choice: the engine's default, OutsidePlotArea.</summary>
            public static C1.Chart.LabelOverlappingOptions Auto => C1.Chart.LabelOverlappingOptions.OutsidePlotArea;
        }

        extension(C1.Chart.LegendScrollBars)
        {
            public static C1.Chart.LegendScrollBars Never => C1.Chart.LegendScrollBars.None;
        }

    }

    public static class OlderPieChartEnumMembers
    {
        extension(C1.Chart.PieLabelOverlapping)
        {
            /// <summary>Nothing is done to overlapping labels: they are shown (018: Visible).</summary>
            public static C1.Chart.PieLabelOverlapping None => C1.Chart.PieLabelOverlapping.Visible;
        }

        extension(C1.Chart.AxisLabelAlignment)
        {
            /// <summary>At the start of the text's line (018: Left).</summary>
            public static C1.Chart.AxisLabelAlignment Near => C1.Chart.AxisLabelAlignment.Left;
        }
    }
}
