/*
 * A design-time drop-down form that lets the user turn each exporter in the pane's ExportOptions
 * on or off and edit the selected exporter's Preview, ShowOptions and OptionsDialogClassName
 * settings. The checked list is built once from the ExportOptions properties that hold
 * ExporterOptions values. After that, RefreshControlsValues keeps the check marks and the
 * selected-exporter group in step with the model. Each edit handler returns while UpdateLocked is
 * set, writes inside a change-property section for ExportOptions, then calls FullRefresh. List
 * items store a PropertyDescriptor, not the options object, so every read fetches the current
 * value from ExportOptions.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.Design;

namespace C1.Win.FenleVel.Design {
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class PreviewPaneExportForm : PreviewPaneFormBase {
		#region private methods
		/// <summary>
		/// Only properties whose value is an ExporterOptions become list items, each checked
		/// according to its Enabled flag.
		/// </summary>
		private void FillExporterList() {
			this.m_chklExporters.Items.Clear();
			foreach( PropertyDescriptor pd in TypeDescriptor.GetConverter( this.Control.ExportOptions ).GetProperties( this.Control.ExportOptions ) ) {
				ExporterOptions eo = pd.GetValue( this.Control.ExportOptions ) as ExporterOptions;
				if( eo != null ) {
					this.m_chklExporters.Items.Add( new ExporterListItem( pd, eo.ExportProvider.FormatName ), eo.Enabled );
				}
			}
			// Selecting the first item makes an exporter current so the options group has content;
			// this assumes at least one item was added.
			this.m_chklExporters.SelectedIndex = 0;
		}

		/// <summary>
		/// Returns null when nothing is selected or when reading the property throws, so callers
		/// treat both cases as "no exporter".
		/// </summary>
		private ExporterOptions GetCurrentExporterOptions() {
			try {
				ExporterListItem eli = this.m_chklExporters.SelectedItem as ExporterListItem;
				if( eli != null ) {
					return eli.PropertyDescriptor.GetValue( this.Control.ExportOptions ) as ExporterOptions;
				}
			}
			catch {
			}
			return null;
		}
		#endregion

		#region internal classes
		/// <summary>
		/// The list box shows ToString, so the user sees the exporter's format name, while the
		/// descriptor is used to read the live options.
		/// </summary>
		private class ExporterListItem {
			#region private fields
			private PropertyDescriptor _pd;
			private string _name = string.Empty; 
			#endregion

			#region ctor
			public ExporterListItem( PropertyDescriptor pd, string name ) {
				this._pd = pd;
				this._name = name;
			}
			#endregion

			#region public
			public override string ToString() {
				return this._name;
			}
			#endregion

			#region public properties
			public PropertyDescriptor PropertyDescriptor {
				get {
					return this._pd;
				}
			} 
			#endregion
		} 
		#endregion

		#region ctor
		public PreviewPaneExportForm() {
			this.InitializeComponent();
			this.m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneExport;
			C1.Win.Localization.StringsManager.LocalizeControl( typeof( DesignStrings ), this, this.GetType() );
		}
		#endregion

		#region DropDownFormBase
		protected override void RefreshControlsState() {
			base.RefreshControlsState();
			// The reset link is enabled only when ShouldSerialize reports that ExportOptions
			// differs from its defaults.
			this.m_lblResetToDefault.Enabled = this.Control.ExportOptions.ShouldSerialize();
		}

		protected override void RefreshControlsValues() {
			base.RefreshControlsValues();
			try {
				// The list is filled only on the first refresh, so later refreshes keep the item
				// order and selection and only update the check marks.
				if( this.m_chklExporters.Items.Count == 0 ) {
					this.FillExporterList();
				}
				else {
					for( int i = 0; i < this.m_chklExporters.Items.Count; i++ ) {
						ExporterOptions eo = ( (ExporterListItem) this.m_chklExporters.Items[i] ).PropertyDescriptor.GetValue( this.Control.ExportOptions ) as ExporterOptions;
						if( eo != null ) {
							this.m_chklExporters.SetItemChecked( i, eo.Enabled );
						}
					}
				}

				// Every option control is first reset to indeterminate and disabled, so a control
				// stays disabled when the selected exporter does not expose that property.
				this.m_chkPreview.CheckState = CheckState.Indeterminate;
				this.m_chkPreview.Enabled = false;
				this.m_chkShowOptions.CheckState = CheckState.Indeterminate;
				this.m_chkShowOptions.Enabled = false;
				this.m_cpicOptionsDialogClassName.TypeDescriptorContext = null;
				this.m_cpicOptionsDialogClassName.Editor = null;
				this.m_cpicOptionsDialogClassName.Value = null;
				this.m_cpicOptionsDialogClassName.Enabled = false;
				this.m_lblOptionsDialogClassName.Enabled = false;

				this.m_grpSelectedExporter.Text = string.Empty;
				ExporterOptions eo2 = this.GetCurrentExporterOptions(); // get single selected exporter options
				if( eo2 != null ) {
					this.m_chklExporters.SetItemChecked( this.m_chklExporters.SelectedIndex, eo2.Enabled );
					this.m_grpSelectedExporter.Text = string.Format( DesignStrings.PreviewPane.ExportOptionsFmt, eo2.ExportProvider.FormatName );
					// Controls are driven by the properties the type descriptor exposes for this
					// exporter. Preview and ShowOptions follow eo2.Enabled, but the dialog class
					// editor is enabled whenever the property exists.
					foreach( PropertyDescriptor pd in TypeDescriptor.GetConverter( eo2 ).GetProperties( eo2 ) ) {
						switch( pd.Name ) {
							case "Preview":
								this.m_chkPreview.CheckState = eo2.Preview ? CheckState.Checked : CheckState.Unchecked;
								this.m_chkPreview.Enabled = eo2.Enabled;
								break;
							case "ShowOptions":
								this.m_chkShowOptions.CheckState = eo2.ShowOptions ? CheckState.Checked : CheckState.Unchecked;
								this.m_chkShowOptions.Enabled = eo2.Enabled;
								break;
							case "OptionsDialogClassName":
								// The context gives the external editor the exporter instance, the
								// property descriptor and the designer as its service provider.
								TypeDescriptorContextImpl tdc = new TypeDescriptorContextImpl( eo2, pd, this.Designer, this.Designer );
								this.m_cpicOptionsDialogClassName.TypeDescriptorContext = tdc;
								this.m_cpicOptionsDialogClassName.Editor = pd.GetEditor( typeof( UITypeEditor ) ) as UITypeEditor;
								this.m_cpicOptionsDialogClassName.Value = eo2.OptionsDialogClassName;
								this.m_cpicOptionsDialogClassName.Enabled = true;
								this.m_lblOptionsDialogClassName.Enabled = true;
								break;
						}
					}
				}
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.ToString() );
			}
		}
		#endregion

		#region event handlers
		private void m_lblResetToDefault_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
			if( this.UpdateLocked ) {
				return;
			}
			try {
				// Change notification is raised before Reset; if it throws, the handler returns
				// before anything is modified.
				this.Designer.ComponentChangeService.OnComponentChanging( this.Control, null );
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message );
				return;
			}
			this.Control.ExportOptions.Reset();
			this.Control.UpdatePreview();
			// The matching changed notification follows the reset and the preview update.
			this.Designer.ComponentChangeService.OnComponentChanged( this.Control, null, null, null );
			this.FullRefresh();
		}

		private void m_chklExporters_SelectedIndexChanged( object sender, EventArgs e ) {
			this.FullRefresh();
		}

		/// <summary>
		/// The handlers below share one pattern: they ignore events raised during refresh, act only
		/// on the selected exporter, write inside a change section and then refresh the whole form.
		/// </summary>
		private void m_chkPreview_CheckedChanged( object sender, EventArgs e ) {
			if( this.UpdateLocked ) {
				return;
			}
			ExporterOptions eo = this.GetCurrentExporterOptions(); // get single selected exporter options
			if( eo == null ) {
				return;
			}
			try {
				using( this.Designer.CreateChangePropertySection( this.Control, "ExportOptions" ) ) {
					eo.Preview = this.m_chkPreview.Checked;
				}
				this.FullRefresh();
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message );
			}
		}

		private void m_chkShowOptions_CheckedChanged( object sender, EventArgs e ) {
			if( this.UpdateLocked ) {
				return;
			}
			ExporterOptions eo = this.GetCurrentExporterOptions(); // get single selected exporter options
			if( eo == null ) {
				return;
			}
			try {
				using( this.Designer.CreateChangePropertySection( this.Control, "ExportOptions" ) ) {
					eo.ShowOptions = this.m_chkShowOptions.Checked;
				}
				this.FullRefresh();
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message );
			}
		}

		/// <summary>
		/// ItemCheck fires before the item's check state changes, so the new state is read from
		/// e.NewValue.
		/// </summary>
		private void m_chklExporters_ItemCheck( object sender, ItemCheckEventArgs e ) {
			if( this.UpdateLocked ) {
				return;
			}
			ExporterOptions eo = this.GetCurrentExporterOptions(); // get single selected exporter options
			if( eo == null ) {
				return;
			}
			try {
				using( this.Designer.CreateChangePropertySection( this.Control, "ExportOptions" ) ) {
					eo.Enabled = e.NewValue == CheckState.Checked;
				}
				this.FullRefresh();
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message );
			}
		}

		private void m_cpicOptionsDialogClassName_ValueChanged( object sender, EventArgs e ) {
			if( this.UpdateLocked ) {
				return;
			}
			ExporterOptions eo = this.GetCurrentExporterOptions(); // get single selected exporter options
			if( eo == null ) {
				return;
			}
			try {
				using( this.Designer.CreateChangePropertySection( this.Control, "ExportOptions" ) ) {
					eo.OptionsDialogClassName = this.m_cpicOptionsDialogClassName.Value as string;
				}
				this.FullRefresh();
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message );
			}
		} 
		#endregion
	}
}
