// Types of C1.Win.Accordion that no part holds, written from their callers in src/.
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Specifies the direction in which the accordion pages expand.
    /// </summary>
    public enum ExpandDirection
    {
        Down = 0,
        Up = 1,
        Left = 2,
        Right = 3,
    }

    /// <summary>
    /// Specifies which part of a page header was clicked.
    /// </summary>
    public enum HeaderClickType
    {
        Expand,
        Close,
    }

    internal enum PageHeaderOrientation
    {
        Horizontal,
        VerticalLeft,
        VerticalRight,
    }

    internal enum IconType
    {
        HeaderIcon,
        CloseIcon,
        ExpandCollapseIcon,
    }

    internal interface IAccordionView
    {
    }

    internal interface IAccordionPage
    {
    }
}

namespace C1.Win.Themes
{
    /// <summary>
    /// One visual state's values of the default theme; the variants stay null when not given.
    /// </summary>
    internal class StyleTemplate
    {
        BackgroundBrushProvider _background;

        public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, TextAlignment textAlignment, StringTrimming trimming,
            StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
        {
            _background = bbp;
            BorderColor = borderColor;
            ForeColor = foreColor;
            TextAlignment = textAlignment;
            Trimming = trimming;
            Hot = hot;
            Pressed = pressed;
            HotPressed = hotPressed;
            Disabled = disabled;
        }

        // A clone on every read, so changes to the result never reach the template.
        public BackgroundBrushProvider Background => _background?.Clone();
        public Color BackColor => _background != null ? _background.BackColor : Color.Transparent;
        public Color BorderColor { get; }
        public Color ForeColor { get; }
        public TextAlignment TextAlignment { get; }
        public StringTrimming Trimming { get; }
        public int Padding { get; }
        public int Margins { get; }
        public StyleTemplate Hot { get; }
        public StyleTemplate Pressed { get; }
        public StyleTemplate HotPressed { get; }
        public StyleTemplate Disabled { get; }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    // net48 has no nullable-analysis attributes; the compiler recognises this one by name.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    internal sealed class MaybeNullAttribute : Attribute
    {
    }
}

namespace C1.Win.Accordion
{
    /// <summary>
    /// Page expand/collapse animation; the control only knows it switched off.
    /// </summary>
    internal enum Animation
    {
        Off,
    }

    /// <summary>
    /// Specifies the visibility of the scroll bar for the accordion content.
    /// </summary>
    public enum ScrollBarVisibility
    {
        Auto,
    }
}

// Named by a using in AccordionPageView.cs; the designer classes of this namespace live in the design assembly.
namespace C1.Win.Accordion.Design
{
}

namespace C1.Win.Accordion
{
    /// <summary>
    /// Specifies how the content of a page is scrolled.
    /// </summary>
    public enum ScrollContent
    {
        Autosize,
    }
}

// Kept in this assembly: a C1.Win.Util namespace in C1.Framework would shadow other controls' Util namespaces.
namespace C1.Win.Util
{
    using C1.Framework;

    /// <summary>Scales style measures from 96 DPI to a device DPI.</summary>
    internal static class DpiHelper
    {
        public static Thickness ScaleToDPI(Thickness t, int dpi) =>
            dpi == 96 ? t : new Thickness(Scale(t.Left, dpi), Scale(t.Top, dpi), Scale(t.Right, dpi), Scale(t.Bottom, dpi));

        public static void ScaleToDPI(Style s, int dpi)
        {
            if (s == null || dpi == 96) return;
            s.Padding = ScaleToDPI(s.Padding, dpi);
            s.Margins = ScaleToDPI(s.Margins, dpi);
            s.Border = ScaleToDPI(s.Border, dpi);
        }

        private static int Scale(int v, int dpi) => (int)Math.Round(v * dpi / 96.0);
    }
}
