/*
 * Base control for one property editor on a page of BaseThemePropertiesEditor. Init records the
 * owning editor and the theme item, then calls UpdateControl. Subclasses override UpdateControl
 * and UpdateValueFromLink, whose base versions do nothing. ThemeHandler is read through the owner,
 * so it follows the owner's current handler and is null before Init.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1Themes;

using GardeRel.Classes;

namespace GardeRel.Controls.DesignerControls.BTPD
{
	public class BtpEditorBase : BaseUserControl
	{
		#region Constants

		/// <summary>
		/// {0} becomes the table width in pixels and {1} the bold caption, shown beside a fixed
		/// caption image and above a rule.
		/// </summary>
		const string c_CaptionMask = "<table width=\"{0}px\">" +
					"<tr><td width=\"22px\"><img src='res://CaptionImage.png'></td><td><b>{1}</b><hr></td></tr>" +
					"</table>";

		#endregion
		#region Fields

		private BaseThemePropertiesEditor _owner;
		private ThemeItem _themeItem;

		#endregion

		#region Constructor

		public BtpEditorBase()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Can run more than once, because RefreshContent calls it again with the fresh item object
		/// from the theme.
		/// </summary>
		public virtual void Init(BaseThemePropertiesEditor owner, ThemeItem themeItem)
		{
			this._owner = owner;
			this._themeItem = themeItem;

			this.UpdateControl();
		}

		public virtual void UpdateControl()
		{
		}

		public virtual void UpdateValueFromLink()
		{
		}

		/// <summary>
		/// For example, ("Fonts", 200) yields a 200px-wide table with "Fonts" in bold.
		/// </summary>
		public static string GetHeaderLabelCaption(string caption, int width)
		{
			return String.Format(c_CaptionMask,
					width,
					caption);
		}

		#endregion

		#region Public Properties

		#region ThemeItem

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeItem ThemeItem
		{
			get
			{
				return this._themeItem;
			}
		}

		#endregion

		#region Owner

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseThemePropertiesEditor Owner
		{
			get
			{
				return this._owner;
			}
		}

		#endregion

		#region ThemeHandler

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get
			{
				if (this._owner != null)
					return this._owner.ThemeHandler;
				else
					return null;
			}
		}

		#endregion

		#endregion

		#region Designer Generated Code

		private System.ComponentModel.IContainer components;

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BtpEditorBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "BtpEditorBase";
			this.Size = new System.Drawing.Size(230, 150);
			this.ResumeLayout(false);

		}
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null ) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#endregion

		#endregion

	}
}
