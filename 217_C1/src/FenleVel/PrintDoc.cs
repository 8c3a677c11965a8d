/*
 * Connects the PrintDocumentBase printing steps to one C1PrintDocument owner and copies the title
 * and page settings between that owner and this PrintDocument. It never reports the owner as
 * dirty, so the document is regenerated only after a layout change or when it has no pages.
 */
using System.Drawing.Printing;

namespace C1.FenleVel
{
    // PrintDocument interface implementation based on PrintDocument provided
    // in .NET Framework
    internal class PrintDoc : PrintDocumentBase
    {
        private C1PrintDocument _owner;

        public PrintDoc(C1PrintDocument owner)
        {
            _owner = owner;
        }

        protected override C1PrintDocument C1Document
        {
            get
            {
                return _owner;
            }
        }

        protected override bool IsC1DocumentDirty()
        {
            return false;
        }

        protected override void GenerateC1Document()
        {
            // Only reflowable documents are regenerated, and others print the pages they already
            // have.
            if (Owner.Reflowable)
                Owner.Generate();
        }

        public override bool CopyPropertiesToC1Document()
        {
            Owner.DocumentInfo.Title = this.DocumentName;
            PageSettings ps = Owner.PageLayout.PageSettings.ToPageSettings(Owner, DefaultPageSettings.PrinterSettings);
            // The owner's layout is compared with the printer's before AssignFrom overwrites it,
            // because comparing afterwards would always find no change.
            bool printerChanged = ps.Bounds != DefaultPageSettings.Bounds || ps.Margins != DefaultPageSettings.Margins;
            Owner.PageLayout.PageSettings.AssignFrom(DefaultPageSettings);
            return printerChanged;
        }

        public override void CopyPropertiesFromC1Document()
        {
            DocumentName = Owner.DocumentInfo.Title;
            DefaultPageSettings = Owner.PageLayout.PageSettings.ToPageSettings(Owner, DefaultPageSettings.PrinterSettings);
        }

        public C1PrintDocument Owner
        {
            get
            {
                return _owner;
            }
        }
    }
}
