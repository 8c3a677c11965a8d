/*
 * Provides a base control for theme previews that works out which part of a preview the user
 * points at and keeps the preview's look in step with the current theme. A static table maps
 * control types to handlers, each built with a theme path; hit testing first moves from the child
 * control that was hit to the control the table knows, then asks that control's handler for the
 * preview area. While the control is Active, it reapplies colors and font when it becomes active
 * or when the theme handler reports certain actions. Clicks go through DoPreviewAreaClick to the
 * PreviewAreaClick event, and the event's Handled flag becomes the return value. HotArea changes
 * raise HotAreaChanged.
 */
using System;
using System.Reflection;
using System.Windows.Forms;


using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.Ribbon;
using C1.Win.FlexGrid;

using System.Resources;

using GardeRel.Classes;
using GardeRel.Controls;

using C1.Win.Schedule;
using C1.Win.TrueDBGrid;
using C1.Win.Command;

using GardeRel.Utils;


namespace GardeRel.Controls.PreviewControls
{
	[System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true),SmartAssembly.Attributes.DoNotObfuscateType()]
	public class ThemePreviewBase : GardeRel.Controls.ThemeHandlerControl
	{
		/// <summary>
		/// Shared by every instance and filled once in the static constructor. Lookups use the
		/// exact runtime type, so a subclass of a listed control finds no handler unless it is
		/// added itself. Several types share one path; for example, Panel, GroupBox and
		/// SplitContainer all map to "WinForms\\Containers".
		/// </summary>
		static private Dictionary<Type, PreviewControlHandlerBase> s_ThemeTable;


		static ThemePreviewBase()
		{
			// Dictionary.Add throws on a duplicate key, so listing a type twice makes the type
			// initializer fail.
			s_ThemeTable = new Dictionary<Type, PreviewControlHandlerBase>();

			s_ThemeTable.Add(typeof(C1.Win.FlexGrid.C1FlexGrid), new PreviewControlHandler("C1FlexGrid"));
			s_ThemeTable.Add(typeof(C1.Win.TrueDBGrid.C1TrueDBGrid), new PreviewControlHandler("C1TrueDBGrid"));
			s_ThemeTable.Add(typeof(C1.Win.Schedule.C1Schedule), new PreviewControlHandler("C1Schedule\\C1Schedule"));
			s_ThemeTable.Add(typeof(C1.Win.Command.C1ToolBar), new PreviewControlHandler("CalviNix\\C1ToolBar"));
			s_ThemeTable.Add(typeof(C1.Win.Command.C1MainMenu), new PreviewControlHandler("CalviNix\\C1MainMenu"));
			s_ThemeTable.Add(typeof(C1.Win.Command.C1DockingTab), new PreviewControlHandler("CalviNix\\C1DockingTab"));
			s_ThemeTable.Add(typeof(C1.Win.Command.C1DockingTabPage), new PreviewControlHandler("CalviNix\\C1DockingTab"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1Button), new PreviewControlHandler("GaldaZo\\C1Button"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1SplitButton), new PreviewControlHandler("GaldaZo\\C1SplitButton"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1CheckBox), new PreviewControlHandler("GaldaZo\\C1CheckBox"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1DropDownControl), new PreviewControlHandler("GaldaZo\\C1DropDownControl"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1ComboBox), new PreviewControlHandler("GaldaZo\\C1ComboBox"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1Label), new PreviewControlHandler("GaldaZo\\C1Label"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1NumericEdit), new PreviewControlHandler("GaldaZo\\C1NumericEdit"));
			s_ThemeTable.Add(typeof(C1.Win.Input.C1TextBox), new PreviewControlHandler("GaldaZo\\C1TextBox"));
			s_ThemeTable.Add(typeof(C1.Win.Ribbon.C1Ribbon), new PreviewControlHandler("C1Ribbon"));
			s_ThemeTable.Add(typeof(C1.Win.Ribbon.C1StatusBar), new PreviewControlHandler("C1Ribbon"));

			s_ThemeTable.Add(typeof(System.Windows.Forms.Panel), new PreviewControlHandler("WinForms\\Containers"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.GroupBox), new PreviewControlHandler("WinForms\\Containers"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.SplitContainer), new PreviewControlHandler("WinForms\\Containers"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.Label), new PreviewControlHandler("WinForms\\Labels"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.LinkLabel), new PreviewControlHandler("WinForms\\Labels\\LinkLabel"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.Splitter), new PreviewControlHandler("WinForms\\Misc\\SplitterBackColor"));

			s_ThemeTable.Add(typeof(System.Windows.Forms.ListBox), new PreviewControlHandler("WinForms\\Editors"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.TextBox), new PreviewControlHandler("WinForms\\Editors"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.ComboBox), new PreviewControlHandler("WinForms\\Editors"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.NumericUpDown), new PreviewControlHandler("WinForms\\Editors"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.MaskedTextBox), new PreviewControlHandler("WinForms\\Editors"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.Button), new PreviewControlHandler("WinForms\\Buttons\\Button"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.CheckBox), new PreviewControlHandler("WinForms\\Buttons\\CheckBox"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.RadioButton), new PreviewControlHandler("WinForms\\Buttons\\RadioButton"));

			s_ThemeTable.Add(typeof(System.Windows.Forms.ListView), new PreviewControlHandler("WinForms\\ListView"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.TreeView), new PreviewControlHandler("WinForms\\TreeView"));
			s_ThemeTable.Add(typeof(System.Windows.Forms.PropertyGrid), new PreviewControlHandler("WinForms\\PropertyGrid"));

			s_ThemeTable.Add(typeof(C1.Win.GanttView.RenvaLin), new PreviewControlHandler("RenvaLin"));
			s_ThemeTable.Add(typeof(C1.Win.SplitContainer.C1SplitterPanel), new PreviewControlHandler("C1SplitContainer"));
			s_ThemeTable.Add(typeof(C1.Win.SplitContainer.C1SplitContainer), new PreviewControlHandler("C1SplitContainer"));
			s_ThemeTable.Add(typeof(C1.Win.SuperTooltip.C1SuperLabel), new PreviewControlHandler("C1SuperTooltip\\C1SuperLabel"));
			s_ThemeTable.Add(typeof(C1.Win.C1Chart.C1Chart), new PreviewControlHandler("C1Chart\\Chart2D"));
			s_ThemeTable.Add(typeof(C1.Win.C1Chart3D.C1Chart3D), new PreviewControlHandler("C1Chart\\Chart3D"));
		}

		/// <summary>
		/// Only stored and returned here; nothing in this class reads it.
		/// </summary>
		private int _previewGroup;
		private bool _activePreview;
		/// <summary>
		/// Starts as PreviewArea.Empty, the same value GetPreviewArea returns when no handler
		/// matches.
		/// </summary>
		private PreviewArea _hotArea = PreviewArea.Empty;
		private EventHandler _hotAreaChanged;
		private PreviewAreaClickEventHandler _previewAreaClick;
		private System.ComponentModel.IContainer components;

		public ThemePreviewBase()
			: base()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Returns false when there are no subscribers. Otherwise every subscriber gets the same
        /// args object, so the result is Handled as the last subscriber left it.
        /// </summary>
        protected virtual bool OnPreviewAreaClick(PreviewArea previewArea, int x, int y)
		{
			if (_previewAreaClick != null)
			{
				PreviewAreaClickEventArgs e = new PreviewAreaClickEventArgs(previewArea, x, y);
				_previewAreaClick(this, e);
				return e.Handled;
			}
			return false;
		}

		protected virtual void OnActivated()
		{

		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		/// <summary>
		/// Theme actions that arrive while the control is inactive are ignored in
		/// OnAfterThemeAction, so reapplying here brings the preview up to date once it becomes
		/// active.
		/// </summary>
		protected override void OnActiveChanged()
		{
			base.OnActiveChanged();
			if (Active)
			{
				ApplyTheme();
			}
		}

		/// <summary>
		/// The base handler runs first. Only the listed action types reapply the theme; any other
		/// action falls through and does nothing.
		/// </summary>
		protected override void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			base.OnAfterThemeAction(sender, e);
			if (Active)
			{
				switch (e.ActionType)
				{
					case ThemeActionType.NewTheme:
					case ThemeActionType.LoadTheme:
					case ThemeActionType.ApplyTheme:
					case ThemeActionType.Reset:
					case ThemeActionType.Change:
					case ThemeActionType.CustomStateChanged:
					case ThemeActionType.AttributeChange:
					case ThemeActionType.AttributeRemove:
						ApplyTheme();
						break;
					default:
						break;
				}
			}
		}

		protected virtual void OnHotAreaChanged()
		{
			if (_hotAreaChanged != null)
			{
				_hotAreaChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// A hit often lands on an inner child, such as the edit part of a NumericUpDown or an
		/// editor inside a grid, so the owning control is looked up instead. For a TextBox placed
		/// directly on a Panel, no parent check matches and no ancestor search finds anything, so
		/// the TextBox itself is looked up and gets the "WinForms\\Editors" handler.
		/// </summary>
		protected virtual PreviewArea GetPreviewArea(Control childControl, int x , int y)
		{
			Control c;
			// Matched by type name as a string rather than by type.
			if (childControl.GetType().Name == "AeroTextBox") // AeroTextBox
			{
				c = childControl.Parent;
			}
			else if (childControl.Parent is NumericUpDown)
			{
				c = childControl.Parent;
			}
			else if (childControl.Parent is C1.Win.Schedule.C1Schedule)
			{
				c = childControl.Parent;
			}
			else if (childControl.Parent is C1.Win.FlexGrid.C1FlexGrid)
			{
				c = childControl.Parent;
			}
			else if (childControl.Parent is C1.Win.TrueDBGrid.C1TrueDBGrid)
			{
				c = childControl.Parent;
			}
			else
			{
				// The RenvaLin ancestor search runs before the PropertyGrid one. The child itself
				// is used only when both searches return null.
				c = Utils.Utils.GetParentOfType<C1.Win.GanttView.RenvaLin>(childControl);
				if (c == null)
				{
					c = Utils.Utils.GetParentOfType<PropertyGrid>(childControl);
					if (c == null)
					{
						c = childControl;
					}
				}
			}

			PreviewControlHandlerBase handler;
			// The resolved control's exact type selects the handler. A type not in the table gives
			// PreviewArea.Empty.
			if (s_ThemeTable.TryGetValue(c.GetType(), out handler))
			{
                return handler.GetPreviewArea(c, x, y);
			}
			return PreviewArea.Empty;
		}

		/// <summary>
		/// Does nothing while Theme is null. When the theme has no container back color, BackColor
		/// is set to Color.Empty, which in WinForms makes the control take its parent's back color.
		/// </summary>
		public virtual void ApplyTheme()
		{
			if (Theme != null)
			{
				if (Theme.HasValue("WinForms\\Containers\\BackColor"))
				{
					BackColor = Theme.GetColor("WinForms\\Containers\\BackColor");
				}
				else
				{
					BackColor = Color.Empty;
				}

				// The font is replaced only when the theme has no default font; when it has one,
				// Font is left unchanged here.
				if (!Theme.HasValue("BaseThemeProperties\\DefaultFont"))
				{
					Font = new Font("Segoe UI", 8.25F);
				}
			}
		}

		public virtual void Init()
		{
		}

		/// <summary>
		/// Public entry point for the OnActivated hook; the base version of that hook does nothing.
		/// </summary>
		public void Activated()
		{
			OnActivated();
		}

		/// <summary>
		/// Returns true only if a PreviewAreaClick subscriber set Handled.
		/// </summary>
		public virtual bool DoPreviewAreaClick(PreviewArea previewArea, int x, int y)
		{
			return OnPreviewAreaClick(previewArea, x,y);
		}

		#region Properties

		[Browsable(false)]
		public bool ActivePreview
		{
			get
			{
				return _activePreview;
			}
			set
			{
				// The comparison only guards the assignment; no event is raised on change.
				if (_activePreview != value)
				{
					_activePreview = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PreviewGroup
		{
			get
			{
				return _previewGroup;
			}
			set
			{
				_previewGroup = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Params
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PreviewArea HotArea
		{
			get
			{
				return _hotArea;
			}
			set
			{
                // Compared with Equals, so assigning an equal area raises nothing; HotAreaChanged
                // fires only on a real change.
                if (!_hotArea.Equals(value))
                {
                    _hotArea = value;
                    OnHotAreaChanged();
                }
			}
		}

		#endregion


		#region Events

		/// <summary>
		/// The explicit accessors store handlers in the private delegate fields that
		/// OnHotAreaChanged and OnPreviewAreaClick invoke.
		/// </summary>
		public event EventHandler HotAreaChanged
		{
			add { _hotAreaChanged += value; }
			remove { _hotAreaChanged -= value; }
		}

        public event PreviewAreaClickEventHandler PreviewAreaClick
		{
			add { _previewAreaClick += value; }
			remove { _previewAreaClick -= value; }
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit Dispose call; the base class runs in
			// both cases.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "ThemePreviewBase";
			this.ResumeLayout(false);
		}

    }

    /// <summary>
    /// Handled starts false; a handler sets it to true to mark the click as consumed, and
    /// DoPreviewAreaClick returns that value.
    /// </summary>
    public class PreviewAreaClickEventArgs : EventArgs
    {
        private PreviewArea _previewArea;
        private int _x;
        private int _y;
        private bool _handled;

        public PreviewAreaClickEventArgs(PreviewArea previewArea, int x, int y)
        {
            _previewArea = previewArea;
            _x = x;
            _y = y;
        }

        public PreviewArea PreviewArea
        {
            get { return _previewArea; }
        }

        public int X
        {
            get { return _x; }
        }

        public int Y
        {
            get { return _y; }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }

}
