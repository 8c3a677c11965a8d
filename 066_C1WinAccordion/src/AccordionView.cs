/*
 * Lays out the accordion's page views in a single row or column, depending on orientation, and
 * supports right-to-left placement. Layout runs only when the view is dirty and the accordion is
 * not initialising. It rebuilds the children from the accordion's Pages, positions them, and then
 * asks each page to resize its hosted control from the new page-view bounds. Theme and
 * right-to-left changes are pushed down to every page view.
 */
namespace C1.Win.Accordion
{
    using C1.Framework;
    using C1.Win.Themes;
    using C1.Win.Util;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents visual component of <see cref="C1Accordion"/> control. 
    /// </summary>
    internal class AccordionView : BasePanel, IAccordionView
    {
        private C1Accordion _accordion;

        public AccordionView(C1Accordion accordion, Orientation orientation)
        {
            this._accordion = accordion;
            this.Orientation = orientation;
            this.Style = new Style();
        }

        public Orientation Orientation
        {
            get
            {
                return this.GetFlags(Element.ElementFlags.Orientation) ? Orientation.Horizontal : Orientation.Vertical;
            }
            set
            {
                // The view is marked dirty only when SetFlags reports that the flag changed, so
                // assigning the same orientation does not force a new layout.
                if (this.SetFlags(Element.ElementFlags.Orientation, value == Orientation.Horizontal))
                    this.SetDirty();
            }
        }

        public override void Layout(Graphics g)
        {
            if (!this._accordion.IsInitialising && this.IsDirty)
            {
                // In vertical mode the panel grows in height and keeps a fixed width; horizontal
                // mode does the opposite.
                if (Orientation == Orientation.Vertical)
                {
                    this.AutoWidth = false;
                    this.AutoHeight = true;
                }
                else
                {
                    this.AutoWidth = true;
                    this.AutoHeight = false;
                }

                // The order matters: the children are rebuilt from Pages first, then positioned.
                // UpdateControlsSize runs last because each page reads its view's final Size and
                // Location.
                BuildPanel();

                LayoutChildren(g);

                AlignChildren(g);

                SetDirty(false);

                UpdateControlsSize();
            }
        }

        /// <summary>
        /// Creates layout structure from a set of <see cref="AccordionPageView"/>.
        /// </summary>
        internal void BuildPanel()
        {
            // The child list is rebuilt from Pages on every layout, so page order in Pages becomes
            // the visual order.
            this.Children.Clear();
            for (int i = 0; i < this._accordion.Pages.Count; i++)
            {
                this.Children.Add(this._accordion.Pages[i].PageView);
            }
        }

        internal void UpdateControlsSize()
        {
            for (int i = 0; i < this._accordion.Pages.Count; i++)
            {
                this._accordion.Pages[i].UpdatePageSize();
            }
        }

