// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs) and the form export's
// (062's PdfExportUtils): check boxes and radio buttons. No part holds them.
using System;
using System.ComponentModel;

namespace C1.Pdf
{
    /// <summary>
    /// The base of the fields that are checked or not.
    /// </summary>
    public abstract class PdfRadioCheckBase : PdfFieldBase
    {
        CheckmarkType _checkmarkType = CheckmarkType.Default;

        internal PdfRadioCheckBase()
        {
        }

        /// <summary>
        /// Gets or sets whether the field is checked.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return _value is bool && (bool)_value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the field: whether it is checked.
        /// </summary>
        public override object Value
        {
            get { return Checked; }
            set { Checked = value != null && Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the value as text, True or False (case is ignored when set); the appearance
        /// draws the checkmark of a field with a text.
        /// </summary>
        public override string Text
        {
            get { return Checked.ToString(); }
            set { Checked = string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets or sets the mark a checked field shows.
        /// </summary>
        [DefaultValue(CheckmarkType.Default)]
        public CheckmarkType CheckmarkType
        {
            get { return _checkmarkType; }
            set { _checkmarkType = value; }
        }
    }

    /// <summary>
    /// A check box form field.
    /// </summary>
    public class PdfCheckBox : PdfRadioCheckBase
    {
        /// <summary>
        /// Initializes a new, unchecked check box.
        /// </summary>
        public PdfCheckBox()
        {
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.CheckBox; }
        }
    }

    /// <summary>
    /// A radio button form field; the radio buttons of one name form a group of which one is checked.
    /// </summary>
    public class PdfRadioButton : PdfRadioCheckBase
    {
        /// <summary>
        /// Initializes a new, unchecked radio button.
        /// </summary>
        public PdfRadioButton()
        {
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.RadioButton; }
        }
    }
}
