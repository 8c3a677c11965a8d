// The schedule's printing entry while the document engine is out of the build (see README): the
// first-commit PrintInfo (src/C1/Schedule/Printing/PrintInfo.cs) needs the engine's print styles,
// document and preview wrappers and its option forms, which no part holds. This class keeps the
// members the control and the appointment form call, in the state the first-commit class is in when
// no C1PrintDocument can be had: printing and preview are not enabled, and the print calls do nothing.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Schedule;
using C1.Win.Schedule;

namespace C1.Schedule.Printing
{
    /// <summary>
    /// Information related to printing the schedule. Without the document engine
    /// (<see cref="PrintDocumentWrapper.C1PrintDocument"/> is null), printing is not enabled.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PrintInfo
    {
        private readonly C1Schedule _schedule;
        private readonly PrintDocumentWrapper _printDoc = new PrintDocumentWrapper();
        private readonly PreviewWrapper _preview = new PreviewWrapper();
        private readonly PrintStyleCollection _printStyles = new PrintStyleCollection();
        private bool _enablePrint = true;

        internal PrintInfo(C1Schedule schedule)
        {
            _schedule = schedule;
        }

        /// <summary>
        /// Determines whether print operations are enabled: the flag, and outside design mode a
        /// document to print into.
        /// </summary>
        [DefaultValue(true)]
        public bool IsPrintingEnabled
        {
            get
            {
                bool ret = _enablePrint;
                if (_schedule == null || !_schedule.IsDesignMode)
                    ret = ret && _printDoc.C1PrintDocument != null;
                return ret;
            }
            set { _enablePrint = value; }
        }

        /// <summary>Determines whether print preview is enabled.</summary>
        [Browsable(false)]
        public bool IsPreviewEnabled
        {
            get { return IsPrintingEnabled && _preview.C1PrintPreviewDialog != null; }
        }

        /// <summary>The collection of printing styles (none without the document engine).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PrintStyleCollection PrintStyles
        {
            get { return _printStyles; }
        }

        /// <summary>The print document wrapper.</summary>
        [Browsable(false)]
        public PrintDocumentWrapper PrintDocumentHelper
        {
            get { return _printDoc; }
        }

        /// <summary>The preview wrapper.</summary>
        [Browsable(false)]
        public PreviewWrapper PreviewHelper
        {
            get { return _preview; }
        }

        /// <summary>Prints the current style; nothing happens while printing is not enabled.</summary>
        public void Print()
        {
            if (!IsPrintingEnabled)
                return;
        }

        /// <summary>Prints the appointment; nothing happens while printing is not enabled.</summary>
        public void Print(Appointment appointment)
        {
            if (!IsPrintingEnabled)
                return;
        }

        /// <summary>Shows the preview of the current style; nothing happens while preview is not enabled.</summary>
        public void Preview()
        {
            if (!IsPreviewEnabled)
                return;
        }

        /// <summary>Shows the preview of the appointment; nothing happens while preview is not enabled.</summary>
        public void Preview(Appointment appointment)
        {
            if (!IsPreviewEnabled)
                return;
        }
    }

    /// <summary>
    /// The wrapper of the document the schedule prints into; the document engine is not in the build,
    /// so there is no document.
    /// </summary>
    public class PrintDocumentWrapper : IDisposable
    {
        /// <summary>The engine's document component; null, as the engine is not in the build.</summary>
        [Browsable(false)]
        public Component C1PrintDocument
        {
            get { return null; }
        }

        /// <summary>Releases the document.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The wrapper of the engine's preview dialog; null without the engine.</summary>
    public class PreviewWrapper : IDisposable
    {
        /// <summary>The engine's preview dialog; null, as the engine is not in the build.</summary>
        [Browsable(false)]
        public System.Windows.Forms.Form C1PrintPreviewDialog
        {
            get { return null; }
        }

        /// <summary>Releases the dialog.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A printing style: its description and the name shown for it.</summary>
    public partial class PrintStyle
    {
        /// <summary>The style's description (its key in the localized strings).</summary>
        public string Description { get; set; }

        /// <summary>The name shown for the style.</summary>
        public string DisplayName { get; set; }
    }

    /// <summary>The printing styles, keyed by their description.</summary>
    public class PrintStyleCollection : KeyedCollection<string, PrintStyle>
    {
        /// <inheritdoc/>
        protected override string GetKeyForItem(PrintStyle item)
        {
            return item.Description;
        }
    }
}
