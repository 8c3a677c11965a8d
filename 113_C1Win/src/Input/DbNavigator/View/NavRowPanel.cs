/*
 * Row panel of navigator elements. After its first layout it gives every visible child the panel's
 * inner height and lays that child out again, so the row has a uniform height. A flag stops
 * repeats until ResetSize, which ApplyStyle calls before updating child spacing.
 */
using System.Drawing;

using C1.Framework;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavRowPanel : RowPanel, INavPanel, IStyleElement
    {
        private bool _unified = false;

        public NavRowPanel()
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
        /// Puts child heights and the panel's own width and height back to -1 and clears the flag,
        /// so the next layout measures afresh and unifies again.
        /// </summary>
        public void ResetSize()
        {
            if (_unified)
            {
                foreach (Element e in Children)
                {
                    e.Height = -1;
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

            if(HasChildren)
            {
                int height = Util.ElementExt.GetInnerHeight(this);
                foreach (Element e in Children)
                {
                    // Children whose height already matches are not laid out again.
                    if (e.Visible && e.Height != height)
                    {
                        e.Height = height;
                        e.Layout(g);
                    }
                }
            }
            _unified = true;
        }
    }
}
