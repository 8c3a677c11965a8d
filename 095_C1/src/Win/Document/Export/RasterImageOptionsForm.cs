using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Represents options form for exporting <see cref="RasterImageFilter"/>.
	/// </summary>
    [EndUserLocalizeOptions]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class RasterImageOptionsForm : ImageOptionsForm
	{

        /// <summary>
		/// Initializes a new instance of the <see cref="RasterImageOptionsForm"/> class.
		/// </summary>
		public RasterImageOptionsForm()
		{
			// Base controls such as m_btnOk already exist at this point, because the designer code
			// here sets their tab order and position.
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(Strings), this, typeof(RasterImageOptionsForm));
		}

		/// <summary>
		/// Gets the <see cref="RasterImageFilter"/> to which this form applies the options.
		/// </summary>
		/// <remarks>
		/// Normal user should never need to use this property, it is designed for developer utilizing this form.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RasterImageFilter Exporter
		{
			get { return (RasterImageFilter)base.Exporter; }
		}

        /// <summary>
        /// Gets or sets resolution.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Resolution 
        { 
            get { return (float)m_nudResolution.Value; }
            // NumericUpDown accepts only 0..65535 here and throws outside that range. Fractional
            // values survive the decimal round trip.
            set { m_nudResolution.Value = (decimal)value; }
        }
    }
}
