using System;
using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Describes FlexReport page event data.
    /// </summary>
    public class ReportEventArgs : EventArgs
    {
        /// <summary>Page Number (zero-based).</summary>
        public readonly int Page;
        /// <summary>Section type.</summary>
        public readonly SectionTypeEnum Section;

        /// <summary>
        /// Page is zero-based, as the field's documentation states.
        /// </summary>
        internal ReportEventArgs(int page, SectionTypeEnum section)
        {
            this.Page = page;
            this.Section = section;
        }

        internal ReportEventArgs(int page)
        {
            this.Page = page;
            // Section is set to Undefined when the event is not tied to a particular section.
            this.Section = SectionTypeEnum.Undefined;
        }
    }

    /// <summary>
    /// Describes FlexReport error event data.
    /// </summary>
    public class ReportErrorEventArgs : EventArgs
    {
        /// <summary>Page we were rendering when the exception was thrown.</summary>
        public readonly int Page;
        /// <summary>Exception that has been thrown.</summary>
        public readonly Exception Exception;
        /// <summary>Indicates whether the error has been handled.</summary>
        /// <remarks>
        /// Set this to true to tell FlexReport to continue rendering.
        /// </remarks>
        public bool Handled;

        internal ReportErrorEventArgs(int page, Exception e, bool fatal)
        {
            this.Page = page;
            this.Exception = e;
            // Handled starts as true for non-fatal errors, so rendering continues unless a handler
            // clears it. For fatal errors it starts as false.
            this.Handled = !fatal;
        }
    }

    /// <summary>
    /// Describes FlexReport get script object event data.
    /// </summary>
    public class ReportGetScriptObjectEventArgs : EventArgs
    {
        private string _name;
        /// <summary>
        /// This stays null until a handler assigns an object for the requested name.
        /// </summary>
        private object _object;

        /// <summary>
        /// Creates an instance of ReportGetScriptObjectEventArgs.
        /// </summary>
        /// <param name="name">The name of an requested object.</param>
        public ReportGetScriptObjectEventArgs(string name)
        {
            _name = name;
        }

        /// <summary>The name of an requested object.</summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>An object.</summary>
        /// <remarks>
        /// Set this to return an object to report engine.
        /// </remarks>
        public object Object
        {
            get { return _object; }
            set { _object = value; }
        }
    }
}
