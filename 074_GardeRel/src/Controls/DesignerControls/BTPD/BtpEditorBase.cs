/*
 * Base for the editor controls that BaseThemePropertiesEditor creates. It holds the owning panel
 * and the edited item, and offers the virtual hooks UpdateControl and UpdateValueFromLink, which
 * the panel calls on theme changes. Init must run before ThemeItem, Owner or ThemeHandler return
 * anything; it stores both values and calls UpdateControl right away.
 */
namespace GardeRel.Controls.DesignerControls.BTPD
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.Themes;
	using GardeRel.Classes;
	using GardeRel.Controls.DesignerControls.BTPD;

	public class BtpEditorBase : BaseUserControl
	{
		#region Private fields

		private BaseThemePropertiesEditor _owner;
		private ThemeItem _themeItem;

		/// <summary>
		/// {0} is the total width in pixels, and {1} is the caption, shown bold above a horizontal
		/// rule, with a 22-pixel image cell on its left.
		/// </summary>
		private const string c_CaptionMask = "<table width=\"{0}px\"><tr><td width=\"22px\"><img src='res://CaptionImage.png'></td><td><b>{1}</b><hr></td></tr></table>";

		#endregion Private fields

		#region Constructor

		public BtpEditorBase()
		{
			InitializeComponent();

		}

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Can be called repeatedly; the panel calls it again with a fresh item object after
		/// undo/redo.
		/// </summary>
		public virtual void Init(BaseThemePropertiesEditor owner, ThemeItem themeItem)
		{
			_owner = owner;
			_themeItem = themeItem;
			UpdateControl();
		}

		public virtual void UpdateControl()
		{
		}

		public virtual void UpdateValueFromLink()
		{
		}

		/// <summary>
		/// For example, ("Fonts", 200) yields a table 200 pixels wide showing "Fonts" in bold. The
		/// caption is inserted as given.
		/// </summary>
		public static string GetHeaderLabelCaption(string caption, int width)
		{
			return string.Format(c_CaptionMask, width, caption);
		}

		#endregion Public methods

		#region Public properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeItem ThemeItem
		{
			get
			{
				return _themeItem;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseThemePropertiesEditor Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Returns null until Init has run. It reads the owner's current handler on every call, so
		/// a handler swap on the panel is seen at once.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get
			{
				if (this.Owner != null)
				{
					return this.Owner.ThemeHandler;
				}
				return null;
			}
		}

		#endregion Public properties

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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

		#endregion Component Designer generated code
	}
}
