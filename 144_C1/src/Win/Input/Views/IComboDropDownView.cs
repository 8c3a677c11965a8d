/*
 * Dropdown list view with width, direction, item elements, bounds and style. ApplyStyle takes a
 * dpi, Layout arranges the content, and the item height can be read and set.
 */
using System;
using C1.Win.Themes;
using C1.Framework;
using System.Drawing;

namespace C1.Win.Input.Views
{
    internal interface IComboDropDownView : IDisposable
    {
        int Width { get; set; }

        bool RightToLeft { get; set; }

        ElementList Items { get; }

        Rectangle Bounds { get; }

        Style Style { get; }

        void ApplyStyle( BaseStyle style, int dpi );

        Element GetElement();

        void SetDirty( bool isDirty );

        void Layout();

        int GetItemHeight();

        void SetItemHeight( int itemHeight );
    }
}
