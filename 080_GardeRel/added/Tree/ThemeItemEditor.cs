// The theme tree's row editor, written from its callers (ThemeFlexGrid, ThemeItemEditorLink, the *PropEditor
// classes): one grid row standing for the same theme item in each root the tree shows side by side. It paints the
// row's name and value cells, gives the tooltip hit under the mouse and changes the items' values and references
// through the designer's ThemeHandler. Property rows are ThemePropEditor's subclasses (chosen in Create).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.FlexGrid;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree
{
    public partial class ThemeItemEditor
    {
        /// <summary>
        /// Gap in pixels between a value icon and the value text.
        /// </summary>
        protected const int c_IconTextOffset = 2;

        /// <summary>
        /// The same item in each root the tree shows; all are changed together.
        /// </summary>
        public List<ThemeItem> ThemeItems { get; set; }

        public ThemeFlexGrid Grid { get; set; }

        public Row Row { get; set; }

        public ThemeHandler ThemeHandler
        {
            get { return Grid == null ? null : Grid.ThemeHandler; }
        }

        /// <summary>
        /// Called once the items, grid and row are set; the name cell shows the caption.
        /// </summary>
        public virtual void Init()
        {
            Row.Node.Data = Caption;
        }

        public string Caption
        {
            get { return ThemeItems[0].DisplayName; }
        }

        /// <summary>
        /// The item's path below the tree's first root, as the tree finds rows by it.
        /// </summary>
        public string RelativeName
        {
            get
            {
                List<ThemeItem> roots = Grid == null ? null : Grid.RootItems;
                if (roots == null || roots.Count == 0)
                    return ThemeItems[0].FullName;
                return ThemeItems[0].GetRelativeName(roots[0]);
            }
        }

        public int IndexOfThemeItem(ThemeItem themeItem)
        {
            return ThemeItems.IndexOf(themeItem);
        }

        /// <summary>
        /// A fixed item (part of the theme's schema) can be neither renamed nor removed.
        /// </summary>
        public bool Fixed
        {
            get
            {
                foreach (ThemeItem item in ThemeItems)
                    if (item.Fixed)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Rows that stand for items of several roots are only shown for comparison.
        /// </summary>
        public bool Disabled
        {
            get { return ThemeItems.Count != 1 || ThemeHandler == null; }
        }

        /// <summary>
        /// Only properties hold values; plain items only reference others.
        /// </summary>
        public virtual bool ValueEditable
        {
            get { return false; }
        }

        public bool ReferenceEditable
        {
            get { return !Disabled; }
        }

        public bool ChildCanBeAdded
        {
            get
            {
                foreach (ThemeItem item in ThemeItems)
                    if (item.FixedChildren || item is ThemePropBase)
                        return false;
                return !Disabled;
            }
        }

        public bool SiblingCanBeAdded
        {
            get
            {
                foreach (ThemeItem item in ThemeItems)
                    if (item.Parent == null || item.Parent.FixedChildren)
                        return false;
                return !Disabled;
            }
        }

        /// <summary>
        /// The value (or, for several items, the value they share) with its source.
        /// </summary>
        public ThemeValueInfo GetValue()
        {
            return ThemeValueInfo.Create(ThemeItems);
        }

        public void SetValue(object value)
        {
            List<ThemePropBase> props = new List<ThemePropBase>();
            foreach (ThemeItem item in ThemeItems)
            {
                ThemePropBase prop = item as ThemePropBase;
                if (prop != null)
                    props.Add(prop);
            }
            if (props.Count > 0)
                ThemeHandler.ChangePropsValue(props, value);
        }

        public void SetRef(ThemeItem themeItem)
        {
            ThemeHandler.ChangeItemsReference(ThemeItems, themeItem);
        }

        /// <summary>
        /// The control that edits the value cell; null where the row has no value.
        /// </summary>
        public virtual Control CreateValueEditor()
        {
            return null;
        }

        /// <summary>
        /// Paints the name cell as the grid does and the value cell with the value's icon and text.
        /// </summary>
        public void Draw(OwnerDrawCellEventArgs e)
        {
            if (e.Col != 1)
            {
                e.DrawCell();
                return;
            }
            e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
            ThemeValueInfo tvi = GetValue();
            DrawAttrs da = new DrawAttrs(Disabled ? SystemColors.GrayText : e.Style.ForeColor, e.Style.Font, Disabled);
            Rectangle r = e.Bounds;
            r.Inflate(-1, -1);
            if (tvi.HasValue)
            {
                int w = GetValueIconWidth(tvi);
                if (w > 0)
                {
                    Rectangle icon = new Rectangle(r.X, r.Y, w, r.Height - 1);
                    DrawValueIcon(e.Graphics, tvi, icon, da);
                    r.X += w + c_IconTextOffset;
                    r.Width -= w + c_IconTextOffset;
                }
            }
            string text = tvi.HasValue ? GetValueText(tvi) : GetNoValueText(tvi);
            TextRenderer.DrawText(e.Graphics, text, da.Font, r, da.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        /// <summary>
        /// The tooltip hit at p (client point): the value cell gives the value's, other cells none.
        /// </summary>
        public HitTestEx GetHitTest(Point p, HitTestInfo hti)
        {
            if (hti.Column != 1)
                return null;
            return GetValueHitTest(GetValue());
        }

        protected virtual int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 0;
        }

        protected virtual void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
        }

        protected virtual string GetValueText(ThemeValueInfo tvi)
        {
            return tvi.Value == null ? string.Empty : tvi.Value.ToString();
        }

        /// <summary>
        /// Without a value the cell names the referenced item, if any.
        /// </summary>
        protected virtual string GetNoValueText(ThemeValueInfo tvi)
        {
            return tvi.HasRef && tvi.Ref != null ? tvi.Ref.FullName : string.Empty;
        }

        protected virtual HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HtePropValue() { Editor = this, TVI = tvi };
        }
    }

    /// <summary>
    /// The colours and font the value cell is painted with.
    /// </summary>
    public class DrawAttrs
    {
        public DrawAttrs(Color foreColor, Font font, bool disabled)
        {
            ForeColor = foreColor;
            Font = font;
            Disabled = disabled;
        }

        public Color ForeColor { get; private set; }

        public Font Font { get; private set; }

        public bool Disabled { get; private set; }
    }

    /// <summary>
    /// Tooltip hit over a row's value: the tooltip tells the value's source.
    /// </summary>
    public class HtePropValue : HitTestEx
    {
        public ThemeItemEditor Editor { get; set; }

        public ThemeValueInfo TVI { get; set; }

        public override void UpdateTooltip(ThemeFlexGrid grid, C1.Win.SuperTooltip.C1SuperTooltip tooltip)
        {
            base.UpdateTooltip(grid, tooltip);
            Image image;
            string text;
            TVI.GetValueStateInfo(out image, out text);
            if (!string.IsNullOrEmpty(text))
                tooltip.SetToolTip(grid, text);
        }

        public override bool Equals(object obj)
        {
            HtePropValue v = obj as HtePropValue;
            return v != null && v.GetType() == GetType() && v.Editor == Editor;
        }

        public override int GetHashCode()
        {
            return Editor == null ? 0 : Editor.GetHashCode();
        }
    }
}
