/*
 * Column panel of navigator elements. After its first layout it stretches every visible child to
 * its inner width and lays that child out again, so the column has a uniform width. A flag stops
 * this from repeating until ResetSize, which ApplyStyle calls before updating child spacing.
 */
using System.Drawing;

using C1.Framework;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavColumnPanel : ColumnPanel, INavPanel, IStyleElement
    {
        private bool _unified = false;

        public NavColumnPanel()
        {
            Style = new Style();
        }

        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);

            if (!_unified)
                UnifySize(g);
        }

        /// <summary>
        /// Puts child widths and the panel's own width and height back to -1 and clears the flag,
        /// so the next layout measures afresh and unifies again.
        /// </summary>
        public void ResetSize()
        {
            if (_unified)
            {
                foreach (Element e in Children)
                {
                    e.Width = -1;
                }

                Height = Width = -1;
                _unified = false;
            }
        }

        public void ApplyStyle(DbNavigatorStyles styles)
        {
            if (styles == null)
                return;

            ResetSize();

            int s = ScaleToDeviceDPI(styles.Common.ChildSpacing);

            Style.ChildSpacing = new Size(s, s);
        }

        private void UnifySize(Graphics g)
        {
            if (_unified)
                return;

            if (HasChildren)
            {
                int width = Util.ElementExt.GetInnerWidth(this);
                foreach (Element e in Children)
                {
                    // Children whose width already matches are not laid out again.
                    if (e.Visible && e.Width != width)
                    {
                        e.Width = width;
                        e.Layout(g);
                    }
                }
            }

            _unified = true;
        }
    }
}
