using System;
using System.ComponentModel;
using System.Drawing;
using C1.TalreNex.Serialization;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.Util.Licensing;

namespace C1.TalreNex
{
    /// <summary>
    /// Specifies the layout rules to use when computing page contents.
    /// </summary>
    /// <remarks>
    /// When you draw a document on a Windows Forms preview control, paper sequence and page
    /// orientation can affect the display significantly. 
    /// <para>Set the <b>PageLayoutKind</b> property to specify the page format rules to use.</para>
    /// </remarks>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum PageLayoutKindEnum
    {
        /// <summary>
        /// Pages should not inherit layout options from earlier sections.
        /// </summary>
        None = 0,
        /// <summary>
        /// Pages inherit any header and footer attributes from
        /// earlier sections in the layout.
        /// </summary>
        Default = 1,
        /// <summary>
        /// If the first page corresponds to the first page after a section
        /// or previous section layout, keep the page's earlier layout.
        /// </summary>
        /// <remarks>
        /// Otherwise, do not inherit any header and footer attributes
        /// from earlier sections in the layout.
        /// </remarks>
        FirstPage = 2,
        /// <summary>
        /// If the next page is the last logical page in the section,
        /// inherit any header and footer attributes from an earlier section in the layout.
        /// </summary>
        /// <remarks>
        /// Otherwise, do not inherit any header or footer attributes.
        /// </remarks>
        LastPage = 3,
        /// <summary>
        /// If a page goes on an even-numbered page, 
        /// inherit any header and footer attributes from an earlier
        /// section in the layout.
        /// </summary>
        /// <remarks>
        /// Otherwise, do not inherit any header or footer attributes.
        /// </remarks>
        EvenPages = 4,
        /// <summary>
        /// If a page goes on an odd-numbered page,
        /// inherit any header and footer attributes from an earlier
        /// section in the layout.
        /// </summary>
        /// <remarks>
        /// Otherwise, do not inherit any header or footer attributes.
        /// </remarks>
        OddPages = 5
    }
    /// <summary>
    /// Specifies the types of page numbering modes.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum PageNumberingChangeModeEnum
    {
        /// <summary>
        /// Set a specified number for the current page.
        /// </summary>
        Set,
        /// <summary>
        /// Specifies that the page number will be incremented
        /// </summary>
        Increment
    }
    /// <summary>
    /// Members take implicit values in declaration order, from Parent = 0 to PageIndex = 8, so
    /// inserting a member anywhere but the end renumbers every member after it. The type is hidden
    /// from IntelliSense but can still be used from code.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ReferenceEnum
    {
        /// <summary>
        /// Parent is 0, so a ReferenceEnum field that was never assigned reads as Parent.
        /// </summary>
        Parent,
        Next,
        Prev,
        Self,
        Name,
        /// <summary>
        /// Page (5) and PageIndex (8) are separate members with different values, so one cannot
        /// stand in for the other.
        /// </summary>
        Page,
        Column,
        Id,
        /// <summary>
        /// PageIndex is the last member, with value 8. A member added after it gets 9 and leaves
        /// the existing values unchanged.
        /// </summary>
        PageIndex
    }
    /// <summary>
    /// Specifies the possible page splitting behaviors for a section.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum SplitBehaviorEnum
    {
        /// <summary>
        /// The section does NOT break across pages.
        /// </summary>
        Never = 0,

        /// <summary>
        /// The section is split across pages only if it is larger than a page.
        /// </summary>
        SplitIfNeeded = 1,

        /// <summary>
        /// The section is split if occupies more than half the remaining space on a page.
        /// </summary>
        SplitIfLarge = 2,

        /// <summary>
        /// The section is always started on a new page.
        /// </summary>
        SplitNewPage = 3

    }
    /// <summary>
    /// Specifies the stacking rules for a section.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum StackingRulesEnum
    {
        /// <summary>
        /// The section stacks child elements from top to
        /// bottom. This is the default behavior.
        /// </summary>
        BlockTopToBottom = 0,
        
        /// <summary>
        /// The section stacks child elements from left to right.
        /// </summary>
        BlockLeftToRight = 1,

        /// <summary>
        /// The section stacks its child elements from left to right and lines up their baselines.
        /// </summary>
        InlineLeftToRight = 2,
    }
    /// <summary>
    /// Controls whether columns of a table are expanded so that their combined
    /// widths fill the width of the page or section.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum StretchColumnEnum
    {
        /// <summary>
        /// Follow the setting of the parent object.
        /// </summary>
        Default = 0,
        
        /// <summary>
        /// Specifies that columns are expanded to fill the horizontal space of the containing section.
        /// </summary>
        Yes = 1,
        /// <summary>
        /// Specifies that columns are not altered to fill the horizontal space of the containing section.
        /// </summary>
        No = 2,
        /// <summary>
        /// Specifies that columns are expanded to fill the horizontal
        /// space of the containing section, but only if the table is the last thing on the page.
        /// </summary>
        IfLastOnPage = 3
    }


