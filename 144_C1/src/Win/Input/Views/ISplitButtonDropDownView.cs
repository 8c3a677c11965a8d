/*
 * Dropdown panel of a split button, styled with a dpi. It is built from scrollable, split and item
 * panels within minimum and maximum heights, and has items, a ForbidMouseEnterTime value, a
 * direction flag and item selection.
 */
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.Input.Views
{
    internal interface ISplitButtonDropDownView
    {
        void ApplyStyle( BaseStyle style, int dpi );

        ScrollablePanel ScrollablePanel { get; }
        SplitScrollablePanel StackPanel { get; }
        BasePanel ItemPanel { get; }
        int MaxHeight { get; set; }
        int MinHeight { get; set; }

        ElementList Items { get; }

        long ForbidMouseEnterTime { get; set; }

        Style Style { get; }

        bool RightToLeft { get; set; }

        Element GetElement();

        void SelectedItem( Element element );
    }
}
