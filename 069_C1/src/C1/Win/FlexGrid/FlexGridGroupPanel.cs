/*
 * Provides the look of group chips in a grid's group panel, the drag logic that turns mouse
 * gestures between the grid and the panel into grouping changes, and the panel's context menu.
 * GroupStyle wraps a framework Style and keeps its Hot, Pressed and Disabled sub-styles in step
 * with the normal state's corners, padding, margins and vertical alignment, reading theme values
 * under a root path built by BaseGroupStyle. GroupDragHelper listens to grid and panel mouse
 * events and holds the dragged field or group name from press to release. On release it asks the
 * panel to add, move or remove a group, depending on where the pointer is.
 * GroupPanelContextMenuStrip switches between per-group items and whole-panel items each time it
 * opens, based on the group under the pointer.
 */
using C1.Framework;
using C1.Win.Localization;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Style of a group chip in its normal state, owning the Hot, Pressed and Disabled state styles
	/// whose layout always follows this one.
	/// </summary>
	public class GroupStyle : BaseGroupStyle
	{
		#region ** ctor 

		/// <summary>
		/// Creates the three state sub-styles before init runs, because init and the Update methods
		/// write straight into Style.Hot, Style.Pressed and Style.Disabled.
		/// </summary>
		internal GroupStyle(string name)
			: base(name)
		{
			Style.Hot = new C1.Framework.Style(Name + @"\" + "Hot");
			Style.Pressed = new C1.Framework.Style(Name + @"\" + "Pressed");
			Style.Disabled = new C1.Framework.Style(Name + @"\" + "Disabled");
			init();
		}

		internal GroupStyle(C1.Framework.Style style)
			: base(style)
		{
			init();
		}

		/// <summary>
		/// Reuses the sub-styles of the given style but renames them under this style's name, so
		/// their theme paths match the normal state.
		/// </summary>
		internal GroupStyle(C1.Framework.Style style, string name)
			: base(style, name)
		{
			Style.Hot.Name = Name + @"\" + "Hot";
			Style.Pressed.Name = Name + @"\" + "Pressed";
			Style.Disabled.Name = Name + @"\" + "Disabled";
			init();
		}

		private void init()
		{
			// Alignment is set before the Update calls so that the centered value is copied into
			// every state sub-style.
			if (Style != null)
			{
				Style.VerticalAlignment = Alignment.Center;
			}

			UpdateHotStyle();
			UpdatePressedStyle();
			UpdateDisabledStyle();
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Corners
		{
			// Only the LeftTop radius is reported. The setter builds a Corners from the single
			// value, so reading back after setting 4 gives 4.
			get
			{
				return Style.Corners.LeftTop;
			}

			set
			{
				// Changes here reach the state sub-styles only when an Update method runs, as
				// ApplyTheme and the Hot, Pressed and Disabled setters do.
				Style.Corners = new Corners(value);
			}
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCorners()
		{
			// The WinForms designer finds ShouldSerialize and Reset methods by name, so these
			// pairs must keep their names; each compares against the theme's default group style.
			return !Corners.Equals(DefaultGroupStyle.Corners);
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetCorners()
		{
			Corners = DefaultGroupStyle.Corners;
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get
			{
				return Style.Padding;
			}

			set
			{
				Style.Padding = value;
			}
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializePadding()
		{
			return !Padding.Equals(DefaultGroupStyle.Padding);
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetPadding()
		{
			Padding = DefaultGroupStyle.Padding;
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get
			{
				return Style.Margins;
			}

			set
			{
				Style.Margins = value;
			}
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeMargins()
		{
			return !Margins.Equals(DefaultGroupStyle.Margins);
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetMargins()
		{
			Margins = DefaultGroupStyle.Margins;
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseGroupStyle Hot
		{
			get
			{
				// Each read returns a new wrapper over the same Style.Hot object, so edits made
				// through it land in this style's hot sub-style. The name "Group\Hot" is what
				// BaseGroupStyle.DefaultStyle switches on to find the default.
				return new BaseGroupStyle(Style.Hot, "Group" + @"\" + "Hot") { ThemeProvider = ThemeProvider };
			}

			set
			{
				// Merges into the existing sub-style rather than replacing it. The following
				// update then overwrites any merged corners, padding or margins with the normal
				// state's values.
				Hot?.Merge(value.Style);
				UpdateHotStyle();
			}
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeHot()
		{
			// Hot state counts as default only if every property of its wrapper matches the theme
			// default.
			return !Hot.IsDefault;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseGroupStyle Pressed
		{
			get
			{
				return new BaseGroupStyle(Style.Pressed, "Group" + @"\" + "Pressed") { ThemeProvider = ThemeProvider };
			}

			set
			{
				Pressed?.Merge(value.Style);
				UpdatePressedStyle();
			}
		}

		internal bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}

		internal void ResetPressed()
		{
			Pressed.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseGroupStyle Disabled
		{
			get
			{
				// Same wrapper scheme as Hot, over the disabled sub-style.
				return new BaseGroupStyle(Style.Disabled, "Group" + @"\" + "Disabled") { ThemeProvider = ThemeProvider };
			}

			set
			{
				Disabled?.Merge(value.Style);
				UpdateDisabledStyle();
			}
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetDisabled()
		{
			Disabled.Reset();
		}
		#endregion

		#region ** implementation
		/// <summary>
		/// Copies the layout values from the normal state, so hot chips keep the same size and
		/// shape and differ only in appearance.
		/// </summary>
		private void UpdateHotStyle()
		{
			Style.Hot.Corners = Style.Corners;
			Style.Hot.Padding = Style.Padding;
			Style.Hot.Margins = Style.Margins;
			Style.Hot.VerticalAlignment = Style.VerticalAlignment;
		}

		private void UpdatePressedStyle()
		{
			Style.Pressed.Corners = Style.Corners;
			Style.Pressed.Padding = Style.Padding;
			Style.Pressed.Margins = Style.Margins;
			Style.Pressed.VerticalAlignment = Style.VerticalAlignment;
		}

		private void UpdateDisabledStyle()
		{
			Style.Disabled.Corners = Style.Corners;
			Style.Disabled.Padding = Style.Padding;
			Style.Disabled.Margins = Style.Margins;
			Style.Disabled.VerticalAlignment = Style.VerticalAlignment;
		}

		/// <summary>
		/// Null when no theme provider is set, since DefaultStyle then returns null.
		/// </summary>
		private GroupStyle DefaultGroupStyle
		{
			get
			{
				return (GroupStyle)DefaultStyle;
			}
		}

		/// <summary>
		/// Base values are applied first, then each state sub-style under its own root. Layout
		/// comes last, from keys such as Root\Margins, with the default style's values used when
		/// the theme lacks a key.
		/// </summary>
		internal override void ApplyTheme(C1ThemeProxy tp)
		{
			base.ApplyTheme(tp);

			Hot.ApplyTheme(tp);
			Pressed.ApplyTheme(tp);
			Disabled.ApplyTheme(tp);

			var defaultStyle = DefaultGroupStyle;
			// Without a default style there are no fallback values, so layout keeps its current
			// values.
			if (defaultStyle != null)
			{
				Margins = GetThickness(tp, Root + @"\" + "Margins", defaultStyle.Margins);
				Padding = GetThickness(tp, Root + @"\" + "Padding", defaultStyle.Padding);
				Corners = tp.GetInt(Root + @"\" + "Corners", defaultStyle.Corners);
			}

			// Re-syncs the state sub-styles after the themed layout is read; otherwise they would
			// keep the pre-theme corners and padding.
			UpdateHotStyle();
			UpdatePressedStyle();
			UpdateDisabledStyle();
		}

		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge(style);

			// States are merged before layout, and Corners takes only the LeftTop radius of the
			// source style.
			Hot.Merge(style.Hot);
			Pressed.Merge(style.Pressed);
			Disabled.Merge(style.Disabled);
			Margins = style.Margins;
			Padding = style.Padding;
			Corners = style.Corners.LeftTop;
		}

		internal override bool IsDefault
		{
			get
			{
				// True only when the base values, every layout property and all three state styles
				// match their defaults.
				return base.IsDefault &&
					!ShouldSerializeMargins() &&
					!ShouldSerializePadding() &&
					!ShouldSerializeCorners() &&
					!ShouldSerializeHot() &&
					!ShouldSerializePressed() &&
					!ShouldSerializeDisabled();
			}
		}

		internal override BasePropStyle DefaultStyle
		{
			get
			{
				if (ThemeProvider != null)
				{
					// The Group entry of the provider's default theme serves as the reference for
					// ShouldSerialize and Reset.
					return ((GroupPanelStyles)ThemeProvider.DefaultTheme).Group;
				}
				return null;
			}
		}
		#endregion
	}

	/// <summary>
	/// Shared base for the normal and per-state group styles; it fixes the theme root path and
	/// finds its default by name.
	/// </summary>
	public class BaseGroupStyle : BaseContentStyle
	{
		internal BaseGroupStyle(string name)
			: base(name)
		{
			Init();
		}

		internal BaseGroupStyle(C1.Framework.Style style)
			: base(style)
		{
			Init();
		}

		internal BaseGroupStyle(C1.Framework.Style style, string name)
			: base(style, name)
		{
			Init();
		}

		private void Init()
		{
			// Root becomes the fixed prefix plus Name. A style named "Group\Hot" gets the prefix
			// followed by "Group\Hot". c_root is already set here because field initializers run
			// before any constructor body.
			Style.WordWrap = false;
			Root = c_root + Name;
		}

		#region ** implementation

		private string c_root = "C1FlexGrid" + @"\" + "C1FlexGridGroupPanel" + @"\";

		internal override BasePropStyle DefaultStyle
		{
			get
			{
				if(ThemeProvider == null)
				{
					return null;
				}

				var gs = ((GroupPanelStyles)ThemeProvider.DefaultTheme).Group;

				// Only the four group names are recognised. Any other name throws, so a style with
				// a different name cannot resolve its default while a theme provider is set.
				switch (Name)
				{
					case "Group":
						return gs;
					case "Group" + @"\" + "Hot":
						return gs.Hot;
					case "Group" + @"\" + "Pressed":
						return gs.Pressed;
					case "Group" + @"\" + "Disabled":
						return gs.Disabled;
					default:
						throw new Exception("Unknown style name!");
				}
			}
		}
		#endregion
	}

	// interfaces between GroupPanel and C1Theme classes.
	internal class CommonGroupPanelStyle : C1.Framework.Style
	{
		public CommonGroupPanelStyle(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Color.Empty stands for "not set".
		/// </summary>
		private Color _dragMarkerColor = Color.Empty;

		public Color DragMarkerColor
		{
			get { return _dragMarkerColor; }
			set
			{
				// Raises StyleChanged only on a real change; assigning the current color again
				// sends no notification.
				if (_dragMarkerColor != value)
				{
					_dragMarkerColor = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}
	}

	/// <summary>
	/// Runs one drag session between the grid and its group panel. Dispose must be called to unhook
	/// the eight handlers the constructor attaches.
	/// </summary>
	internal class GroupDragHelper : IDisposable
	{
		#region ** fields

		/// <summary>
		/// Snapshot of the grid's group descriptions taken at header mouse-down and passed to
		/// AddGroup on release.
		/// </summary>
		private IList<GroupDescription> _groupDescriptionsBeforeMouseMove;
		private C1FlexGrid _flexGrid;
		private C1FlexGridGroupPanel _flexGridGroupPanel;
		/// <summary>
		/// A non-empty value means a drag is active. It holds either a header's field name or a
		/// group's name, and it is cleared on every mouse-up.
		/// </summary>
		private string _propertyName;

		#endregion end of fields.

		#region ** properties

		internal string PropertyName {
			get { return _propertyName; }
			set { _propertyName = value; }
		}

		#endregion end of properties.

		#region ** constructors

		public GroupDragHelper(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
		{
			_flexGrid = flexGrid;
			_flexGridGroupPanel = flexGridGroupPanel;
			AttachEventHandlers(_flexGrid, _flexGridGroupPanel);
		}

		public void Dispose()
		{
			DetachEventHandlers(_flexGrid, _flexGridGroupPanel);
		}

		#endregion end of constructors.

		#region ** C1FlexGrid

		/// <summary>
		/// Starts a header drag: records the field name of a scrollable column header cell under a
		/// left-button press. Fixed columns, non-header rows and cells with no field name are
		/// ignored.
		/// </summary>
		private void FlexGrid_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				var flexGrid = sender as C1FlexGrid;
				if (flexGrid != null)
				{
					if ((e.Button & MouseButtons.Left) == 0)
					{
						return; 
					}

					HitTestInfo ht = flexGrid.HitTest(e.X, e.Y);
					if (ht.Type != HitTestTypeEnum.ColumnHeader)
					{
						return;
					}

					// Only fixed header rows count. With Rows.Fixed = 1, row 0 passes and row 1
					// returns.
					if (ht.Row >= flexGrid.Rows.Fixed)
					{
						return;
					}

					var cols = flexGrid.Cols;
					var cr = ht.Column;
					if (cr < cols.Fixed)
					{
						return;
					}

					// A header with no bound field yields null, which leaves no drag active.
					_propertyName = (flexGrid as IFlexDataGrid).GetFieldNameByPos(ht.Row, ht.Column);
					if (_propertyName == null)
					{
						return;
					}

					_groupDescriptionsBeforeMouseMove = _flexGridGroupPanel.GetFlexGridGroupDescriptionsList();
				}
			}
		} 

		private void FlexGrid_BeforeDragColumn(object sender, DragRowColEventArgs e)
		{
			// Cancels the grid's own column reordering while a header is dragged over the panel,
			// so that the drop creates a group instead of moving the column.
			if (sender is C1FlexGrid && IsMouseOverGroupPanel() && !string.IsNullOrEmpty(_propertyName))
			{
				e.Cancel = true;
			}
		}

		private void FlexGrid_DraggingColumn(object sender, DragRowColEventArgs e)
		{
			if (sender is C1FlexGrid && IsMouseOverGroupPanel() && !string.IsNullOrEmpty(_propertyName))
			{
				e.Cancel = true;
			}
		}

		private void FlexGrid_MouseMove(object sender, MouseEventArgs e)
		{
			if (sender is C1FlexGrid && !string.IsNullOrEmpty(_propertyName))
			{
				// Re-reads the current groups on each move so that the marker reflects whether the
				// panel will accept this field now.
				var groupDescriptionsList = _flexGridGroupPanel.GetFlexGridGroupDescriptionsList();
				if (IsMouseOverGroupPanel() && _flexGridGroupPanel.CanAddNewGroup(groupDescriptionsList))
				{
					_flexGridGroupPanel.SetNewGroupMarkerVisibility(true);
				}
				else
				{
					_flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
				}
			}
		}

		private void FlexGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if (sender is C1FlexGrid && IsMouseOverGroupPanel())
			{
				// The new group goes at the index marked by the drop marker, with the mouse-down
				// snapshot as the prior grouping.
				_flexGridGroupPanel.AddGroup(_propertyName, _flexGridGroupPanel.GetIndexOfNewGroup(), _groupDescriptionsBeforeMouseMove);
			}

			// Marker and drag state are reset wherever the button is released.
			_flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
			_propertyName = null;
		}

		#endregion end of C1FlexGrid.

		#region ** C1FlexGridGroupPanel

		/// <summary>
		/// Internal entry point that lets other code route a group mouse-up through the same
		/// handling.
		/// </summary>
		internal void FlexGridGroupPanelGroupMouseUp(object sender, GroupMouseEventArgs e)
		{
			FlexGridGroupPanel_GroupMouseUp(sender, e);
		}

		private void FlexGridGroupPanel_GroupMouseDown(object sender, GroupMouseEventArgs e)
		{
			// Only the left button starts a group drag, matching the left-button check at
			// mouse-down on the grid.
			if(Control.MouseButtons == MouseButtons.Left)
			{ 
				// The group's name becomes the drag key that mouse-move and mouse-up test.
				_propertyName = e.GroupName; 
			}
		}

		private void FlexGridGroupPanel_GroupMouseMove(object sender, GroupMouseEventArgs e)
		{
			if (sender is C1FlexGridGroupPanel && !string.IsNullOrEmpty(_propertyName))
			{ 
				// The marker is hidden while over the grid, because dropping there removes the
				// group instead of placing it.
				if (IsMouseOverFlexGrid())
				{
					_flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
				}
				else
				{
					_flexGridGroupPanel.SetNewGroupMarkerVisibility(true);
				}
			}
		}

		private void FlexGridGroupPanel_GroupMouseUp(object sender, GroupMouseEventArgs e)
		{
			if(_flexGrid != null)
			{
				// Releasing over the grid removes the group. Releasing anywhere else, including
				// outside both controls, moves it to the marker index.
				if(IsMouseOverFlexGrid())
				{
					_flexGridGroupPanel.RemoveGroup(_propertyName);
				}
				else
				{
					_flexGridGroupPanel.MoveGroupToNewPosition(_propertyName, _flexGridGroupPanel.GetIndexOfNewGroup());
				}
			}

			_flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
			_propertyName = null;
		}
		#endregion end of C1FlexGridGroupPanel.

		#region ** event helpers

		private void AttachEventHandlers(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
		{
			if (flexGrid != null)
			{ 
				flexGrid.BeforeDragColumn += FlexGrid_BeforeDragColumn;
				flexGrid.DraggingColumn += FlexGrid_DraggingColumn;
				flexGrid.BeforeMouseDown += FlexGrid_BeforeMouseDown;
				flexGrid.MouseMove += FlexGrid_MouseMove;
				flexGrid.MouseUp += FlexGrid_MouseUp;
			}

			if (flexGridGroupPanel != null)
			{ 
				flexGridGroupPanel.GroupMouseDown += FlexGridGroupPanel_GroupMouseDown;
				flexGridGroupPanel.GroupMouseMove += FlexGridGroupPanel_GroupMouseMove;
				flexGridGroupPanel.GroupMouseUp += FlexGridGroupPanel_GroupMouseUp;
			}
		}

		/// <summary>
		/// Must mirror AttachEventHandlers: five grid events and three panel events.
		/// </summary>
		private void DetachEventHandlers(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
		{
			if (flexGrid != null)
			{ 
				flexGrid.BeforeMouseDown -= FlexGrid_BeforeMouseDown;
				flexGrid.BeforeDragColumn -= FlexGrid_BeforeDragColumn;
				flexGrid.DraggingColumn -= FlexGrid_DraggingColumn;
				flexGrid.MouseMove -= FlexGrid_MouseMove;
				flexGrid.MouseUp -= FlexGrid_MouseUp;
			}

			if (flexGridGroupPanel != null)
			{ 		
				flexGridGroupPanel.GroupMouseDown -= FlexGridGroupPanel_GroupMouseDown;
				flexGridGroupPanel.GroupMouseMove -= FlexGridGroupPanel_GroupMouseMove;
				flexGridGroupPanel.GroupMouseUp -= FlexGridGroupPanel_GroupMouseUp;
			}
		}

		private bool IsMouseOverGroupPanel()
		{
			var mousePosition = Control.MousePosition;
			// Panel bounds are in the parent's client coordinates, so they are converted to screen
			// coordinates to compare with Control.MousePosition. A hidden or disabled panel never
			// counts as under the pointer.
			var screenRectOfFlexGridGroupPanel = _flexGridGroupPanel.Parent.RectangleToScreen(_flexGridGroupPanel.Bounds);

			if (_flexGridGroupPanel.Visible && _flexGridGroupPanel.Enabled && screenRectOfFlexGridGroupPanel.Contains(mousePosition))
			{
				return true;
			}

			return false;
		}

		private bool IsMouseOverFlexGrid()
		{
			var mousePosition = Control.MousePosition;
			// Same test for the grid, which likewise needs a parent to convert its bounds.
			var screenRectOfFlexGrid = _flexGrid.Parent.RectangleToScreen(_flexGrid.Bounds);

			if (_flexGrid.Visible && _flexGrid.Enabled && screenRectOfFlexGrid.Contains(mousePosition))
			{
				return true;
			}

			return false;
		}


		#endregion end of event helpers.
	}

	/// <summary>
	/// A single menu whose items are swapped on each opening: Expand, Collapse and Clear for a
	/// group, or FullExpand, FullCollapse and ClearGrouping for the panel.
	/// </summary>
	internal class GroupPanelContextMenuStrip : ContextMenuStrip
	{

		#region ** fields

		private C1FlexGridGroupPanel _flexGridGroupPanel;
		private ToolStripMenuItem _tsmiClear;
		private ToolStripMenuItem _tsmiClearGrouping;
		private ToolStripMenuItem _tsmiCollapse;
		private ToolStripMenuItem _tsmiExpand;
		private ToolStripMenuItem _tsmiFullCollapse;
		private ToolStripMenuItem _tsmiFullExpand;
		/// <summary>
		/// -1 means no group was under the pointer. Each group action resets it so that a stale
		/// index is not reused.
		/// </summary>
		private int _currentGroupIndex = -1;

		#endregion fields

		#region ** properties

		internal int CurrentGroupIndex { 
			get { return _currentGroupIndex; }
			set { _currentGroupIndex = value; }
		}

		#endregion end of properties.

		#region ** constructor

		public GroupPanelContextMenuStrip(C1FlexGridGroupPanel flexGridGroupPanel)
		{
			_flexGridGroupPanel = flexGridGroupPanel;
			Opening += GroupPanelContextMenuStrip_Opening;
			InitContextMenuItems();
			// Starts with the group items; Opening chooses the right set before the menu is first
			// shown.
			FillGroupItems();
		}

		#endregion end of constructor.

		#region ** events

		/// <summary>
		/// Unhooks the Click handlers added in InitGroupItems and InitGroupPanelItems.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_tsmiFullExpand != null)
				{
					_tsmiFullExpand.Click -= TsmiFullExpand_Click;
				}
				if (_tsmiFullCollapse != null)
				{
					_tsmiFullCollapse.Click -= TsmiFullCollapse_Click;
				}
				if (_tsmiClearGrouping != null)
				{
					_tsmiClearGrouping.Click -= TsmiClearGrouping_Click;
				}
				if (_tsmiExpand != null)
				{
					_tsmiExpand.Click -= TsmiExpand_Click;
				}
				if (_tsmiCollapse != null)
				{
					_tsmiCollapse.Click -= TsmiCollapse_Click;
				}
				if (_tsmiClear != null)
				{
					_tsmiClear.Click -= TsmiClear_Click;
				}
			}
			base.Dispose(disposing);
		}
		private void GroupPanelContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// The group index is captured at opening time; later clicks act on this index, not on
			// where the pointer is when clicking.
			_currentGroupIndex = _flexGridGroupPanel.GetIndexOfCurrentGroup();

			if(_currentGroupIndex > -1)
			{
				FillGroupItems();
				return;
			}

			FillGroupPanelItems();
		}

		private void TsmiFullExpand_Click(object sender, EventArgs e)
		{
			var flexGrid = _flexGridGroupPanel.FlexGrid;
			if (flexGrid != null)
			{
				// The null-conditional makes a null collection compare as false, so nothing
				// happens when there are no groups.
				if (flexGrid.GroupDescriptions?.Count > 0)
				{
					_flexGridGroupPanel.FullExpand();
				}
			}
		}

		private void TsmiFullCollapse_Click(object sender, EventArgs e)
		{
			var flexGrid = _flexGridGroupPanel.FlexGrid;
			if (flexGrid != null)
			{
				if (flexGrid.GroupDescriptions?.Count > 0)
				{
					_flexGridGroupPanel.FullCollapse();
				}
			}
		}

		private void TsmiClearGrouping_Click(object sender, EventArgs e)
		{
			var flexGrid = _flexGridGroupPanel.FlexGrid;
			if (flexGrid != null && flexGrid.GroupDescriptions != null)
			{
				// Setting the descriptions to null removes all grouping at once.
				flexGrid.GroupDescriptions = null;
			}
		}

		private void TsmiExpand_Click(object sender, EventArgs e)
		{
			if (_currentGroupIndex > -1)
			{
				var flexGrid = _flexGridGroupPanel.FlexGrid;
				if (flexGrid != null && flexGrid.GroupDescriptions != null)
				{
					// Runs only if the menu opened over a group, since the index must be 0 or
					// more.
					_flexGridGroupPanel.ExpandLevel(_currentGroupIndex);
				}
			}

			_currentGroupIndex = -1;
		}

		private void TsmiCollapse_Click(object sender, EventArgs e)
		{
			if (_currentGroupIndex > -1)
			{
				var flexGrid = _flexGridGroupPanel.FlexGrid;
				if (flexGrid != null && flexGrid.GroupDescriptions != null)
				{
					_flexGridGroupPanel.CollapseLevel(_currentGroupIndex);
				}
			}

			_currentGroupIndex = -1;
		}

		private void TsmiClear_Click(object sender, EventArgs e)
		{
			if(_currentGroupIndex > -1 && _flexGridGroupPanel != null)
			{
				// Removes the group at the captured position, such as index 1 for the second chip.
				_flexGridGroupPanel.RemoveGroupAt(_currentGroupIndex);
			}

			_currentGroupIndex = -1;
		}

		#endregion end of events.

		#region ** public
		/// <summary>
		/// Internal wrappers that let other code trigger the menu actions without a menu click.
		/// </summary>
		internal void TsmiClearClick(object sender, EventArgs e)
		{
			TsmiClear_Click(sender, e);
		}
		internal void TsmiExpandClick(object sender, EventArgs e) 
		{
			TsmiExpand_Click(sender, e);
		}
		internal void TsmiCollapseClick(object sender, EventArgs e)
		{
			TsmiCollapse_Click(sender, e);
		}
		internal void TsmiFullCollapseClick(object sender, EventArgs e)
		{
			TsmiFullCollapse_Click(sender, e);
		}
		internal void TsmiFullExpandClick(object sender, EventArgs e)
		{
			TsmiFullExpand_Click(sender, e);
		}
		#endregion

		#region ** context menu helpers

		private void InitContextMenuItems()
		{
			InitGroupPanelItems();
			InitGroupItems();
		}

		private void InitGroupItems()
		{
			// Items are created once with localized labels and resource images, then reused by
			// both fill methods.
			_tsmiExpand = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Expand)
			{
				Image = ImageWorkerService.GetImageFromResource("Expand.png")
			};
			_tsmiExpand.Click += TsmiExpand_Click;

			_tsmiCollapse = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Collapse)
			{
				Image = ImageWorkerService.GetImageFromResource("Collapse.png")
			};
			_tsmiCollapse.Click += TsmiCollapse_Click;

			_tsmiClear = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Clear)
			{
				Image = ImageWorkerService.GetImageFromResource("Clear.png"),
			};
			_tsmiClear.Click += TsmiClear_Click;
		}

		private void InitGroupPanelItems()
		{
			_tsmiFullExpand = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.FullExpand)
			{
				Image = ImageWorkerService.GetImageFromResource("FullExpand.png")
			};
			_tsmiFullExpand.Click += TsmiFullExpand_Click;

			_tsmiFullCollapse = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.FullCollapse)
			{
				Image = ImageWorkerService.GetImageFromResource("FullCollapse.png")
			};
			_tsmiFullCollapse.Click += TsmiFullCollapse_Click;

			_tsmiClearGrouping = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.ClearGrouping)
			{
				Image = ImageWorkerService.GetImageFromResource("ClearGrouping.png")
			};
			_tsmiClearGrouping.Click += TsmiClearGrouping_Click;
		}

		private void FillGroupItems()
		{
			// Clearing first keeps only one item set in the menu; the item objects themselves are
			// kept and re-added.
			Items.Clear();

			Items.Add(_tsmiExpand);
			Items.Add(_tsmiCollapse);
			Items.Add(_tsmiClear);
		}

		private void FillGroupPanelItems()
		{
			Items.Clear();

			Items.Add(_tsmiFullExpand);
			Items.Add(_tsmiFullCollapse);
			Items.Add(_tsmiClearGrouping);
		}
		#endregion end of context menu helpers.
	}
}
