/*
 * Static helpers for a theme editor's WinForms UI. They search control trees, build C1SuperTooltip
 * markup with image previews, turn display names into identifier-style names and keep names unique
 * among a ThemeItem's children. They also reduce ThemeItem selections to top-level parents and
 * convert numbers, colors and fonts to and from text. Preview tooltips draw a color or background
 * into a metafile through DrawColorMark or DrawBackground, then pass it to SetTooltip, which
 * stores it in the tooltip's image list under a key from the shared _tooltipImageKey counter. Each
 * tooltip holds one image at a time, because the image list is cleared before every add.
 */
namespace GardeRel.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using C1.Win.SuperTooltip;
    using GardeRel.Classes;
    using Strings = GardeRel.Strings;
    using System.IO;
    using System.Windows.Forms;
    using C1.Win.Themes;
    using C1.Util.Win;
    using System.Drawing.Imaging;
    using ThemeValueUtils = C1.Win.Themes.Utils.Utils;
    using System.Reflection;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Text;

    #region Utils
    /// <summary>
    /// Every member is static; the mutable shared state is the tooltip image key counter and the
    /// public caption fields.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// An item is hidden when its own Hidden flag is set, or when it is a ProductPropBag whose
        /// Name is in HiddenControls, whatever its flag says.
        /// </summary>
        public static bool IsHidden(ThemeItem ti)
        {
            // Hide C1Ribbon theming data
            if (ti is ProductPropBag &&
                HiddenControls != null &&
                HiddenControls.Contains(ti.Name))
            {
                return true;
            }

            return ti.Hidden;
        }

        /// <summary>
        /// A new list is built on every read, so it is never null and no caller can change the set
        /// seen by later calls.
        /// </summary>
        private static List<string> HiddenControls
        {
            get
            {
                return new List<string>() {
                    "C1Ribbon"
                };
            }
        }

        /// <summary>
        /// The walk up the Parent chain starts with the control itself, so a control that already
        /// is a T is returned as is. It yields null when no ancestor matches or control is null.
        /// </summary>
        public static T GetParentOfType<T>(Control control)
            where T : class
        {
            while (control != null && control is not T)
            {
                control = control.Parent;
            }
            return control as T;
        }

        /// <summary>
        /// Depth-first search of the whole subtree below control for the control that owns
        /// childHandle; control itself is never matched. Handles are compared only on children
        /// whose handle already exists, because reading Handle would create one. Children without a
        /// handle are still searched.
        /// </summary>
        public static Control FindChildControl(Control control, IntPtr childHandle)
        {
            if (!control.HasChildren)
            {
                return null;
            }
            for (int i = 0; i < control.Controls.Count; i++)
            {
                Control child = control.Controls[i];
                if (child.IsHandleCreated && child.Handle == childHandle)
                {
                    return control.Controls[i];
                }
                // The child didn't match, so its own descendants are searched before the next
                // sibling.
                Control control2 = FindChildControl(child, childHandle);
                if (control2 != null)
                {
                    return control2;
                }
            }
            return null;
        }

        /// <summary>
        /// x and y are screen coordinates. The result is the deepest control in the tree whose
        /// screen rectangle holds the point, or null when control itself doesn't hold it. Example:
        /// a panel holding a button under the point passes its own check, the recursion finds the
        /// button, and the button is returned rather than the panel.
        /// </summary>
        public static Control FindControl(Control control, int x, int y)
        {
            Rectangle rect = new Rectangle(0, 0, control.Width, control.Height);
            if (!control.RectangleToScreen(rect).Contains(x, y))
            {
                return null;
            }

            if (control.HasChildren)
            {
                // Children are tried in Controls order and the first hit wins, so among
                // overlapping siblings the one with the lower index is picked.
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    Control control2 = FindControl(control.Controls[i], x, y);
                    if (control2 != null)
                    {
                        return control2;
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// c_MaxTooltipImageWidth caps the width the short SetTooltip overload shows. The
        /// background and color sizes set the metafile frames drawn for those previews.
        /// </summary>
        private const int c_MaxTooltipImageWidth = 200;
        private const int c_MaxTooltipImageHeight = 150;
        private const int c_TooltipBackgroundWidth = 200;
        private const int c_TooltipBackgroundHeight = 100;
        private const int c_TooltipColorWidth = 200;
        private const int c_TooltipColorHeight = 100;

        /// <summary>
        /// Counter that gives each image added to a tooltip a fresh key. It is shared through
        /// TooltipImageKey with SetValueStateTooltip.
        /// </summary>
        private static int _tooltipImageKey = 0;

        /// <summary>
        /// Assembly that GetImage searches when it is given none.
        /// </summary>
        public static readonly Assembly GardeRelAssembly = typeof(DesignerData).Assembly;
        /// <summary>
        /// These captions are read from Strings once, when the class is first used.
        /// EmptyColorCaption is the fallback wherever a method gets a null or empty empty-color
        /// caption.
        /// </summary>
        public static string TransparentColorCaption = Strings.TransparentColor;
        public static string EmptyColorCaption = Strings.EmptyColor;
        private static string BackgroundNotCompletelyDefined = Strings.BackgroundNotCompletelyDefined;

        /// <summary>
        /// Renders the color swatch into a 200 by 100 pixel EMF+ metafile and installs that as the
        /// control's tooltip image. The screen device context serves as the metafile's reference
        /// device and is released once the metafile exists.
        /// </summary>
        public static void SetColorTooltip(C1SuperTooltip tooltip, Control control, Color color)
        {
            IntPtr dc = Win32.GetDC(IntPtr.Zero);
            Rectangle r = new(0, 0, c_TooltipColorWidth, c_TooltipColorHeight);
            System.Drawing.Imaging.Metafile mf = new(dc, r, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
            Win32.ReleaseDC(IntPtr.Zero, dc);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(mf))
            {
                using (SolidBrush b = new(color))
                {
                    // With showBorder true the swatch gets the dark gray and white frame, and
                    // empty or transparent colors get their special marks instead of a plain fill.
                    Utils.DrawColorMark(g, color, true, r);
                }
            }
            Utils.SetTooltip(tooltip, control, null, mf, c_TooltipColorWidth, c_TooltipColorHeight);
        }

        /// <summary>
        /// Uses the same metafile approach as SetColorTooltip, but the preview comes from
        /// DrawBackground. A null background removes the control's tooltip and the images instead.
        /// </summary>
        public static void SetBackgroundTooltip(C1SuperTooltip tooltip, Control control, ThemeBackground themeBackground)
        {
            if (themeBackground != null)
            {
                IntPtr dc = Win32.GetDC(IntPtr.Zero);
                Rectangle r = new(0, 0, c_TooltipBackgroundWidth, c_TooltipBackgroundHeight);
                System.Drawing.Imaging.Metafile mf = new(dc, r, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
                Win32.ReleaseDC(IntPtr.Zero, dc);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(mf))
                {
                    // When DrawBackground finds no brush it draws nothing, and the tooltip shows
                    // an empty frame.
                    Utils.DrawBackground(g, themeBackground, r);
                }
                Utils.SetTooltip(tooltip, control, null, mf, c_TooltipBackgroundWidth, c_TooltipBackgroundHeight);
            }
            else
            {
                tooltip.Images.Clear();
                tooltip.SetToolTip(control, null);
            }
        }

        /// <summary>
        /// Supertooltip for ValueState
        /// </summary>
        public static void SetValueStateTooltip(Control control, C1SuperTooltip tooltip, Image image, string text)
        {
            // The previous tooltip and all images are dropped first, so a null image with empty
            // text leaves the control with no tooltip.
            tooltip.Images.Clear();
            tooltip.SetToolTip(control, null);
            if (image != null || !string.IsNullOrEmpty(text))
            {
                if (image != null)
                {
                    tooltip.Images.Add(TooltipImageKey.ToString(), image);
                    tooltip.SetToolTip(control,
                        string.Format("<table><tr><td style=\"padding-right: 4px;\"><img src='res://{0}'></td><td>{1}</td></tr></table>",
                            TooltipImageKey, text));
                    TooltipImageKey++;
                }
                else
                {
                    tooltip.SetToolTip(control, string.Format("<table><tr><td>{0}</td></tr></table>", text));
                }
            }
        }

        /// <summary>
        /// Uses the default limits of 200 pixels wide and 100 high.
        /// </summary>
        public static void SetTooltip(C1SuperTooltip tooltip, Control control, string caption, Image image)
        {
            Utils.SetTooltip(tooltip, control, caption, image, c_MaxTooltipImageWidth, c_TooltipBackgroundHeight);
        }

        /// <summary>
        /// Builds table markup with an optional caption row and an optional image row. An image
        /// larger than maxWidth or maxHeight is scaled by one factor, which keeps its aspect ratio.
        /// Example: a 400 by 100 image with limits 200 and 100 gives delta = max(2, 1) = 2 and is
        /// shown at 200 by 50. Smaller images are shown at their own size.
        /// </summary>
        public static void SetTooltip(C1SuperTooltip tooltip, Control control, string caption, Image image, int maxWidth, int maxHeight)
        {
            StringBuilder sb = new("<table>");
            if (!string.IsNullOrEmpty(caption))
            {
                sb.Append(string.Format("<tr><td>{0}</td></tr>", caption));
            }
            if (image != null)
            {
                // The list is emptied before adding, so afterwards it holds only this image.
                tooltip.Images.Clear();
                tooltip.Images.Add(_tooltipImageKey.ToString(), image);
                int width = image.Width;
                int height = image.Height;
                if (width > maxWidth ||
                    height > maxHeight)
                {
                    double delta = Math.Max((double)width / maxWidth, (double)height / maxHeight);
                    sb.Append(string.Format("<tr><td><img width=\"{0}\" height=\"{1}\" src='res://{2}'></td></tr>",
                        (int)(width / delta), (int)(height / delta), _tooltipImageKey));
                    _tooltipImageKey++;
                }
                else
                {
                    sb.Append(string.Format("<tr><td><img src='res://{1}'></td></tr>", string.Empty,
                        _tooltipImageKey));
                    _tooltipImageKey++;
                }
            }
            // With no caption and no image the result is an empty table, and that is still set as
            // the tooltip.
            sb.Append("</table>");
            tooltip.SetToolTip(control, sb.ToString());
        }

        public static void SetTooltip(C1SuperTooltip tooltip, Control control, string caption, string text)
        {
        }

        /// <summary>
        /// The walk starts at control's parent, so a control is never reported as its own parent.
        /// The result is true when parent is any ancestor, however far up.
        /// </summary>
        public static bool IsParentFor(Control parent, Control control)
        {
            control = control.Parent;
            while (control != null && control != parent)
            {
                control = control.Parent;
            }
            return control == parent;
        }

        private const string c_DefProp = "Prop";
        /// <summary>
        /// Fallback text that CheckDisplayName and CheckName use when given an empty name.
        /// </summary>
        private const string c_DefDisplayName = "Prop";

        /// <summary>
        /// Turns free text into an identifier-style name. Letters, digits and underscores are kept.
        /// Spaces are dropped and capitalize the next kept character, and any other character is
        /// dropped without capitalizing. A leading character that isn't a letter or underscore gets
        /// an underscore in front. Example: "3d back color" gives "_3dBackColor", while "a-b" gives
        /// "ab".
        /// </summary>
        public static string NameFromDisplayName(string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return string.Empty;
            }

            StringBuilder sb = new();
            // The check looks at the raw first character, so a leading space also adds an
            // underscore: " x" becomes "_X".
            if (!char.IsLetter(displayName[0]) && displayName[0] != '_')
            {
                sb.Append("_");
            }

            // A run of several spaces leaves the flag set, so "a  b" still gives "aB".
            bool spaceState = false;
            for (int i = 0; i < displayName.Length; i++)
            {
                if (char.IsLetterOrDigit(displayName[i]) || displayName[i] == '_')
                {
                    if (spaceState)
                    {
                        sb.Append(char.ToUpper(displayName[i]));
                    }
                    else
                    {
                        sb.Append(displayName[i]);
                    }
                    spaceState = false;
                }
                else
                {
                    if (displayName[i] == ' ')
                    {
                        spaceState = true;
                    }
                    else
                    {
                        spaceState = false;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Inserts a space before every uppercase character except the first, so "BackColor"
        /// becomes "Back Color" and "ABC" becomes "A B C". Existing spaces are kept as well, so
        /// this is not an exact inverse of NameFromDisplayName.
        /// </summary>
        public static string DisplayNameFromName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            StringBuilder sb = new();
            for (int i = 0; i < name.Length; i++)
            {
                if (i == 0)
                {
                    sb.Append(name[i]);
                }
                else if (char.IsUpper(name[i]))
                {
                    sb.Append(" ");
                    sb.Append(name[i]);
                }
                else
                {
                    sb.Append(name[i]);
                }
            }
            return sb.ToString();
        }

        // only first-level 'parents' are returned
        public static List<ThemeItem> SelectTopParents(IList<ThemeItem> list)
        {
            // Keeps, in list order, each non-null item for which IsChildFor is false against every
            // other non-null entry; the input list is not changed. Duplicate entries of one item
            // both survive, because an item is never tested against itself.
            List<ThemeItem> result = new();
            foreach (ThemeItem themeItem in list)
            {
                if (themeItem != null && IndexOfThemeItemParent(list, themeItem) == -1)
                {
                    result.Add(themeItem);
                }
            }
            return result;
        }

        // only first-level 'parents' are returned
        // returned array is ordered by parents and children
        public static void SelectTopParents2(List<ThemeItem> list)
        {
            // Works in place from the end backwards, so removing index i never shifts entries
            // still to be visited. An entry survives only if no earlier non-null entry equals it
            // or is its parent per IsChildFor; null entries and later duplicates are removed. Only
            // earlier entries are checked, so a child placed before its parent is kept. Example:
            // with B unrelated to A, [A, A's child, B, A] leaves [A, B].
            for (int i = list.Count - 1; i >= 0; i--)
            {
                ThemeItem ti = list[i];
                if (ti != null)
                {
                    int j;
                    // The empty loop body only advances j, until it reaches an earlier entry that
                    // equals ti or contains it, or until it reaches i.
                    for (j = 0; j < i &&
                        (list[j] == null ||
                        list[j] != ti && !ti.IsChildFor(list[j])); j++) { }
                    if (j >= i)
                    {
                        continue;
                    }
                }
                // Reached both for null entries and for entries covered by an earlier one.
                list.RemoveAt(i);
            }
        }

        // if themeItem is a child of any item of the list, returns the parent index
        public static int IndexOfThemeItem(IList<ThemeItem> list, ThemeItem themeItem)
        {
            // Unlike IndexOfThemeItemParent, an entry that is the item itself also counts. The
            // first matching index is returned, or -1; themeItem must not be null.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (themeItem == list[i] || themeItem.IsChildFor(list[i]))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        // if themeItem has a parent in the list, returns the parent index
        public static int IndexOfThemeItemParent(IList<ThemeItem> list, ThemeItem themeItem)
        {
            // The item's own entries are skipped, so an item with no parent in the list gets -1
            // even when it appears in it; SelectTopParents keeps such items.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && themeItem != list[i] && themeItem.IsChildFor(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        public static string GetItemDescription(ThemeItem themeItem)
        {
            return themeItem.Description;
        }

        /// <summary>
        /// Falls back to Name when DisplayName is null or empty.
        /// </summary>
        public static string GetItemDisplayName(ThemeItem themeItem)
        {
            if (!string.IsNullOrEmpty(themeItem.DisplayName))
            {
                return themeItem.DisplayName;
            }
            return themeItem.Name;
        }

        /// <summary>
        /// Builds a backslash-separated path from just below the root down to the item. The root,
        /// the ancestor whose Parent is null, is left out. Example: for root &gt; A &gt; B &gt; C,
        /// calling with C gives "A\B\C", and an item directly under the root gives only its own
        /// name.
        /// </summary>
        public static string GetItemFullDisplayName(ThemeItem themeItem)
        {
            StringBuilder sb = new(GetItemDisplayName(themeItem));
            while (true)
            {
                themeItem = themeItem.Parent;
                if (themeItem == null || themeItem.Parent == null)
                {
                    break;
                }
                sb.Insert(0, "\\");
                sb.Insert(0, GetItemDisplayName(themeItem));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Compares with string.Compare, which is case-sensitive and culture-aware, against each
        /// item's display name as GetItemDisplayName gives it. The first match wins.
        /// </summary>
        public static ThemeItem FindThemeItemByDisplayName(ThemeItemCollection tic, string displayName)
        {
            foreach (ThemeItem ti in tic)
            {
                if (string.Compare(GetItemDisplayName(ti), displayName) == 0)
                {
                    return ti;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns displayName unchanged when no child of parent shows it; otherwise it adds or
        /// raises a trailing number until the name is free. Example: if "Item9" is taken, the
        /// prefix is "Item" with j = 9, so "Item10" is tried next; a taken "Prop" starts at
        /// "Prop1". An empty name becomes "Prop" first, and parent must not be null.
        /// </summary>
        public static string CheckDisplayName(ThemeItem parent, string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = c_DefDisplayName;
            }
            if (!parent.HasChildren || FindThemeItemByDisplayName(parent.Children, displayName) == null)
            {
                return displayName;
            }
            // i ends on the last non-digit character. It becomes -1 when the whole name is digits,
            // so the prefix is empty and a taken "12" moves on to "13".
            int i = displayName.Length - 1;
            while (i >= 0 && char.IsDigit(displayName, i))
            {
                i--;
            }
            // With no trailing digits, i is still the last index and counting starts from 0.
            // Leading zeros are lost, so a taken "Item09" is followed by "Item10". int.Parse
            // throws OverflowException for trailing digits beyond the int range.
            int j = i == displayName.Length - 1 ? 0 : int.Parse(displayName[(i + 1)..]);
            string prefix = displayName.Substring(0, i + 1);
            do
            {
                j++;
            } while (FindThemeItemByDisplayName(parent.Children, prefix + j.ToString()) != null);
            return prefix + j.ToString();
        }

        /// <summary>
        /// Uses the same numbering scheme as CheckDisplayName, but tests parent.Children.Contains
        /// with the name itself. A null parent is accepted, and the name is then returned as is.
        /// </summary>
        public static string CheckName(ThemeItem parent, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = c_DefDisplayName;
            }
            if (parent == null || !parent.HasChildren ||
                !parent.Children.Contains(name))
            {
                return name;
            }
            int i = name.Length - 1;
            while (i >= 0 && char.IsDigit(name, i))
            {
                i--;
            }
            int j = i == name.Length - 1 ? 0 : int.Parse(name[(i + 1)..]);
            string prefix = name.Substring(0, i + 1);
            do
            {
                j++;
            } while (parent.Children.Contains(prefix + j.ToString()));
            return prefix + j.ToString();
        }

        #region Resources
        /// <summary>
        /// Looks up a manifest resource by its full name in the given assembly, or in this
        /// program's assembly when assembly is null. It returns null when the resource doesn't
        /// exist, and Image.FromStream throws when the data isn't a readable image.
        /// </summary>
        public static Image GetImage(Assembly assembly, string resourceName)
        {
            if (assembly == null)
            {
                assembly = GardeRelAssembly;
            }
            Stream s = assembly.GetManifestResourceStream(resourceName);
            if (s == null)
            {
                return null;
            }
            else
            {
                return Image.FromStream(s);
            }
        }

        public static Image GetImage(string resourceName)
        {
            return Utils.GetImage(null, resourceName);
        }
        #endregion

        #region Messages
        /// <summary>
        /// message always goes through string.Format with args, so literal braces in it must be
        /// doubled even when no args are given. The box caption is Strings.ApplicationCaption.
        /// </summary>
        public static DialogResult MMessage(IWin32Window owner, string message, MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args)
        {
            return MessageBox.Show(owner, string.Format(message, args), Strings.ApplicationCaption, buttons, icon);
        }

        public static void MError(IWin32Window owner, string message, params object[] args)
        {
            Utils.MMessage(owner, message, MessageBoxButtons.OK, MessageBoxIcon.Error, args);
        }
        #endregion

        /// <summary>
        /// Returns a new dialog that hasn't been shown. Strings.ThemeDialogFilter gets the two
        /// theme extensions as format arguments 0 and 1.
        /// </summary>
        public static OpenFileDialog CreateThemeOpenDialog()
        {
            OpenFileDialog d = new();
            d.Title = Strings.OpenThemeDialogCaption;
            d.DefaultExt = "c1themez";
            d.Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez");
            return d;
        }

        /// <summary>
        /// Returns whether value has integer type (byte, short, int, long, uint, ushort, ulong)
        /// </summary>
        public static bool IsIntType(Type type)
        {
            return type == typeof(byte) || type == typeof(int) || type == typeof(short) || type == typeof(int) || type == typeof(long) ||
                type == typeof(uint) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong);
        }

        /// <summary>
        /// Returns whether object is one of integer types (byte, short, int, long, uint, ushort, ulong) or decimal, float, double
        /// </summary>
        public static bool IsNumber(object obj)
        {
            // Only boxed values of these exact types pass; null and char give false.
            return obj is byte || obj is int || obj is short || obj is int || obj is long ||
                obj is uint || obj is ushort || obj is uint || obj is ulong ||
                obj is decimal || obj is float || obj is double;
        }

        /// <summary>
        /// Converts object to decimal (object shoud be of byte, short, int, long, uint, ushort, ulong,
        ///    decimal, float or double)
        /// </summary>
        public static decimal AsDecimal(object obj)
        {
            // Each branch unboxes to the exact type before widening, because unboxing to any other
            // type throws. float and double use the explicit decimal conversion, which throws
            // OverflowException for NaN, infinities and values beyond the decimal range. Any other
            // type, including null, ends in InvalidCastException.
            if (obj is byte)
            {
                return (byte)obj;
            }
            else if (obj is int)
            {
                return (int)obj;
            }
            else if (obj is short)
            {
                return (short)obj;
            }
            else if (obj is int)
            {
                return (int)obj;
            }
            else if (obj is long)
            {
                return (long)obj;
            }
            else if (obj is uint)
            {
                return (uint)obj;
            }
            else if (obj is ushort)
            {
                return (ushort)obj;
            }
            else if (obj is uint)
            {
                return (uint)obj;
            }
            else if (obj is ulong)
            {
                return (ulong)obj;
            }
            else if (obj is decimal)
            {
                return (decimal)obj;
            }
            else if (obj is float)
            {
                return (decimal)(float)obj;
            }
            else if (obj is double)
            {
                return (decimal)(double)obj;
            }
            throw new InvalidCastException();
        }

        /// <summary>
        /// Converts object to double (object shoud be of byte, short, int, long, uint, ushort, ulong,
        ///    decimal, float or double)
        /// </summary>
        public static double AsNumber(object obj)
        {
            // Uses the same dispatch as AsDecimal, but converts to double. Large long, ulong and
            // decimal values can lose precision, and the only exception thrown is
            // InvalidCastException for other types or null.
            if (obj is byte)
            {
                return (byte)obj;
            }
            else if (obj is int)
            {
                return (int)obj;
            }
            else if (obj is short)
            {
                return (short)obj;
            }
            else if (obj is int)
            {
                return (int)obj;
            }
            else if (obj is long)
            {
                return (long)obj;
            }
            else if (obj is uint)
            {
                return (uint)obj;
            }
            else if (obj is ushort)
            {
                return (ushort)obj;
            }
            else if (obj is uint)
            {
                return (uint)obj;
            }
            else if (obj is ulong)
            {
                return (ulong)obj;
            }
            else if (obj is decimal)
            {
                return (double)(decimal)obj;
            }
            else if (obj is float)
            {
                return (float)obj;
            }
            else if (obj is double)
            {
                return (double)obj;
            }
            throw new InvalidCastException();
        }

        /// <summary>
        /// An empty color gives the caption, a named color its name, an opaque color "R; G; B" and
        /// a translucent one "A; R; G; B". Example: Color.FromArgb(128, 255, 0, 0) gives "128; 255;
        /// 0; 0", which TryParseColorFromDisplayText reads back.
        /// </summary>
        public static string GetColorDisplayText(Color c, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = EmptyColorCaption;
            }
            if (c.IsEmpty)
            {
                return emptyColorCaption;
            }
            else if (c.IsNamedColor)
            {
                return c.Name;
            }
            else if (c.A == 255)
            {
                return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            }
            return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Accepts the empty-color caption and several text forms: "#RRGGBB" or "#AARRGGBB"; "0x"
        /// with three or four hex pairs; a decimal Win32 color value; a KnownColor name; or decimal
        /// "R; G; B" or "A; R; G; B". value is Color.Empty whenever false is returned. s must not
        /// be null, since it is trimmed.
        /// </summary>
        public static bool TryParseColorFromDisplayText(string s, string emptyColorCaption, out Color value)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = EmptyColorCaption;
            }
            value = Color.Empty;
            // The caption is matched exactly and before trimming, so the caption with extra spaces
            // falls through to the other forms.
            if (s == emptyColorCaption)
            {
                return true;
            }
            //(or #AARRGGBB or 0xAARRGGBB hex number) or it's integer color representation
            s = s.Trim();
            int offset, alpha, red, green, blue;
            if (s.StartsWith("#"))
            {
                // Example: "#80FF0000" is 9 characters long, so alpha = 0x80 = 128, then red 255,
                // green 0 and blue 0.
                if (s.Length != 7 && s.Length != 9)
                {
                    return false;
                }
                offset = 1;
                if (s.Length == 9)
                {
                    if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha))
                    {
                        return false;
                    }
                    offset += 2;
                }
                else
                {
                    alpha = 255;
                }
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red))
                {
                    return false;
                }
                offset += 2;
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green))
                {
                    return false;
                }
                offset += 2;
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
                {
                    return false;
                }
                value = Color.FromArgb(alpha, red, green, blue);
                return true;
            }
            else if (s.StartsWith("0x"))
            {
                // After the optional alpha pair, the pairs are read as blue, green and red, the
                // Win32 COLORREF byte order. So "0x0000FF" gives opaque red.
                if (s.Length != 8 && s.Length != 10)
                {
                    return false;
                }
                offset = 2;
                if (s.Length == 10)
                {
                    if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha))
                    {
                        return false;
                    }
                    offset += 2;
                }
                else
                {
                    alpha = 255;
                }
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
                {
                    return false;
                }
                offset += 2;
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green))
                {
                    return false;
                }
                offset += 2;
                if (!int.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red))
                {
                    return false;
                }
                value = Color.FromArgb(alpha, red, green, blue);
                return true;
            }
            int n;
            // This parse uses the current culture; FromWin32 reads n with red in the low byte,
            // like the 0x form.
            if (int.TryParse(s, out n))
            {
                value = System.Drawing.ColorTranslator.FromWin32(n);
                return true;
            }
            // alpha; red; green; blue
            // or known color, or "" empty color
            string[] colors = s.Split(';');
            // A single part means s held no ';'. An empty string fails, and anything else must
            // name a KnownColor, ignoring case; Enum.Parse throwing on an unknown name becomes
            // false.
            if (colors.Length == 1)
            {
                if (string.IsNullOrEmpty(colors[0]))
                {
                    return false;
                }
                try
                {
                    KnownColor knownColor = (KnownColor)Enum.Parse(typeof(KnownColor), colors[0], true);
                    value = Color.FromKnownColor(knownColor);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            // Each part is trimmed, parsed in the current culture and must lie in 0 to 255. offset
            // steps through the parts, so the 3-part form starts at red. Example: "128; 255; 0; 0"
            // gives alpha 128 and red 255.
            if (colors.Length != 3 && colors.Length != 4)
            {
                return false;
            }
            offset = 0;
            if (colors.Length == 4)
            {
                if (!int.TryParse(colors[offset++].Trim(), out alpha) || alpha < 0 || alpha > 255)
                {
                    return false;
                }
            }
            else
            {
                alpha = 255;
            }
            if (!int.TryParse(colors[offset++].Trim(), out red) || red < 0 || red > 255)
            {
                return false;
            }
            if (!int.TryParse(colors[offset++].Trim(), out green) || green < 0 || green > 255)
            {
                return false;
            }
            if (!int.TryParse(colors[offset++].Trim(), out blue) || blue < 0 || blue > 255)
            {
                return false;
            }
            value = Color.FromArgb(alpha, red, green, blue);
            return true;
        }

        /// <summary>
        /// Draws a swatch into r. With showBorder, a dark gray outline and a white inner line take
        /// the outer two pixels and the fill goes inside them. An empty color gets a gray-on-white
        /// hatch, Transparent a white field with a red diagonal, and any other color a plain fill.
        /// </summary>
        public static void DrawColorMark(Graphics g, Color color, bool showBorder, Rectangle r)
        {
            Rectangle border;
            if (showBorder)
            {
                g.DrawRectangle(Pens.DarkGray, r.X, r.Y, r.Width - 1, r.Height - 1);
                g.DrawRectangle(Pens.White, r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
                border = Rectangle.Inflate(r, -2, -2);
            }
            else
            {
                border = r;
            }
            if (color.IsEmpty)
            {
                using (HatchBrush b = new(HatchStyle.WideDownwardDiagonal, Color.Gray, Color.White))
                {
                    // Anchoring the hatch origin at r keeps the pattern in the same place relative
                    // to the swatch wherever the swatch is drawn.
                    g.RenderingOrigin = new Point(r.X, r.Y);
                    g.FillRectangle(b, border);
                }
            }
            else
            if (color == Color.Transparent) // no need to check whether color is empty (it is empty for paint mode)
            {
                using (Pen b = new(Color.Red, 3))
                {
                    g.FillRectangle(Brushes.White, border);
                    // The diagonal runs from corner to corner of r, so clipping to the inner
                    // rectangle keeps the 3-pixel pen off the border. g.Clip returns a copy, which
                    // is disposed after it is put back.
                    Region oldClip = g.Clip;
                    g.IntersectClip(border);
                    g.DrawLine(b, r.Left, r.Bottom, r.Right, r.Top);
                    g.Clip = oldClip;
                    oldClip.Dispose();
                }
            }
            else
            {
                // A translucent color is laid over white first, so the swatch shows its blend
                // against white rather than whatever was beneath it.
                if (color.A < 255)
                {
                    g.FillRectangle(Brushes.White, border);
                }
                using (SolidBrush b = new(color))
                {
                    g.FillRectangle(b, border);
                }
            }
        }

        /// <summary>
        /// Copies from source's current position to its end in 16 KB chunks and stops when Read
        /// returns 0. Neither stream is rewound or closed.
        /// </summary>
        public static void CopyStream(Stream source, Stream dest)
        {
            Byte[] buffer = new Byte[16384];
            int n;
            while ((n = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                dest.Write(buffer, 0, n);
            }
        }

        /// <summary>
        /// Loads image from file.
        /// </summary>
        /// <param name="fileName">Full path to the image file</param>
        /// <returns></returns>
        /// <remarks>The current implementation makes copy of the first parameter
        /// and stores the copy, thus we can load the file, change the file without affect
        /// the stored copy of image and apply the stored copy to be back in case errors or cancel
        /// ie try/catch is unnecessary for this function.
        /// In case we want not to copy source parameter (for performance reason),
        /// we could consider to use Bitmap.LockBits to copy image from file.
        /// </remarks>
        public static Image LoadImage(string fileName)
        {
            // Returns null for a null or empty name and for any failure to open, read or decode
            // the file. The file is copied into memory and closed at once. On success the
            // MemoryStream stays open, because an Image made by FromStream needs its stream for
            // its whole lifetime.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            MemoryStream ms = null;
            try
            {
                using (FileStream fs = new(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ms = new MemoryStream();
                    Utils.CopyStream(fs, ms);
                    return Image.FromStream(ms);
                }
            }
            catch (Exception)
            {
                if (ms != null)
                {
                    ms.Dispose();
                }
                return null;
            }
        }

        /// <summary>
        /// Produces "Name; Size" or "Name; Size; Style", with the size in invariant culture to two
        /// decimals and the style from the enum's ToString. Example: Arial 9 bold italic gives
        /// "Arial; 9.00; Bold, Italic".
        /// </summary>
        public static string FontToString(Font font)
        {
            string font_str = string.Format("{0}; {1}", font.Name, font.Size.ToString("0.00", CultureInfo.InvariantCulture));
            FontStyle fs = font.Style;
            if (fs != 0)
            {
                font_str += "; " + fs.ToString();
            }
            return font_str;
        }

        /// <summary>
        /// Reverses FontToString. Fewer than two parts, a size that won't parse or an unknown style
        /// name gives null. Enum.Parse takes the comma-separated flag list and is case-sensitive
        /// here, and parts beyond the third are ignored. The Font constructor still throws for a
        /// size of zero or less.
        /// </summary>
        public static Font StringToFont(string s)
        {
            string[] font_items = s.Split(';');
            if (font_items.Length < 2)
            {
                return null;
            }
            float size;
            if (!float.TryParse(font_items[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out size))
            {
                return null;
            }
            FontStyle style = (FontStyle)0;
            if (font_items.Length > 2)
            {
                try
                {
                    style = (FontStyle)Enum.Parse(typeof(FontStyle), font_items[2].Trim());
                }
                catch
                {
                    return null;
                }
            }
            return new Font(font_items[0].Trim(), size, style);
        }

        /// <summary>
        /// Values that ThemeValueUtils.IsNull accepts give Strings.EmptyValue. Colors and fonts use
        /// this class's text formats, and everything else falls back to ToString.
        /// </summary>
        public static string ObjectToString(object obj)
        {
            if (ThemeValueUtils.IsNull(obj))
            {
                return Strings.EmptyValue;
            }
            else if (obj is Color)
            {
                return Utils.GetColorDisplayText((Color)obj, null);
            }
            else if (obj is Font)
            {
                return Utils.FontToString((Font)obj);
            }
            return obj.ToString();
        }

        /// <summary>
        /// Extension on the caption string. It puts caption in bold in a table row and text in an
        /// indented div, each inside a parm element.
        /// </summary>
        public static string GetRibbonTooltip(this string caption, string text)
        {
            return string.Format("<table><tr><td><parm></parm></td><td><b><parm>{0}</parm></b></td></tr></table><parm></parm>" +
                "<div style='margin:1 12'><parm>{1}</parm></div><parm></parm>" +
                "<table><tr><td><parm></parm></td><td><b><parm></parm></b></td></tr></table>",
                caption, text);
        }

        /// <summary>
        /// Returns true when something was drawn. A solid brush whose color is Transparent or empty
        /// is shown with DrawColorMark's marks and no border. Any other brush is made for bounds
        /// and painted over white, so translucent fills show against white. False means tb was null
        /// or gave no brush, and the caller can draw a placeholder, for example with
        /// DrawInvalidBackground.
        /// </summary>
        public static bool DrawBackground(Graphics g, ThemeBackground tb, Rectangle bounds)
        {
            if (tb != null)
            {
                ThemeBrushBase tbb = tb.GetBrush();
                // Process transparent color brush
                ThemeSolidBrush tsb = tbb as ThemeSolidBrush;
                if (tsb != null)
                {
                    if (tsb.Color == Color.Transparent || tsb.Color.IsEmpty)
                    {
                        Utils.DrawColorMark(g, tsb.Color, false, bounds);
                        return true;
                    }
                }
                if (tbb != null)
                {
                    Brush b = tbb.GetBrush(bounds);
                    if (b != null)
                    {
                        g.FillRectangle(Brushes.White, bounds);
                        g.FillRectangle(b, bounds);
                        b.Dispose();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills bounds with backColor and centers the BackgroundNotCompletelyDefined text, wrapped
        /// to the width. Measuring with a height of 0 gives the wrapped height, which sets the top.
        /// Example: text 30 pixels high in a 100-pixel box starts 35 pixels down.
        /// </summary>
        public static void DrawInvalidBackground(Graphics graphics, Rectangle bounds, Color backColor, Color foreColor, Font font)
        {
            using (Brush bkgndBrush = new SolidBrush(backColor))
            {
                graphics.FillRectangle(bkgndBrush, bounds);
            }
            Size s = TextRenderer.MeasureText(BackgroundNotCompletelyDefined, font,
                new Size(bounds.Width, 0), TextFormatFlags.WordBreak);
            Rectangle r = new(bounds.Left, bounds.Top + (bounds.Height - s.Height) / 2, bounds.Width, s.Height);
            TextRenderer.DrawText(graphics, BackgroundNotCompletelyDefined, font, r, foreColor, Color.Transparent,
                TextFormatFlags.WordBreak | TextFormatFlags.HorizontalCenter);
        }

        /// <summary>
        /// Draws a 1-pixel dim gray frame around the background preview. bounds is a copy, so
        /// shrinking it doesn't change the caller's rectangle.
        /// </summary>
        public static void DrawBackgroundMark(Graphics g, ThemeBackground tb, Rectangle bounds)
        {
            g.DrawRectangle(Pens.DimGray, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            DrawBackground(g, tb, bounds);
        }

        /// <summary>
        /// gc holds the gradient center as percentages of the box. Example: in bounds 50 wide, gc.X
        /// = 50 lands 25 pixels in. gc.X = 100 lands on Right, which is one past the last pixel, so
        /// x is pulled back to keep the 3-pixel cross centered inside.
        /// </summary>
        public static void DrawGradientCenterMark(Graphics g, Point gc, Rectangle bounds)
        {
            g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            g.FillRectangle(Brushes.White, bounds);
            int x = bounds.Left + (int)Math.Round(((float)gc.X * bounds.Width / 100));
            if (x == bounds.Right)
            {
                x--;
            }
            int y = bounds.Top + (int)Math.Round(((float)gc.Y * bounds.Height / 100));
            if (y == bounds.Bottom)
            {
                y--;
            }
            g.DrawLine(Pens.Gray, x, y - 1, x, y + 1);
            g.DrawLine(Pens.Gray, x - 1, y, x + 1, y);
        }

        /// <summary>
        /// A solid background shows its color text when its Color value can be read, or a generic
        /// label otherwise. Gradient types map to fixed labels, and null or any other type gives an
        /// empty string.
        /// </summary>
        public static string GetThemeBackgroundCaption(ThemeBackground tb)
        {
            if (tb == null)
            {
                return string.Empty;
            }
            switch (tb.BackgroundType)
            {
                case ThemeBackgroundType.Solid:
                    {
                        Color c;
                        if (((ThemeSolidBackground)tb).Color.TryGetValue(out c))
                        {
                            return Utils.GetColorDisplayText(c, null);
                        }
                        else
                        {
                            return Strings.Background.SolidBackground;
                        }
                    }
                case ThemeBackgroundType.TwoColorLinear:
                    return Strings.Background.TwoColorLinear;
                case ThemeBackgroundType.TwoColorRadial:
                    return Strings.Background.TwoColorRadial;
                case ThemeBackgroundType.MultiColorLinear:
                    return Strings.Background.MultiColorLinear;
                case ThemeBackgroundType.MultiColorRadial:
                    return Strings.Background.MultiColorRadial;
            }
            return string.Empty;
        }

        /// <summary>
        /// Two nulls count as the same, a single null as different, and two instances defer to
        /// ThemeBlend.Equals.
        /// </summary>
        public static bool IsThemeBlendSame(ThemeBlend v1, ThemeBlend v2)
        {
            if (v1 == null && v2 == null)
            {
                return true;
            }
            if (v1 != null && v2 != null && v1.Equals(v2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws a black outer frame and a white inner frame, then a left-to-right gradient from
        /// startColor to endColor shaped by the blend. It draws plain white when tb is null or not
        /// Valid. The two inflates take 4 pixels off each dimension, so bounds under 5 by 5 leave
        /// an empty rectangle, which LinearGradientBrush rejects.
        /// </summary>
        public static void DrawThemeBlendMark(Graphics g, ThemeBlend tb, Color startColor, Color endColor, Rectangle bounds)
        {
            g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            g.DrawRectangle(Pens.White, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            if (tb != null && tb.Valid)
            {
                using (LinearGradientBrush b = new(bounds, startColor, endColor,  /* angle 0 */ 0f))
                {
                    b.Blend = tb.ToBlend();
                    g.FillRectangle(b, bounds);
                }
            }
            else
            {
                g.FillRectangle(Brushes.White, bounds);
            }
        }

        /// <summary>
        /// The format gets the blend's Count; null reads as none, and an invalid blend gets its own
        /// label.
        /// </summary>
        public static string GetThemeBlendCaption(ThemeBlend tb)
        {
            if (tb == null)
            {
                return Strings.None;
            }
            if (tb.Valid)
            {
                return string.Format(Strings.Background.CustomBlendFmt, tb.Count);
            }
            else
            {
                return Strings.Background.InvalidBlend;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetThemeBlendCaption, for color blends.
        /// </summary>
        public static string GetThemeColorBlendCaption(ThemeColorBlend tcb)
        {
            if (tcb == null)
            {
                return Strings.None;
            }
            if (tcb.Valid)
            {
                return string.Format(Strings.Background.CustomColorBlendFmt, tcb.Count);
            }
            else
            {
                return Strings.Background.InvalidColorBlend;
            }
        }

        /// <summary>
        /// Uses the same frame as DrawThemeBlendMark. The white and black end colors are replaced
        /// by the blend's colors once InterpolationColors is set.
        /// </summary>
        public static void DrawThemeColorBlendMark(Graphics g, ThemeColorBlend tcb, Rectangle bounds)
        {
            g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            g.DrawRectangle(Pens.White, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);
            if (tcb != null && tcb.Valid)
            {
                using (LinearGradientBrush b = new(bounds, Color.White, Color.Black,  /* angle 0 */ 0f))
                {
                    b.InterpolationColors = tcb.ToColorBlend();
                    g.FillRectangle(b, bounds);
                }
            }
            else
            {
                g.FillRectangle(Brushes.White, bounds);
            }
        }

        /// <summary>
        /// Public access to the counter SetTooltip uses, so SetValueStateTooltip and SetTooltip
        /// take keys from one sequence.
        /// </summary>
        public static int TooltipImageKey
        {
            get
            {
                return _tooltipImageKey;
            }
            set
            {
                _tooltipImageKey = value;
            }
        }
    }
    #endregion
}
