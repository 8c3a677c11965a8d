/*
 * Event argument types for report events: one carries a page and section, one carries a page,
 * exception and a writable Handled flag, and one carries a name a handler resolves by setting
 * Object.
 */
using System;

namespace BELVIVAN.Report
{
    public class ReportEventArgs : EventArgs
    {
        public readonly int Page;
        public readonly SectionTypeEnum Section;

        //** ctor
        internal ReportEventArgs(int page, SectionTypeEnum section)
        {
            this.Page = page;
            this.Section = section;
        }
        internal ReportEventArgs(int page)
        {
            this.Page = page;
            // The page-only constructor leaves the section as Undefined.
            this.Section = SectionTypeEnum.Undefined;
        }
    }

    public class ReportErrorEventArgs : EventArgs
    {
        public readonly int Page;
        public readonly Exception Exception;
        public bool Handled;

        //** ctor
        internal ReportErrorEventArgs(int page, Exception e, bool fatal)
        {
            this.Page = page;
            this.Exception = e;
            // A non-fatal error starts out handled and a fatal one unhandled; handlers can
            // overwrite this public field.
            this.Handled = !fatal;
        }
    }

    public class ReportGetScriptObjectEventArgs : EventArgs
    {
        private string _name;
        private object _object;

        public ReportGetScriptObjectEventArgs(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Stays null unless a handler assigns it.
        /// </summary>
        public object Object
        {
            get { return _object; }
            set { _object = value; }
        }
    }
}
