/*
 * Cancelable event data for an outline entry click.
 */
using System.ComponentModel;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    public class OutlineClickedEventArgs : CancelEventArgs
    {
        private C1LinkTargetBase _linkTarget;

        public OutlineClickedEventArgs(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }
        
        public C1LinkTargetBase LinkTarget
        {
            get { return _linkTarget; }
            // Settable, so a handler can change the target instead of cancelling the click.
            set { _linkTarget = value; }
        }
    }
}
