/*
 * Tool icon button that opens the helper's context menu when clicked. For containers without a
 * caption, Create places one box in a corner chosen by ToolIconAppearance, removing duplicates.
 * Captioned containers are skipped here because the caption strip creates its own box. The icon
 * image is recolored from the theme and disposed along with the box.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Themes.Shared;
using C1.Win.Layout.Properties;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
    internal class ToolIconBox : IconBox, IC1ThemeControl
    {
        /// <summary>
        /// Gap in pixels between the box and the edges of the container's display rectangle.
        /// </summary>
        private const int Offset = 5;

        internal ToolIconBox(ControlLayoutHelper helper) : base(helper)
        {
        }

        internal static ToolIconBox CreateBox(Control parent, ControlLayoutHelper helper)
        {
            var currentTheme = helper.Theme.ItemContainer;
            var box = new ToolIconBox(helper)
            {
                InnerImage = ImageWorkerService.RepaintImage(currentTheme.ToolIcon, currentTheme.ToolIconColor),
                Parent = parent,
            };

            box.Click += (sender, e) =>
            {
                var menuToolStrip = helper.GetContextMenuForToolIcon();
                // The menu opens at the box's own top-left corner, and nothing happens when the
                // helper returns no menu.
                menuToolStrip?.Show(box, new Point(0, 0));
            };

            return box;
        }

        internal static void Create(Control parent, ControlLayoutHelper helper)
        {
            if (helper.HasCaption(parent))
                return;

            var itemTheme = helper.Theme.ItemContainer;
            var options = helper.Options;
            // Nothing happens when the theme has no tool icon or the appearance is None.
            if (itemTheme.ToolIcon != null && options.ToolIconAppearance != ToolIconAppearance.None)
            {
                Control box = null;
                // Iterates over a copy because extra boxes are detached while looping over the
                // container's children.
                foreach (Control child in parent.Controls.Cast<Control>().ToList())
                {
                    if (child is ToolIconBox)
                    {
                        if (box == null)
                            box = child;
                        else
                        {
                            child.Parent = null;
                            child.Dispose();
                        }
                    }
                }

                if (box == null)
                {
                    box = CreateBox(parent, helper);
                    // For example, a 200×100 display rectangle at the origin and a 16×16 box give
                    // leftX 5, topY 5, rightX 179 and bottomY 79.
                    var topY = parent.DisplayRectangle.Top + Offset;
                    var leftX = parent.DisplayRectangle.Left + Offset;
                    var bottomY = parent.DisplayRectangle.Bottom - box.Height - Offset;
                    var rightX = parent.DisplayRectangle.Right - box.Width - Offset;
                    // Right-to-left containers mirror the horizontal side. The anchor matches the
                    // chosen corner so the box stays there when the container resizes.
                    switch (options.ToolIconAppearance)
                    {
                        case ToolIconAppearance.UpperLeft:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? rightX : leftX, topY);
                            box.Anchor = (AnchorStyles.Top | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Right : AnchorStyles.Left));
                            break;
                        case ToolIconAppearance.UpperRight:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? leftX : rightX, topY);
                            box.Anchor = (AnchorStyles.Top | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right));
                            break;
                        case ToolIconAppearance.LowerLeft:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? rightX : leftX, bottomY);
                            box.Anchor = (AnchorStyles.Bottom | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Right : AnchorStyles.Left));
                            break;
                        case ToolIconAppearance.LowerRight:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? leftX : rightX, bottomY);
                            box.Anchor = (AnchorStyles.Bottom | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right));
                            break;
                    }
                }
                // Runs for reused boxes too, keeping the icon above the container's other
                // children.
                box.BringToFront();
            }
        }

        internal static Control GetToolIcon(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is ToolIconBox)
                    return child;
            }
            return null;
        }

        internal static void Remove(Control parent)
        {
            var child = GetToolIcon(parent);
            if (child != null)
            {
                child.Parent = null;
                // to free resources
                child.Dispose();
            }
        }

        public void ThemeChanged(object theme)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InnerImage holds the recolored image assigned when the box was built, so it is
                // disposed with the box.
                InnerImage?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
