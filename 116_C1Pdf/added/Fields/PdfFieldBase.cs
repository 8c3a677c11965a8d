// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs, src/PdfSignature.cs) and
// the form export's (062's PdfExportUtils): the properties every form field has. No part holds it.
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Pdf
{
    /// <summary>
    /// The base of the form fields placed with <see cref="C1PdfDocument.AddField"/>.
    /// </summary>
    public abstract class PdfFieldBase
    {
        /// <summary>
        /// The font text fields show when none is set.
        /// </summary>
        internal static readonly Font DefaultFont = new Font("Arial", 10);

        internal PdfAcrofield _af;
        internal Font _font;
        internal PdfAcrofieldFlags _options;
        internal FieldVisibility _visibility = FieldVisibility.Visible;
        internal object _value;
        internal object _defaultValue;
        string _name;
        string _text;
        string _defaultText;
        string _toolTip;
        Color _backColor = Color.Empty;
        Color _foreColor = Color.Black;
        Color _borderColor = Color.Empty;
        FieldBorderWidth _borderWidth = FieldBorderWidth.Thin;
        FieldBorderStyle _borderStyle = FieldBorderStyle.Solid;
        int _rotation;

        internal PdfFieldBase()
        {
        }

        /// <summary>
        /// Gets or sets the name of the field; radio buttons of one name form one group.
        /// </summary>
        public string Name
        {
            get { return _name ?? string.Empty; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the text the field shows.
        /// </summary>
        public virtual string Text
        {
            get { return _text ?? string.Empty; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets or sets the text the field shows when the form is reset.
        /// </summary>
        public string DefaultText
        {
            get { return _defaultText ?? string.Empty; }
            set { _defaultText = value; }
        }

        /// <summary>
        /// Gets or sets the value of the field.
        /// </summary>
        public virtual object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the value the field takes when the form is reset.
        /// </summary>
        public virtual object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the text a viewer shows over the field.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip ?? string.Empty; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Gets or sets the font of the field's text.
        /// </summary>
        public Font Font
        {
            get { return _font ?? DefaultFont; }
            set { _font = value; }
        }

        /// <summary>
        /// Gets or sets the background color; Color.Empty (the default) draws none.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the text and checkmarks.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the border color; Color.Empty (the default) draws no border.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        [DefaultValue(FieldBorderWidth.Thin)]
        public FieldBorderWidth BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        /// <summary>
        /// Gets or sets the style of the border.
        /// </summary>
        [DefaultValue(FieldBorderStyle.Solid)]
        public FieldBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        /// <summary>
        /// Gets or sets whether the field is shown and printed.
        /// </summary>
        public FieldVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        /// <summary>
        /// Gets or sets the rotation of the field's appearance in degrees; a multiple of 90.
        /// </summary>
        [DefaultValue(0)]
        public int Rotation
        {
            get { return _rotation; }
            set
            {
                if (value % 90 != 0)
                    throw new ArgumentException("The rotation must be a multiple of 90 degrees.", "value");
                _rotation = value;
            }
        }

        internal bool GetOption(PdfAcrofieldFlags flag)
        {
            return (_options & flag) != 0;
        }

        internal void SetOption(PdfAcrofieldFlags flag, bool value)
        {
            if (value)
                _options |= flag;
            else
                _options &= ~flag;
        }

        /// <summary>
        /// The kind of field, which gives its /FT.
        /// </summary>
        internal abstract PdfFieldType FieldType { get; }

        internal bool IsRadio
        {
            get { return this is PdfRadioButton; }
        }
    }
}
