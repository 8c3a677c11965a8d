/*
 * Hooks window messages before and after handling; each call takes the message by reference, so a
 * processor may change it.
 */
using System.Windows.Forms;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public interface IMessageProcessor
    {
        bool PreProcess(ref Message m);
        void PostProcess(ref Message m);
    }
}
