// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs) and the form export's
// (062's PdfExportUtils): the text field. No part holds it.
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Pdf
{
    /// <summary>
    /// The base of the fields whose value is their text.
    /// </summary>
    public abstract class PdfTextFieldBase : PdfFieldBase
    {
        internal PdfTextFieldBase()
        {
        }

        /// <summary>
        /// Gets or sets the value of the field: its text.
        /// </summary>
        public override object Value
        {
            get { return Text; }
            set { Text = value != null ? Convert.ToString(value) : null; }
        }

        /// <summary>
        /// Gets or sets the value the field takes when the form is reset: its default text.
        /// </summary>
        public override object DefaultValue
        {
            get { return DefaultText; }
            set { DefaultText = value != null ? Convert.ToString(value) : null; }
        }
    }

    /// <summary>
    /// A text box form field.
    /// </summary>
    public class PdfTextBox : PdfTextFieldBase
    {
        int _maxLength;
        StringAlignment _alignment = StringAlignment.Near;

        /// <summary>
        /// Initializes a new, empty text box.
        /// </summary>
        public PdfTextBox()
        {
        }

        /// <summary>
        /// Gets or sets the most characters the text may have; 0 for no limit.
        /// </summary>
        [DefaultValue(0)]
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _maxLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text.
        /// </summary>
        [DefaultValue(StringAlignment.Near)]
        public StringAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        /// <summary>
        /// Gets or sets whether the text may have several lines.
        /// </summary>
        [DefaultValue(false)]
        public bool IsMultiline
        {
            get { return GetOption(PdfAcrofieldFlags.Multiline); }
            set { SetOption(PdfAcrofieldFlags.Multiline, value); }
        }

        /// <summary>
        /// Gets or sets whether the text is shown as asterisks.
        /// </summary>
        [DefaultValue(false)]
        public bool IsPassword
        {
            get { return GetOption(PdfAcrofieldFlags.Password); }
            set { SetOption(PdfAcrofieldFlags.Password, value); }
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.Text; }
        }
    }
}
