/*
 * Holds the passwords, permission flags and encryption type that PdfFilter copies to and from its
 * options form. PdfFilter.Init turns these values into an encryption handler. Every permission
 * starts allowed, both passwords start empty, and the encryption type starts at Standard40.
 */
namespace C1.Win.Document.Export
{
    public class PdfSecurityOptions
    {
        /// <summary>
        /// Each permission flag defaults to true, so a fresh instance grants copying, annotation
        /// editing, content editing and printing.
        /// </summary>
        private bool _allowCopyContent = true;

        public bool AllowCopyContent
        {
            get { return _allowCopyContent; }
            set { _allowCopyContent = value; }
        }
        
        private bool _allowEditAnnotations = true;

        public bool AllowEditAnnotations
        {
            get { return _allowEditAnnotations; }
            set { _allowEditAnnotations = value; }
        }
        
        private bool _allowEditContent = true;

        public bool AllowEditContent
        {
            get { return _allowEditContent; }
            set { _allowEditContent = value; }
        }
        
        private bool _allowPrint = true;

        public bool AllowPrint
        {
            get { return _allowPrint; }
            set { _allowPrint = value; }
        }

        /// <summary>
        /// Both passwords are passed unchanged to the PDF encryption handler and default to empty
        /// strings.
        /// </summary>
        private string _ownerPassword = string.Empty;

        public string OwnerPassword
        {
            get { return _ownerPassword; }
            set { _ownerPassword = value; }
        }

        private string _userPassword = string.Empty;

        public string UserPassword
        {
            get { return _userPassword; }
            set { _userPassword = value; }
        }

        /// <summary>
        /// With Standard40 as the default, merely creating an instance makes PdfFilter.Init use the
        /// 40-bit handler.
        /// </summary>
        private PdfEncryptionType _pdfEncryptionType = PdfEncryptionType.Standard40;

        /// <summary>
        /// NotPermit (no encryption; the enum has no None) is never reported back: reading it
        /// yields Standard40, so once options exist some encryption is always applied.
        /// </summary>
        public PdfEncryptionType EncryptionType
        {
            get { return _pdfEncryptionType == PdfEncryptionType.NotPermit ? PdfEncryptionType.Standard40 : _pdfEncryptionType; }
            set { _pdfEncryptionType = value; }
        }
    }
}
