/*
 * Event argument types for the navigator. Some carry the navigator itself, some carry the clicked
 * item together with mouse data, and the paint arguments carry a Graphics and bounds plus the
 * Handled flag inherited from HandledEventArgs.
 */
using C1.Win.Input.DbNavigator.Items;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Input.DbNavigator.Events
{
    public class NavItemEventArgs : EventArgs
    {
        public NavItemEventArgs(C1DbNavigator navigator) {
            this.Navigator = navigator;
        }

        public C1DbNavigator Navigator { get; }

        public bool Handled { get; }
    }

    public class NavItemMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Copies the button, click count, position and wheel delta of an existing mouse event into
        /// new arguments tied to the navigator.
        /// </summary>
        public NavItemMouseEventArgs(C1DbNavigator navigator, MouseEventArgs e) : this(navigator, e.Button, e.Clicks, e.X, e.Y, e.Delta)
        { }

        public NavItemMouseEventArgs(C1DbNavigator navigator, MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) =>
            this.Navigator = navigator;


        public C1DbNavigator Navigator { get; }

        public bool Handled { get; set; }
    }

    public class NavItemTextChangedEventArgs : NavItemEventArgs
    {
        public NavItemTextChangedEventArgs(C1DbNavigator navigator, string text) : base(navigator)  {
            this.Text = text;
        }

        public string Text { get; }
    }

    public class NavItemPaintEventArgs : HandledEventArgs
    {
        public NavItemPaintEventArgs(Graphics g, Rectangle r, C1DbNavigator navigator) {
            this.Graphics = g;
            this.Rectangle = r;
            this.Navigator = navigator;
        }

        public C1DbNavigator Navigator { get; }

        public Graphics Graphics { get; }

        /// <summary>
        /// Unlike Graphics, the bounds have a setter, so a handler can replace them.
        /// </summary>
        public Rectangle Rectangle { get; set; }
    }
    /// <summary>
    /// Extends NavItemClickedEventArgs, declared below, with a settable Cancel flag. Both carry the
    /// item plus the mouse data.
    /// </summary>
    public class NavItemClickEventArgs : NavItemClickedEventArgs
    {
        public NavItemClickEventArgs(NavItem item, MouseEventArgs e) : base(item, e) { }

        public NavItemClickEventArgs(NavItem item, MouseButtons button, int clicks, int x, int y, int delta) 
            : base(item, button, clicks, x, y, delta) { }

        public bool Cancel { get; set; }
    }

    public class NavItemClickedEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Copies the mouse fields the same way as NavItemMouseEventArgs, but attaches them to an
        /// item instead of the navigator.
        /// </summary>
        public NavItemClickedEventArgs(NavItem item, MouseEventArgs e) : this(item, e.Button, e.Clicks, e.X, e.Y, e.Delta) { }

        public NavItemClickedEventArgs(NavItem item, MouseButtons button, int clicks, int x, int y, int delta) 
            : base(button, clicks, x, y, delta) => this.Item = item;

        public NavItem Item { get; }
    }
}
