using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Utils;
using System.ComponentModel;
using C1.Win.CalviNix;
using C1.Win.Localization;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>
    /// Base for the theme tree's drop-down forms, giving subclasses an optional reference picker on
    /// a docking tab. Subclasses opt in by overriding ReferenceControl and DockingTab; with
    /// neither, reference handling and styling do nothing. On each show the form restores the
    /// picker's saved state, copies AllowReference from the owning ThemeTreeEditor and initialises
    /// the picker with that owner. On hide it saves the state and initialises the picker with null.
    /// AllowReference adds or removes the picker's tab page.
    /// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[EndUserLocalizeOptions(new string[] { })]
	public class ThemeTreeDropDownForm : DropDownForm
	{
		private const bool c_DefAllowReference = true;

		// Nesting counter for BeginUpdate and EndUpdate; UpdateLocked is true while it is
		// non-zero, so each BeginUpdate needs a matching EndUpdate.
		private int _updateCount;		
		private bool _allowReference = c_DefAllowReference;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ThemeTreeDropDownForm()
		{
			InitializeComponent();
		}

		protected void LoadSettings()
		{
			if(ReferenceControl == null)
				return;
			// Load and save use the same form-level settings path, so the state saved on hide is
			// what the next show restores.
			ReferenceControl.LoadState(AppSettings, AppSettings.GetFormSettingsPath("DropDownThemeTree", FormSettingsLevel.Form));
		}

		protected void SaveSettings()
		{
			if(ReferenceControl == null)
				return;
			ReferenceControl.SaveState(AppSettings, AppSettings.GetFormSettingsPath("DropDownThemeTree", FormSettingsLevel.Form));
		}

		protected void BeginUpdate()
		{
			_updateCount++;
		}

		protected void EndUpdate()
		{
			_updateCount--;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// In design mode only the base handling runs; settings and the picker are left
			// untouched.
			if(this.DesignMode)
				return;
			if(this.Visible)
			{
				LoadSettings();
				this.AllowReference = this.OwnerControl.AllowReference;
			}
			else
			{
				SaveSettings();
			}
			// The picker gets the owner only while the form is visible and references are allowed;
			// in every other case it is initialised with null.
			if(ReferenceControl != null)
			{
				if(this.Visible && this.AllowReference)
					this.ReferenceControl.Init(this.OwnerControl);
				else
					this.ReferenceControl.Init(null);
			}
		}

		protected bool UpdateLocked
		{
			get { return _updateCount != 0; }
		}

		protected AppSettings AppSettings
		{
			get { return DesignerData.AppSettings; }
		}

		protected virtual C1.Win.CalviNix.C1DockingTab DockingTab
		{
			get { return null; }
		}

		protected virtual ReferenceDropDownControl ReferenceControl
		{
			get { return null; }
		}

		protected virtual C1.Win.CalviNix.C1DockingTabPage ReferenceTabPage
		{
			// The tab page is found as the picker's direct parent rather than stored, so
			// subclasses whose picker sits directly on a page need no further override.
			get { return ReferenceControl.Parent as C1.Win.CalviNix.C1DockingTabPage; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.GaldaZo.VisualStyle VisualStyle
		{
			get
			{
				if(this.DockingTab == null)
					return C1.Win.GaldaZo.VisualStyle.Custom;
				// The CalviNix and GaldaZo styles are mapped by member name. Enum.Parse throws
				// for a name that exists in only one of the two enums.
				return (C1.Win.GaldaZo.VisualStyle)Enum.Parse(typeof(C1.Win.GaldaZo.VisualStyle), this.DockingTab.VisualStyle.ToString());
			}
			set
			{
				if(this.DockingTab == null)
					return;
				this.DockingTab.VisualStyle = (C1.Win.CalviNix.VisualStyle)Enum.Parse(typeof(C1.Win.CalviNix.VisualStyle), value.ToString());
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowReference
		{
			// False whenever there is no picker, whatever the stored flag says.
			get { return ReferenceControl != null  && _allowReference; }
			set
			{
				if(ReferenceControl == null)
					return;
				// An unchanged value returns early, which keeps the page from being added a second
				// time or removed when it is already gone.
				if(_allowReference == value)
					return;
				_allowReference = value;
				if(_allowReference)
					this.DockingTab.TabPages.Add(this.ReferenceTabPage);
				else
					this.DockingTab.TabPages.Remove(this.ReferenceTabPage);
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ThemeTreeEditor OwnerControl
		{
			get 
			{ 
				// The base owner is cast, so this form expects a ThemeTreeEditor owner; a null
				// owner gives null.
				return (ThemeTreeEditor)base.OwnerControl;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get 
			{
				if(this.OwnerControl != null)
					return this.OwnerControl.ThemeHandler;
				return null;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.C1Themes.C1Theme Theme
		{
			get 
			{
				if(this.OwnerControl != null)
					return this.OwnerControl.Theme;
				return null;
			}
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ThemeTreeDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Name = "ThemeTreeDropDownForm";
			this.Text = "ThemeTreeDropDownForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