    /// <summary>
    /// Controls the stretching of a table
    /// vertically so that the last row on the page or section is expanded downward.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum StretchRowEnum
    {
        /// <summary>
        /// Follow the setting of the parent object.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Stretch the table vertically so that the last row on the page or section is expanded downward.
        /// </summary>
        Yes = 1,
        /// <summary>
        /// Do not stretch the table vertically so that the last row on the page or section is expanded downward.
        /// </summary>
        No = 2,
        /// <summary>
        /// Stretch the table vertically so that the last row on the page or section is expanded downward, but only if the table is the last thing on the page.
        /// </summary>
        IfLastOnPage = 3
    }
    /// <summary>
    /// When the controls tries to stretch table columns to fill the page,
    /// the control can either stretch all of the columns in the table, or stretch the last
    /// column on each page.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum StretchTableEnum
    {
        /// <summary>
        /// No stretching.
        /// </summary>
        None = 0,
        /// <summary>
        /// Stretch all the row/columns on each page.
        /// </summary>
        AllVectors = 1,
        /// <summary>
        /// Stretch all the column/rows on each page.
        /// </summary>
        [Obsolete("Use AllVectors instead")]
        AllColumns = 1,
        /// <summary>
        /// Stretch only the last row/column on each page.
        /// </summary>
        LastVectorOnPage = 2,
        /// <summary>
        /// Stretch only the last column/row on each page.
        /// </summary>
        [Obsolete("Use LastVectorOnPage instead")]
        LastColumnOnPage = 2,
    }
    /// <summary>
    /// Specifies the tab alignment.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TabAlignmentEnum
    {
        /// <summary>
        /// The data is left-aligned at the tab stop.
        /// </summary>
        Left = 0,
        /// <summary>
        /// The data is centered at the tab stop.
        /// </summary>
        Center = 1,
        /// <summary>
        /// The data is right-aligned at the tab stop.
        /// </summary>
        Right = 2,
    }

    /// <summary>
    /// Specifies the footer options for table.
    /// </summary>
    [Flags]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TableFooterEnum
    {
        /// <summary>
        /// Table has no footers.
        /// </summary>
        None = 0,
        /// <summary>
        /// Repeat the footer on every page where the table appears.
        /// </summary>
        Page = 1,
        /// <summary>
        /// Repeat the footer on every column where the table appears.
        /// </summary>
        Column = 2,
        /// <summary>
        /// Repeat the footer on all pages and all columns.
        /// </summary>
        All = 3
    }
    /// <summary>
    /// Specifies the header options for table.
    /// </summary>
    [Flags]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TableHeaderEnum
    {
        /// <summary>
        /// Table has no headers.
        /// </summary>
        None = 0,
        /// <summary>
        /// Repeat the header on every page where the table appears.
        /// </summary>
        Page = 1,
        /// <summary>
        /// Repeat the header on every column where the table appears.
        /// </summary>
        Column = 2,
        /// <summary>
        /// Repeat the header on all pages and all columns.
        /// </summary>
        All = 3
    }
    /// <summary>
    /// Specifies the sizing types of the tables.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TableSizingModeEnum
    {
        /// <summary>
        /// Table adapts to its owner.
        /// </summary>
        Default = 0,
        /// <summary>
        /// All the rows/columns sizes are equal.
        /// </summary>
        Fixed = 1,
        /// <summary>
        /// Sizes are calculated based on their contents.
        /// </summary>
        Auto = 2,
    }
    /// <summary>
    /// Specifies the input object type for tag lists.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TagListInputParamsTypeEnum
    {
        /// <summary>
        /// ListBox control.
        /// </summary>
        ListBox,
        /// <summary>
        /// ComboBox control.
        /// </summary>
        ComboBox,

    }

    /// <summary>
    /// Specifies the control's own text position.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TextPositionEnum
    {
        /// <summary>
        /// The text has a normal position (not be lifted or lowered).
        /// </summary>
        Normal = 0,
        /// <summary>
        /// The text is lowered (like a subscript).
        /// </summary>
        Subscript = 1,
        /// <summary>
        /// The text is lifted (like a superscript).
        /// </summary>
        Superscript = 2
    }
    /// <summary>
    /// Specifies unknown, yes, or no.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ThreeStateEnum
    {
        /// <summary>
        /// Specifies that the state is not set.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Specifies that the state is true.
        /// </summary>
        True = 1,
        /// <summary>
        /// Specifies that the state is false.
        /// </summary>
        False = 2
    }
    /// <summary>
    /// Specifies the measurement unit types.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum UnitTypeEnum
    {
        /// <summary>
        /// Device units.
        /// </summary>
        Default,
        /// <summary>
        /// Document units (1/300 inch).
        /// </summary>
        Document,
        /// <summary>
        /// Inch units.
        /// </summary>
        Inch,
        /// <summary>
        /// Millimeter units.
        /// </summary>
        Mm,
        /// <summary>
        /// Pica units.
        /// </summary>
        Pica,
        /// <summary>
        /// Pixel units.
        /// </summary>
        Pixel,
        /// <summary>
        /// Point units.
        /// </summary>
        Point,
        /// <summary>
        /// 1/1440 of an inch.
        /// </summary>
        Twip,
        /// <summary>
        /// 1/100 of inches.
        /// </summary>
        InHs,
        /// <summary>
        /// 1/96 of inches.
        /// </summary>
        Display,
        /// <summary>
        /// Centimeter units.
        /// </summary>
        Cm,
        /// <summary>
        /// Size of em.
        /// </summary>
        Em,
        /// <summary>
        /// Size of Ex.
        /// </summary>
        Ex,
        /// <summary>
        /// Line spacing units - not implemented. Do not use.
        /// </summary>
        LineSpacing,        
    }
    /// <summary>
    /// Specifies visibility options.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum VisibilityEnum
    {
        /// <summary>
        /// The control is displayed.
        /// </summary>
        Visible = 0,
        /// <summary>
        /// The control is not displayed.
        /// </summary>
        Hidden = 1,
        /// <summary>
        /// The control is collapsed.
        /// </summary>
        Collapse = 2
    }
    /// <summary>
    /// Specifies the wordwrapping modes.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum WordWrapMode
    {
        /// <summary>
        /// Normal word wrapping mode.
        /// </summary>
        Normal,
        /// <summary>
        /// When a long line of text reaches the edge of the page,
        /// it is allowed to split in-between to avoid overflowing the page margins.
        /// </summary>
        BreakWord
    }
}
