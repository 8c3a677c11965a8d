/*
 * Window-message hook: a pre-step that may alter the message, and a post-step told whether it was
 * handled.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal interface IWndProcHooker {
        bool PreProcessWndProc(ref Message m);
        void PostProcessWndProc(Message m, bool handled);
    }
}
