/*
 * Provides the shared shell of every export options dialog: OK, Cancel, preview, document info and
 * output range controls, all bound to one Exporter. CreateForm builds the form, attaches the
 * exporter and then calls Init, which enables each control by asking the exporter and its provider
 * what they support. The document info and output range buttons each open a sub-dialog seeded from
 * the stored value. They store the result only when that dialog returns OK, so cancelling keeps
 * the earlier value.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel.Forms;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Base class for all the export options dialogs.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class ExportOptionsFormBase : BaseForm
	{
		/// <summary>
		/// Null until the user confirms the document info dialog or a caller sets DocumentInfo.
		/// </summary>
		private DocumentInfo _documentInfo;
		private OutputRange _range;

		/// <summary>
		/// Set only by CreateForm. Without it, ExportProvider and Document return null and the Can*
		/// checks all return false.
		/// </summary>
		private Exporter _exporter;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExportOptionsFormBase()
		{
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(ExportOptionsFormBase));
		}

        /// <summary>
        /// Refreshed by CanSetOutputRange and passed to the range dialog; -1 means it has not been
        /// computed yet.
        /// </summary>
        private int _maxPageNumber = -1;

		/// <summary>
		/// Initializes controls.
		/// </summary>
		protected virtual void Init()
		{
			m_btnDocumentInfo.Enabled = this.CanSetDocumentInfo();
            m_btnOutputRange.Enabled = this.CanSetOutputRange();
			m_chkPreview.Enabled = this.CanPreview();
			// A disabled preview box is also cleared so that Preview does not report true after
			// Init when the exporter cannot preview.
			if (!m_chkPreview.Enabled)
			{
				m_chkPreview.Checked = false;
			}
		}

        /// <summary>
        /// Create form.
        /// </summary>
		public static ExportOptionsFormBase CreateForm(Exporter exporter, Type customType, Type defaultType)
		{
			ExportOptionsFormBase form;
			if ( customType == null )
			{
				// Without a custom type the default type is used; either type must derive from
				// ExportOptionsFormBase or the cast throws.
				form = (ExportOptionsFormBase)Activator.CreateInstance(defaultType);
			}
			else
			{
				form = (ExportOptionsFormBase)Activator.CreateInstance(customType);
			}
			// The exporter is attached before Init because Init reads it through the Can* checks.
			form._exporter = exporter;
			form.Init();
			return form;
		}

		/// <summary>
		/// Exporter that shows this form.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Exporter Exporter
		{
			get
			{
				return _exporter;
			}
		}

		/// <summary>
		/// Current export provider.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExportProvider ExportProvider
		{
			get
			{
				if ( _exporter != null )
				{
					return _exporter.ExportProvider;
				}
				return null;
			}
		}

		/// <summary>
		/// Exporting document.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Document
		{
			get
			{
				if ( _exporter != null )
				{
					return _exporter.Document;
				}
				return null;
			}
		}

		/// <summary>
		/// Whether the exported file will be opened immediately after the OK button pressed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Preview
		{
			get
			{
                return m_chkPreview.Checked;
			}
			set
			{
                m_chkPreview.Checked = value;
			}
		}

		/// <summary>
		/// Document info.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DocumentInfo DocumentInfo
		{
			get
			{
				return _documentInfo;
			}
			set
			{
				_documentInfo = value;
			}
		}

		/// <summary>
		/// Specifies the pages to be exported.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OutputRange Range
		{
			get
			{
				return _range;
			}
            set
            {
                _range = value;
            }
		}

        private void m_btnDocumentInfo_Click(object sender, EventArgs e)
		{
			if (!CanSetDocumentInfo())
			{
				return;
			}

			using (DocumentInfoForm dlg = DocumentInfoForm.CreateForm(this.Exporter.DocumentInfoFormClass, typeof(DocumentInfoForm)))
			{
				dlg.SupportedFields = this.ExportProvider.SupportedDocumentInfoFields;
				// Seeds the dialog with the current values when there are any.
				if ( _documentInfo != null )
				{
					dlg.SetDocumentInfo(_documentInfo);
				}
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if ( _documentInfo == null )
					{
						_documentInfo = dlg.BuildDocumentInfo();
					}
					else
					{
						// Copies into the existing object instead of replacing it, so anything
						// already holding that DocumentInfo sees the edit.
						_documentInfo.AssignFrom(dlg.BuildDocumentInfo());
					}
				}
			}

		}

        private void m_btnOutputRange_Click(object sender, EventArgs e)
        {
            // Besides acting as a guard, this call refreshes _maxPageNumber from the document
            // before it is handed to the dialog.
            if (!this.CanSetOutputRange())
			{
				return;
			}

            using (OutputRangeForm dlg = OutputRangeForm.CreateForm(this.Exporter.RangeFormClass, typeof(OutputRangeForm)))
			{
				if ( _range != null )
				{
					dlg.SetOutputRange(_range);
				}
				dlg.AllowAll = this.ExportProvider.CanExportRange(OutputRangeTypeEnum.All);
				dlg.AllowPageList = this.ExportProvider.CanExportRange(OutputRangeTypeEnum.PageList);
				dlg.AllowPageRange = this.ExportProvider.CanExportRange(OutputRangeTypeEnum.PageRange);
				dlg.MaxPageNumber = _maxPageNumber;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Unlike document info, the range is replaced with a new object.
					_range = dlg.BuildOutputRange();
				}
			}
		}

		private bool CanPreview()
		{
			if (this.Exporter == null)
			{
				return false;
			}

			return this.Exporter.CanPreview;
		}

        private bool CanSetDocumentInfo()
        {
            if (this.ExportProvider == null)
            {
                return false;
            }

            if (this.ExportProvider.SupportedDocumentInfoFields == DocumentInfoFields.None) // was DocumentInfoFieldsEnum, a name no edition declares (the providers answer DocumentInfoFields)
            {
                return false;
            }

            return true;
        }

		private bool CanSetOutputRange()
		{
			if (this.Exporter == null)
			{
				return false;
			}

            // Computed here so the dialog can bound page numbers. A document with 0 pages, or any
            // non-positive count, disables the range button.
            _maxPageNumber = ExportUtil.GetMaxPageNumber(this.Exporter.Document);

            if (_maxPageNumber <= 0)
            {
                return false;
            }

			// The range button is useful only if the provider supports at least one of the three
			// range kinds.
			if (!this.ExportProvider.CanExportRange(OutputRangeTypeEnum.All) &&
				!this.ExportProvider.CanExportRange(OutputRangeTypeEnum.PageList) &&
				!this.ExportProvider.CanExportRange(OutputRangeTypeEnum.PageRange))
			{
				return false;
			}

			return true;
		}
    }
}
