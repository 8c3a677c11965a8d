/*
 * A Win32 window on which message processors can be registered and unregistered.
 */
using System.Windows.Forms;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public interface IMessageWindow : IWin32Window
    {
        void AddMessageProcessor( IMessageProcessor processor );
        void RemoveMessageProcessor( IMessageProcessor processor );
    }
}
