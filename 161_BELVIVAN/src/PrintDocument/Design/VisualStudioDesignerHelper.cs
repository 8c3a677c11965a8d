/*
 * Keeps the C1DocumentViewer it was created for and exposes it read-only through Viewer. It also
 * offers a static picker that lets the user choose a report file. The dialog's filter comes from
 * DesignStrings.OpenFileFilter, so the listed file types follow whatever text the strings manager
 * returns for the current culture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BELVIVAN.Design;
using Microsoft.Win32;

namespace BELVIVAN.PrintDocument.Design
{
	/// <exclude />
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VisualStudioDesignerHelper
	{
        private C1DocumentViewer _owner;

        [DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects")]
        static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VisualStudioDesignerHelper(C1DocumentViewer owner)
        {
            this._owner = owner;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DocumentViewer Viewer
        {
            get
            {
                return this._owner;
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string SelectFileName()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = DesignStrings.OpenFileFilter;
            // ShowDialog blocks until the dialog closes. A confirmed choice returns the selected
            // path, while cancelling falls through, so callers get null and must check for it.
            if (ofd.ShowDialog().Value)
            {
                return ofd.FileName;
            }

            return null;
        }
	}
}
