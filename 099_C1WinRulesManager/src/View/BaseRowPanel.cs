/*
 * Row panel base that adds theming and two layout options to RowPanel. One option sets every child
 * to the panel's inner height. The other spreads the free width over the children a subclass marks
 * as stretchable. LayoutChildren runs the base layout first. It may then unify heights once, which
 * _unified tracks until ApplyStyle resets it. If stretching changed any width, it lays out again.
 * ApplyStyle stores the theme, clears unified heights, styles each IStyledElement child, then
 * applies the subclass's base style with theme-scaled child spacing.
 */
#nullable enable
using System;
using System.Linq;
using C1.Framework;
using C1.Win.RulesManager.Styles;
using Theme = C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class BaseRowPanel : RowPanel, IStyledElement
    {
        /// <summary>
        /// Set after UnifyHeight. ResetHeight clears it so the next layout unifies again.
        /// </summary>
        private bool _unified;
        protected Styles.RulesManagerStyles? Theme { get; private set; }
        public bool IsHeightUnified { get; set; }
        public bool IsStretchToWidth { get; set; }   // "stretching to width" means simple dynamic sizing: after changing it makes sizes of elements fulfilled current panel's width.

        /// <summary>
        /// By default nothing stretches, so IsStretchToWidth has no effect unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual bool IsWidthStretchableElement(Element child) => false;

        protected override void LayoutChildren(System.Drawing.Graphics g)
        {
            // This first pass gives children their own sizes. UnifyHeight and GetFreeWidth then
            // measure against them.
            base.LayoutChildren(g);

            if (IsHeightUnified && !_unified)
            {
                UnifyHeight(g);
            }
            if (IsStretchToWidth && StretchToWidth())
            {
                // A second pass repositions children after their widths changed. It is skipped
                // when nothing was stretched.
                base.LayoutChildren(g);
            }
        }

        public virtual void ApplyStyle(Styles.RulesManagerStyles theme)
        {
            Theme = theme;
            if (theme != null)
            {
                // Heights unified under the old style go back to unspecified. The next layout then
                // measures children again and unifies anew.
                ResetHeight();
                foreach (var child in Children)
                {
                    if (child is IStyledElement styledChild)
                    {
                        ApplyStyleToChild(styledChild, theme);
                    }
                }

                var baseStyle = GetBaseStyle(theme);
                // Nothing is applied when the subclass gives no base style, which is the default,
                // or Style is null. The theme's spacing then overrides the base style's spacing in
                // the normal, hot, pressed and hot-pressed states alike.
                if (baseStyle != null && Style != null)
                {
                    baseStyle.ApplyToStyle(Style);
                    var childSpacing = new System.Drawing.Size(
                        Util.HighDpi.Scale(theme.Common.ChildSpacingHorz),
                        Util.HighDpi.Scale(theme.Common.ChildSpacingVert));
                    Style.ChildSpacing = childSpacing;
                    if (Style.Hot != null)
                    {
                        Style.Hot.ChildSpacing = childSpacing;
                    }
                    if (Style.Pressed != null)
                    {
                        Style.Pressed.ChildSpacing = childSpacing;
                    }
                    if (Style.HotPressed != null)
                    {
                        Style.HotPressed.ChildSpacing = childSpacing;
                    }
                    // the row panel's look has been changed so it's necessary to invalidate its surface
                    SetDirty(true);
                }
            }
        }

        protected virtual void ApplyStyleToChild(IStyledElement child, Styles.RulesManagerStyles theme)
        {
            child.ApplyStyle(theme);
        }

        protected virtual Theme.BaseC1FrameworkStyle? GetBaseStyle(Styles.RulesManagerStyles theme)
        {
            return null;
        }

        /// <summary>
        /// Acts only when heights were unified earlier, and returns each child to the unspecified
        /// height of -1.
        /// </summary>
        private void ResetHeight()
        {
            if (IsHeightUnified && _unified)
            {
                foreach (Element child in Children)
                {
                    child.Height = -1;   // -1 is unspecified value.
                }
                _unified = false;
            }
        }

        private void UnifyHeight(System.Drawing.Graphics g)
        {
            // Each child whose height differs takes the panel's inner height and is laid out again
            // at once so its content fits.
            int height = ElementExt.GetInnerHeight(this);
            foreach (Element child in Children)
            {
                if (child.Height != height)
                {
                    child.Height = height;
                    child.Layout(g);
                }
            }
            _unified = true;
        }

        // 'StretchToWidth' means simple dynamic sizing: after changing it makes sizes of elements fulfilled current panel's width.
        private bool StretchToWidth()
        {
            bool stretched = false;
            int freeWidth = ElementExt.GetFreeWidth(this);
            if (freeWidth != 0)
            {
                // Only visible stretchable children count. The query is lazy, so it is enumerated
                // once for Count and again in the loop.
                var stretchableElements = Children.ToArray().Select(x => (Element)x).Where(x => x.Visible && IsWidthStretchableElement(x));
                int stretchableElementsCount = stretchableElements.Count();
                if (stretchableElementsCount > 0)
                {
                    int equalWidthPart = freeWidth / stretchableElementsCount;
                    int rough = freeWidth % stretchableElementsCount;
                    foreach (var element in stretchableElements)
                    {
                        int width = element.Width + equalWidthPart;    // Every dynamic element will receive equal part of free space.
                        if (rough != 0)
                        {
                            int sign = rough > 0 ? 1 : -1;
                            width += sign;
                            rough -= sign;
                        }
                        element.Width = width;
                        stretched = true;
                    }
                }
            }
            // True whenever the free width is nonzero and at least one stretchable child exists,
            // even if some got no change.
            return stretched;
        }

        #region IStyledElement
        Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion
    }
}