        /// <summary>
        /// Positions and lays out child elements.
        /// </summary>
        /// <param name="g">Current graphics context.</param>
        protected override void LayoutChildren(Graphics g)
        {
            var clientBounds = this.ContentBounds;
            Point childLocation = clientBounds.Location;
            Size panelSize = Size.Empty;
            Style style = this.RenderStyle;
            int hspace = style.ChildSpacing.Width;
            int vspace = style.ChildSpacing.Height;
            bool horizontal = this.GetFlags(Element.ElementFlags.Orientation);
            if (horizontal && style.VerticalAlignment == Alignment.Stretch ||
                !horizontal && style.HorizontalAlignment == Alignment.Stretch)
            {
                foreach (Element child in this.Children)
                {
                    child.SetFlags(Element.ElementFlags.MinMax, true);
                }
            }

            // lastElem stays true until some visible child has a non-zero main-axis size, and it
            // decides whether the trailing spacing is removed after the loop.
            var lastElem = true;
            int rightMax = 0;

            // In right-to-left mode, placement starts at the right edge of the content. rightMax
            // then tracks the leftmost child edge.
            if (this.RightToLeft)
            {
                childLocation.X += clientBounds.Size.Width;
                rightMax = childLocation.X;
            }

            foreach (Element child in this.Children)
            {
                var pageView = child as AccordionPageView;
                if (pageView != null)
                {
                    // Hidden (closed) pages are skipped and take no space.
                    if (!child.Visible)
                        continue;

                    // update the size that children can deduce from parent           
                    if (child.IsDirty)
                    {
                        // The header's cross-axis size comes from the accordion control, and only
                        // dirty children are updated and re-laid out.
                        if (horizontal)
                        {
                            // Header height comes from the accordion's Height in horizontal
                            // mode.
                            pageView.Header.Height = this._accordion.Height;
                        }
                        else
                        {
                            pageView.Header.Width = this._accordion.Width;
                        }

                        var stretched = false;
                        if (horizontal && style.VerticalAlignment == Alignment.Stretch)
                        {
                            // A child that sizes its own height is temporarily given the panel's
                            // content height. After its layout, its AutoHeight flag is set back to
                            // the value it had before.
                            if (!this.AutoHeight && child.AutoHeight)
                            {
                                stretched = true;
                                child.Height = clientBounds.Height; // stretch to parent height
                            }

                            child.Layout(g);

                            if (stretched)
                            {
                                child.SetFlags(ElementFlags.AutoHeight, true, false);
                            }
                        }
                        else if (!horizontal && style.HorizontalAlignment == Alignment.Stretch)
                        {
                            if (!this.AutoWidth && child.AutoWidth)
                            {
                                stretched = true;
                                child.Width = clientBounds.Width; // stretch to parent width
                            }

                            child.Layout(g);

                            if (stretched)
                            {
                                child.SetFlags(ElementFlags.AutoWidth, true, false);
                            }
                        }
                        else
                        {
                            child.Layout(g);
                        }
                    }

                    if (!this.RightToLeft)
                    {
                        child.Location = childLocation;
                    }
                    else
                    {
                        // The child's right edge sits at the current X, so its left is X minus its
                        // width.
                        int childLocX = childLocation.X - child.Width;

                        child.Location = new Point(childLocX, childLocation.Y);
                        
                        if (childLocX < rightMax)
                            rightMax = childLocX;
                    }

                    if (horizontal)
                    {
                        // A zero-size child neither advances the position nor counts as a placed
                        // element, so it adds no spacing.
                        if (child.Width > 0)
                        {
                            lastElem = false;
                            if (!this.RightToLeft)
                            {
                                childLocation.X += child.Width + hspace;
                            }
                            else
                            {
                                childLocation.X -= (child.Width + hspace);
                            }
                        }
                        // The cross-axis size of the panel is the largest child size on that axis.
                        if (child.Height > panelSize.Height) 
                            panelSize.Height = child.Height;

                    }
                    else
                    {
                        if (child.Height > 0)
                        {
                            lastElem = false;
                            childLocation.Y += child.Height + vspace;
                        }
                        if (child.Width > panelSize.Width) 
                            panelSize.Width = child.Width;
                    }
                }
                
            }

            // The trailing spacing is taken off and the main-axis size is the distance covered.
            // For example, vertical children at content Y 5 with heights 30, 0 and 40 and spacing
            // 2 end at Y 79. Removing the spacing gives 77, so the height is 72, which is 30 + 2 +
            // 40.
            if (horizontal)
            {
                if (!this.RightToLeft)
                {
                    if (!lastElem) childLocation.X -= hspace;
                    panelSize.Width = childLocation.X - clientBounds.X;
                }
                else
                {
                    if (!lastElem) childLocation.X += hspace;
                    panelSize.Width = clientBounds.Right - childLocation.X;
                }
            }
            else
            {
                if (!lastElem) childLocation.Y -= vspace;
                panelSize.Height = childLocation.Y - clientBounds.Y;
            }

            // When the width is automatic in right-to-left mode, all visible children are shifted
            // so the leftmost one starts at the content left. For example, with content X 0, width
            // 300, two 100-wide pages and spacing 10, the children are placed at 200 and 90.
            // difLoc is then -90, which moves them to 110 and 0.
            if (this.RightToLeft && this.AutoWidth)
            {
                int difLoc = clientBounds.X - rightMax;

                if (difLoc != 0)
                {
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            child.Location = new Point(child.Left + difLoc, child.Top);
                        }
                    }
                }
            }

            // The panel is sized from the computed extent: the summed main axis and the largest
            // cross axis.
            SizeToContent(g, false, panelSize);
        }

        /// <summary>
        /// Handles the <see cref="RightToLeft "/> change event.
        /// </summary>
        protected override void OnRightToLeftChanged()
        {
            // Children hold only page views because BuildPanel fills them that way, and this cast
            // relies on that.
            foreach (var pageView in Children)
            {
                ((AccordionPageView)pageView).RightToLeftLayout = RightToLeft;
            }
        }

        /// <summary>
        /// Applies the current theme to panel layouts.
        /// </summary>
        /// <param name="provider">Current theme provider.</param>
        /// <param name="themeApplied">Shows whether current theme is applied to element.</param>
        /// <param name="deviceDpi">Current screen DPI.</param>
        public void ApplyStyle(BaseThemeProvider provider
            , bool themeApplied, int deviceDpi)
        {
            // The provider's current theme must be an AccordionTheme. Its common padding is scaled
            // to the given DPI before each page view is restyled.
            var theme = (Styles.AccordionTheme)provider.CurrentTheme;
            Style.Padding = DpiHelper.ScaleToDPI(theme.Common.Padding, deviceDpi);
            foreach (AccordionPageView pageView in Children)
            {
                pageView.ApplyStyle(provider, themeApplied, deviceDpi);
            }
            Invalidate();
        }
    }
}
