/*
 * Holds the icon templates the grid draws its glyphs from, as a static catalog. Each property is
 * initialized once with a C1IconTemplate that wraps a factory lambda. Most lambdas build a
 * C1PathIcon with its own string key, path data from the C1IconTemplate member of the same name
 * and a size in pixels. The two triangle icons come from predefined triangle templates, and
 * ErrorInfo is a composite of two path icons. The private setters mean only this class can replace
 * a template.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;
using C1.Framework;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexGrid
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class IconTemplate
    {
        /// <summary>
        /// Built from the shared north and south triangle templates at 9 by 5 pixels.
        /// </summary>
        public static C1IconTemplate Ascending { get; private set; } =
            new C1IconTemplate(() => C1IconTemplate.TriangleNorth.CreateIcon(new Size(9, 5)));
        public static C1IconTemplate Descending { get; private set; } =
            new C1IconTemplate(() => C1IconTemplate.TriangleSouth.CreateIcon(new Size(9, 5)));
        /// <summary>
        /// Checked, Unchecked and Grayed share a 13 by 13 size, so all three states fill the same
        /// box, and each turns smoothing off.
        /// </summary>
        public static C1IconTemplate Checked { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Checked")
            {
                Data = C1IconTemplate.Checked,
                Size = new Size(13, 13),
                AllowSmoothing = false, // GH192332
            });
        public static C1IconTemplate Unchecked { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Unchecked")
            {
                Data = C1IconTemplate.Unchecked,
                Size = new Size(13, 13),
                AllowSmoothing = false, // GH192332
            });
        public static C1IconTemplate Grayed { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Grayed")
            {
                Data = C1IconTemplate.Grayed,
                Size = new Size(13, 13),
                AllowSmoothing = false, // GH192332
            });
        // Used in TreeNode
        public static C1IconTemplate Collapsed { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Collapsed")
            {
                Data = C1IconTemplate.Collapsed,
                Size = new Size(9, 9),
                AllowSmoothing = false, // GH192332
            });
        // Used in TreeNode
        public static C1IconTemplate Expanded { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Expanded")
            {
                Data = C1IconTemplate.Expanded,
                Size = new Size(9, 9),
                AllowSmoothing = false, // GH192332
            });
        /// <summary>
        /// DBCursor and DBAdd have the same 9-pixel height but differ in width (10 and 11 pixels).
        /// DBAdd leaves AllowSmoothing at its default.
        /// </summary>
        public static C1IconTemplate DBCursor { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_DBCursor")
            {
                Data = C1IconTemplate.DBCursor,
                Size = new Size(10, 9),
                AllowSmoothing = false, // GH192332
            });
        public static C1IconTemplate DBAdd { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_DBAdd")
            {
                Data = C1IconTemplate.DBAdd,
                Size = new Size(11, 9),
            });
        /// <summary>
        /// Combines two path icons under one key: a red circle filling 12 by 12, listed first, then
        /// a white mark one pixel shorter.
        /// </summary>
        public static C1IconTemplate ErrorInfo { get; private set; } =
            new C1IconTemplate(() =>
            {
                return new C1CompositeIcon
                {
                    Key = "C1IconTemplate_ErrorInfo",
                    Size = new Size(12, 12),
                    Icons =
                    {
                        new C1PathIcon("C1IconTemplate_ErrorInfoCircle")
                        {
                            Data = C1IconTemplate.ErrorInfoCircle,
                            Size = new Size(12, 12),
                            Color = Color.Red
                        },
                        new C1PathIcon("C1IconTemplate_ErrorInfoMark")
                        {
                            Data = C1IconTemplate.ErrorInfoMark,
                            Size = new Size(12, 11),
                            Color = Color.White
                        }
                    }
                };
            });
        /// <summary>
        /// FilterEditor and FilteredColumn share the 19 by 13 size, and both turn smoothing off.
        /// </summary>
        public static C1IconTemplate FilterEditor { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_FilterEditor")
            {
                Data = C1IconTemplate.FilterEditor,
                Size = new Size(19, 13),
                AllowSmoothing = false, // GH192332
            });
        public static C1IconTemplate FilteredColumn { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_FilteredColumn")
            {
                Data = C1IconTemplate.FilteredColumn,
                Size = new Size(19, 13),
                AllowSmoothing = false, // GH192332
            });
        /// <summary>
        /// One pixel shorter than the two filter icons and, unlike them, leaves AllowSmoothing at
        /// its default.
        /// </summary>
        public static C1IconTemplate ExpressionEditor { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ExpressionEditor")
            {
                Data = C1IconTemplate.ExpressionEditor,
                Size = new Size(19, 12),
            });
        /// <summary>
        /// DetailExpanded and DetailCollapsed use the same 9 by 9 size as the tree Collapsed and
        /// Expanded icons.
        /// </summary>
        public static C1IconTemplate DetailExpanded { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_DetailExpanded")
            {
                Data = C1IconTemplate.DetailExpanded,
                Size = new Size(9, 9),
                AllowSmoothing = false, // GH192332
            });
        public static C1IconTemplate DetailCollapsed { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_DetailCollapsed")
            {
                Data = C1IconTemplate.DetailCollapsed,
                Size = new Size(9, 9),
                AllowSmoothing = false, // GH192332
            });
        /// <summary>
        /// Pin and Unpin turn smoothing on explicitly; Unpin is one pixel taller at 17 by 15.
        /// </summary>
        public static C1IconTemplate Pin { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Pin")
            {
                Data = C1IconTemplate.Pin,
                Size = new Size(17, 14),
                AllowSmoothing = true,
            });
        public static C1IconTemplate Unpin { get; private set; } =
            new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Unpin")
            {
                Data = C1IconTemplate.Unpin,
                Size = new Size(17, 15),
                AllowSmoothing = true,
            });
    }
}
