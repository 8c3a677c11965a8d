// Types of C1.Win.Accordion that no part holds, written from their callers in src/.
using System;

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
