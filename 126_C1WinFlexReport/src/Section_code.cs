using System;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.Interop;
using C1.Win.Localization;

using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Specifies the type of the section.
    /// </summary>
    /// <remarks>
    /// By default, if a section type is unspecified, it is set to Undefined.
    /// Predefined section types include:
    /// <para/>- Undefined: type of the section is not specified. Undefined sections do not render, but can be used for printing notes for report author. Notes are not visible in the preview.
    /// <para/>- Header
    /// <para/>- Footer
    /// <para/>- PageHeader
    /// <para/>- PageFooter
    /// <para/>- Detail
    /// <para/>- GroupHeader
    /// <para/>- GroupFooter
    /// </remarks>
    public enum SectionTypeEnum
    {
        /// <summary>
        /// Section of undefined type.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Report header (single occurrence, which indicates the beginning of the report).
        /// </summary>
        Header = 1,
        /// <summary>
        /// Report footer (single occurrence, which indicates the end of the report).
        /// </summary>
        Footer = 2,
        /// <summary>
        /// Page header (prints one time at the top of every page).
        /// </summary>
        PageHeader = 3,
        /// <summary>
        /// Page footer (prints one time at the bottom of every page).
        /// </summary>
        PageFooter = 4,
        /// <summary>
        /// Detail section (the meat of the report).
        /// </summary>
        Detail = 8,
        /// <summary>
        /// Group header (reprints each time grouping changes).
        /// </summary>
        GroupHeader = 16,
        /// <summary>
        /// Group footer (reprints at the end of each group).
        /// </summary>
        GroupFooter = 32,
    }

    /// <summary>
    /// Determines whether page breaks should be inserted before or after this section.
    /// </summary>
    public enum ForcePageBreakEnum
    {
        /// <summary>
        /// No page breaks.
        /// </summary>
        None = 0,
        /// <summary>
        /// Page break before this section.
        /// </summary>
        Before = 1,
        /// <summary>
        /// Page break after this section.
        /// </summary>
        After = 2,
        /// <summary>
        /// Page breaks both before and after this section.
        /// </summary>
        Both = 3,
    }

    /// <summary>
    /// Determines how the section behaves when it is too high to fit in the remaining vertical space of the page.
    /// </summary>
    public enum SplitBehavior
    {
        /// <summary>
        /// Moves the whole section to the next page.
        /// </summary>
        KeepTogether = 2,

        /// <summary>
        /// Renders as much as possible, moving the rest to the next page.
        /// </summary>
        SplitIfNeeded = 1,
    }
}

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Specifies flags that determine whether the height of the section can changes depending on its content.
    /// </summary>
    [Flags()]
    public enum AutoSizeBehavior
    {
	    /// <summary>
	    /// Allows the section height to grow if the contents of the section is too big.
	    /// </summary>
	    /// <remarks>If false, then the section stays the same size despite its content. 
	    /// </remarks>
	    CanGrow = 1,
	    /// <summary>
	    /// Allows the section height to shrink if the contents of the section is smaller than reserved space.
	    /// </summary>
	    /// <remarks>If false, then the section stays the same size despite its content. 
	    /// </remarks>
	    CanShrink = 2
    }
}

namespace C1.Win.FlexReport
{
    /// <summary>
    /// The description is looked up by key in DesignStrings. The text passed in is the fallback
    /// when no entry is found.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>
    /// The category name is looked up in DesignStrings in the same way, so the designer shows
    /// localized category names.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }
}
