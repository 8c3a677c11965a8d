using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.Document.Export
{
    /// <summary>
	/// Represents options form for exporting <see cref="TiffFilter"/>.
	/// </summary>
    [EndUserLocalizeOptions]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class TiffOptionsForm : RasterImageOptionsForm
	{
        /// <summary>
		/// Initializes a new instance of the <see cref="TiffOptionsForm"/> class.
		/// </summary>
		public TiffOptionsForm()
		{
			// This runs after the base constructor, so it moves the inherited resolution controls
			// down to free the top row for Monochrome.
			InitializeComponent();

			// Base localization has already run. This call applies the strings for this type.
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(TiffOptionsForm));
		}

		/// <summary>
		/// Gets the <see cref="TiffFilter"/> to which this form applies the options.
		/// </summary>
		/// <remarks>
		/// Normal user should never need to use this property, it is designed for developer utilizing this form.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TiffFilter Exporter
		{
			// Returns null when no exporter is set. It throws if the exporter is not a TiffFilter.
			get { return (TiffFilter)base.Exporter; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether monochrome.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Monochrome
        {
            get { return m_chkMonochrome.Checked; }
            set { m_chkMonochrome.Checked = value; }
        }
    }
}
