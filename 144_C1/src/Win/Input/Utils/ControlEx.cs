/*
 * Climbs the parent chain while each parent is a ContainerControl and returns the topmost one
 * reached. It returns null when the immediate parent isn't one.
 */
using System;
using System.Windows.Forms;
using static C1.Win.Input.Localization.Strings;

namespace C1.Win.Input.Utils
{
    internal static class ControlEx
    {
        internal static ContainerControl GetGrandParent(this Control control)
        {
            Object obj = control.Parent;
            ContainerControl cc = null;
            while (obj is ContainerControl)
            {
                cc = (ContainerControl)obj;
                obj = cc.Parent;
            }

            return cc;
        }
    }
}
