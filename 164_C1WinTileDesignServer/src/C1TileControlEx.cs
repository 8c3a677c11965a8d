using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Tile.Design.Server
{
    /// <summary>
    /// Extension giving access to private methods
    /// </summary>
    internal static class C1TileControlEx
    {
        /// <summary>
        /// MethodInfo values are cached after the first lookup and then reused for every tile
        /// instance; they are looked up on C1TileControl, so any subclass instance can be passed.
        /// </summary>
        private static MethodInfo _miOnMouseDown;
        private static MethodInfo _miOnMouseDoubleClick;
        private static MethodInfo _miOnMouseEnter;
        private static MethodInfo _miOnMouseHover;
        private static MethodInfo _miOnMouseLeave;
        private static MethodInfo _miOnMouseMove;
        private static MethodInfo _miOnMouseUp;

        public static void RaiseMouseDown(this C1TileControl tile, MouseEventArgs e)
        {
            if (_miOnMouseDown == null)
            {
                // Looked up on the base control type; Invoke dispatches virtually, so a protected
                // override in a subclass still runs.
                // If no match exists the call is silently skipped.
                _miOnMouseDown = typeof(C1TileControl).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseDown?.Invoke(tile, new object[] { e });
        }

        public static void RaiseMouseDoubleClick(this C1TileControl tile, MouseEventArgs e)
        {
            if (_miOnMouseDoubleClick == null)
            {
                _miOnMouseDoubleClick = typeof(C1TileControl).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseDoubleClick?.Invoke(tile, new object[] { e });
        }

        public static void RaiseMouseEnter(this C1TileControl tile)
        {
            if (_miOnMouseEnter == null)
            {
                _miOnMouseEnter = typeof(C1TileControl).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            // The Enter, Hover and Leave handlers take plain EventArgs, so EventArgs.Empty is
            // passed.
            _miOnMouseEnter?.Invoke(tile, new object[] { EventArgs.Empty });
        }

        public static void RaiseMouseHover(this C1TileControl tile)
        {
            if (_miOnMouseHover == null)
            {
                _miOnMouseHover = typeof(C1TileControl).GetMethod("OnMouseHover", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseHover?.Invoke(tile, new object[] { EventArgs.Empty });
        }

        public static void RaiseMouseLeave(this C1TileControl tile)
        {
            if (_miOnMouseLeave == null)
            {
                _miOnMouseLeave = typeof(C1TileControl).GetMethod("OnMouseLeave", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseLeave?.Invoke(tile, new object[] { EventArgs.Empty });
        }

        public static void RaiseMouseMove(this C1TileControl tile, MouseEventArgs e)
        {
            if (_miOnMouseMove == null)
            {
                _miOnMouseMove = typeof(C1TileControl).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseMove?.Invoke(tile, new object[] { e });
        }

        public static void RaiseMouseUp(this C1TileControl tile, MouseEventArgs e)
        {
            if (_miOnMouseUp == null)
            {
                _miOnMouseUp = typeof(C1TileControl).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            _miOnMouseUp?.Invoke(tile, new object[] { e });
        }
    }
}
