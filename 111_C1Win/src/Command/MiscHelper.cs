/*
 * Small static helpers for control trees and command holders: a blank-string test, two walks up
 * the Parent chain, a holder lookup with a form fallback, and an ancestor check.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;	// Debug/Trace

namespace C1.Win.Command
{
    internal class MiscHelper
    {
        static public bool IsEmptyString(string s)
        {
            // Null, empty and whitespace-only strings all count as empty.
            return s == null || s.Trim().Length == 0;
        }

        // get end parent of the control search
        static public Control MasterParent(Control c)
        {
            // Climbs Parent links but stops below an MdiClient or a parent whose type is named
            // System.Windows.Forms.Integration.WinFormsAdapter; that type is matched by name, so
            // it needs no reference.
            Control master = c;
            while (master.Parent != null &&
                !(master.Parent is MdiClient) && 
                master.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter")
            {
                master = master.Parent;
            }
            return master;
        }
        // get the form-ish or the parent-most control of the control search
        static public Control MasterFormOrParent(Control c)
        {
            Control master = c;
            // Same walk as MasterParent, but it also stops at the first Form, which can be c
            // itself.
            while (!(master is Form) && master.Parent != null &&
                !(master.Parent is MdiClient) && 
                master.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter")
            {
                master = master.Parent;
            }
            return master;
        }
        static public CalviNixHolder GetActiveCommandHolder(Component c)
        {
            // The holder from CalviNixHolder.FindActiveHolder() comes first; only when it is null
            // and c is a Control is the holder of c's form used.
            CalviNixHolder cmdHolder = CalviNixHolder.FindActiveHolder();
            if (cmdHolder == null && c is Control)
            {
                Form f = ((Control)c).FindForm();
                if (f != null)
                    cmdHolder = CalviNixHolder.CommandHolderByForm(f);
            }
            return cmdHolder;
        }

        static public bool CheckParentingCycle(Control bottom, Control toFind)
        {
            // Returns false when toFind is bottom itself or any of its ancestors; a null argument
            // gives true.
            if (bottom == null || toFind == null)
                return true;
            for (Control c = bottom; c != null; c = c.Parent)
                if (c == toFind)
                    return false;
            return true;
        }
    }
}
