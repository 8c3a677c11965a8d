using C1.Util.DX;
using C1.Win.Document;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Snapshot of a pointer press on a page: the page element, a hit test in unzoomed page
    /// coordinates, and the client-area position.
    /// </summary>
    internal class PressedPointInfo
    {
        internal HitTestInfo Hti;
        internal PageElement PageElement;
        internal int ClientX;
        internal int ClientY;

        private PressedPointInfo(PageElement pageElement, C1.Win.DxToolkit.DxPointerEventArgs e, float x, float y)
        {
            PageElement = pageElement;
            // x and y are zoomed pixels relative to the page. Dividing by the zoom gives page
            // coordinates, so at zoom 2, x = 200 hits 100.
            float zoom = pageElement.ActualZoom;
            Hti = pageElement.PageHolder.HitTest(x / zoom, y / zoom);
            ClientX = e.ClientX;
            ClientY = e.ClientY;
        }
        internal static PressedPointInfo Prepare(PageGridPanel gridPanel, PageElement pageElement, C1.Win.DxToolkit.DxPointerEventArgs e)
        {
            RectF rcPage;
            // Returns null when there is no page element or its bounds are unavailable, so callers
            // must check for null.
            if (pageElement != null && gridPanel.GetChildBounds(pageElement, false, out rcPage))
                return new PressedPointInfo(pageElement, e, e.X - rcPage.X, e.Y - rcPage.Y);
            return null;
        }
    }

    internal static class Const
    {
        /// <summary>
        /// Every bit except the sign bit is set, which equals long.MaxValue.
        /// </summary>
        internal const Int64 AllActionMask = 0x7fffffffffffffff;
        internal const float AutoScrollDelta = 10f;

        internal static int MaxClickOffsetX;
        internal static int MaxClickOffsetY;

        static Const()
        {
            // Half the system double-click rectangle in each direction, centred on the press
            // point. A 4 x 4 rectangle gives offsets of 2 and 2.
            Size wheelSize = SystemInformation.DoubleClickSize;
            MaxClickOffsetX = wheelSize.Width / 2;
            MaxClickOffsetY = wheelSize.Height / 2;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="SelbeVex.ContextMenuPopup"/> event.
    /// </summary>
    public class ContextMenuPopupEventArgs : EventArgs
    {
        private int _x;
        private int _y;
        private bool _fromKeyboard;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuPopupEventArgs"/> class.
        /// </summary>
        public ContextMenuPopupEventArgs()
        {
            // Keyboard-invoked. X and Y stay 0 because there is no pointer position.
            _fromKeyboard = true;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuPopupEventArgs"/> class.
        /// </summary>
        /// <param name="x">X coordinate of the mouse-click.</param>
        /// <param name="y">Y coordinate of the mouse-click.</param>
        public ContextMenuPopupEventArgs(int x, int y)
        {
            // FromKeyboard stays false, so X and Y hold the click position.
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Gets a value indicating whether the context menu must be popup by the keyboard.
        /// </summary>
        public bool FromKeyboard
        {
            get
            {
                return _fromKeyboard;
            }
        }
        /// <summary>
        /// Gets the X coordinate of the mouse-click.
        /// </summary>
        public int X
        {
            get
            {
                return _x;
            }
        }
        /// <summary>
        /// Gets the Y coordinate of the mouse-click.
        /// </summary>
        public int Y
        {
            get
            {
                return _y;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="SelbeVexPane.OperationError"/> event.
    /// </summary>
    public class OperationErrorEventArgs : EventArgs
    {
        private Exception _ex;
        private FlexViewerErrorOperation _operation;
        private string _statusText;
        private bool _throwException;
        private bool _handled;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationErrorEventArgs"/> class.
        /// </summary>
        /// <param name="fvp">The viewer pane that provides the message strings.</param>
        /// <param name="ex">The exception raised during the operation.</param>
        /// <param name="operation">The operation.</param>
        public OperationErrorEventArgs(SelbeVexPane fvp, Exception ex, FlexViewerErrorOperation operation)
        {
            _ex = ex;
            _operation = operation;
            // Uses the inner exception's message when there is one, going only one level deep. ex
            // must not be null.
            if (ex.InnerException != null)
                _statusText = ex.InnerException.Message;
            else
                _statusText = ex.Message;
            // The message is inserted into ErrorFmt, so handlers read the formatted text and can
            // replace it.
            _statusText = string.Format(fvp.MiscStrings.ErrorFmt, _statusText);
        }

        /// <summary>
        /// Gets the exception thay may be raised during the operation.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return _ex;
            }
        }
        /// <summary>
        /// Gets the operation.
        /// </summary>
        public FlexViewerErrorOperation Operation
        {
            get
            {
                return _operation;
            }
        }
        /// <summary>
        /// Gets or sets the text displayed in the statusbar.
        /// </summary>
        public string StatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                _statusText = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the exception is thrown.
        /// </summary>
        public bool ThrowException
        {
            // Defaults to false unless a handler sets it.
            get
            {
                return _throwException;
            }
            set
            {
                _throwException = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exception is handled.
        /// </summary>
        public bool Handled
        {
            // Defaults to false unless a handler sets it.
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="SelbeVex.HyperlinkClicked"/> event.
    /// </summary>
    public class HyperlinkClickedEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Handlers can cancel the click through the inherited Cancel property, which defaults to
        /// false.
        /// </summary>
        private C1Hyperlink _hyperlink;

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkClickedEventArgs"/> class.
        /// </summary>
        /// <param name="hyperlink">The hyperlink to be clicked.</param>
        public HyperlinkClickedEventArgs(C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }

        /// <summary>
        /// Gets the hyperlink to be clicked.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
        }
    }
    /// <summary>
    /// Provides data for the <see cref="SelbeVex.HyperlinkHovered"/> event.
    /// </summary>
    public class HyperlinkHoveredEventArgs : EventArgs
    {
        private C1Hyperlink _hyperlink;
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkHoveredEventArgs"/> class.
        /// </summary>
        /// <param name="hyperlink">The hovered hyperlink.</param>
        public HyperlinkHoveredEventArgs(C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }

        /// <summary>
        /// Gets the hovered hyperlink.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="SelbeVex.OutlineClicked"/> event.
    /// </summary>
    public class OutlineClickedEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Handlers can cancel the navigation or replace the target through the setter.
        /// </summary>
        private C1LinkTargetBase _linkTarget;
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineClickedEventArgs"/> class.
        /// </summary>
        /// <param name="linkTarget">The target of the hyperlink.</param>
        public OutlineClickedEventArgs(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        /// <summary>
        /// Gets or sets the clicked outline target. 
        /// </summary>
        public C1LinkTargetBase LinkTarget
        {
            get
            {
                return _linkTarget;
            }
            set
            {
                _linkTarget = value;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="SelbeVex.UserFlexViewerAction"/> event.
    /// </summary>
    public class UserFlexViewerActionEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Setting the inherited Cancel property suppresses the action.
        /// </summary>
        private FlexViewerAction _action;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserFlexViewerActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">The action that user has clicked.</param>
        public UserFlexViewerActionEventArgs(FlexViewerAction action)
        {
            _action = action;
        }

        /// <summary>
        /// Gets the clicked action. 
        /// </summary>
        public FlexViewerAction Action
        {
            get
            {
                return _action;
            }
        }
    }
}
