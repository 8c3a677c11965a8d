/*
 * Creates one editor control for each supported item under the theme's "BaseThemeProperties" item
 * and keeps those editors in step with theme edits. Setting ThemeHandler subscribes to
 * AfterThemeAction. Each action then leads to one of three levels of work: rebuild all editors,
 * rebind them to fresh item objects, or reload their values. While the control is not Active, the
 * needed work is only recorded as flags and is run once Active turns true. The _editors list is
 * shared by all these paths, and this control disposes the editors it holds.
 */
namespace GardeRel.Controls.DesignerControls.BTPD
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows.Forms;
	using C1.Win.Themes;
	using GardeRel.Classes;
	using GardeRel.Controls.DesignerControls.BTPD;
	using GardeRel.Controls.ThemeTree.Editors;
	using GardeRel.EditingTools;
	using GardeRel.Utils;

	public class BaseThemePropertiesEditor : BaseUserControl
	{
		#region Nested types

		/// <summary>
		/// Pending work recorded while inactive. Several flags can accumulate, but OnActiveChanged
		/// acts only on the strongest one set.
		/// </summary>
		[Flags]
		private enum DelayedThemeChanges
		{
			None = 0,
			ItemsChanged = 1, // ThemeActionType.ItemsChanged
			StructureChanged = 2, // ThemeActionType.ThemeCreated, ThemeActionType.ThemeOpened, ThemeActionType.ThemeClosed, ThemeActionType.ItemsAdded, ThemeActionType.ItemsRemoved, ThemeActionType.ItemsPasted  
			Changed = 4,  // ThemeActionType.UndoRedo
		}

		#endregion Nested types

		#region Private fields

		private ThemeHandler _themeHandler;
		/// <summary>
		/// Every editor created by AddControls, each with Tag holding the ThemeItem it edits.
		/// Lookups by item path scan this list.
		/// </summary>
		private List<BtpEditorBase> _editors = new List<BtpEditorBase>();

		private bool _active;
		/// <summary>
		/// Accumulated only while Active is false, and reset on every change of Active.
		/// </summary>
		private DelayedThemeChanges _delayedThemeChanges = DelayedThemeChanges.None;

		private EventHandler _collapsedButtonClick;

		#endregion Private fields

		#region Constructor

		public BaseThemePropertiesEditor()
		{
			InitializeComponent();
		}

		#endregion Constructor

		#region Private methods

		private void AttachHandlerEvents(ThemeHandler themeHandler)
		{
			if (themeHandler != null)
			{
				themeHandler.AfterThemeAction += this.OnAfterThemeAction;
			}
		}

		private void DetachHandlerEvents(ThemeHandler themeHandler)
		{
			if (themeHandler != null)
			{
				themeHandler.AfterThemeAction -= this.OnAfterThemeAction;
			}
		}

		private void DisposeControls()
		{
			foreach (var editor in _editors)
			{
				editor.Dispose();
			}
			_editors.Clear();
		}

		/// <summary>
		/// Picks an editor by the item's runtime type, so the order of tests matters.
		/// EnumProp&lt;GradientMode&gt; is tested before the type-name prefix test so gradient
		/// modes get their own editor; any other EnumProp&lt;T&gt; matches by name because its type
		/// argument varies. Returns null for unsupported items, which AddControls then treats as
		/// containers. The list of types must match HasItemControl.
		/// </summary>
		private BtpEditorBase GetItemControl(ThemeItem ti)
		{
			BtpEditorBase result = null;

			if (ti is FontProp)
			{
				result = new BtpFontEditor();
			}
			else if (ti is StylePropBag)
			{
				result = new BtpStyleEditor();
			}
			else if (ti is IntProp)
			{
				var editor = new NumericEditor()
				{
					NumericType = NumericType.Integer,
				};
				result = new BtpPropEditor() { PropEditor = editor };
			}
			else if (ti is ColorProp)
			{
				result = new BtpPropEditor() { PropEditor = new ColorEditor() };
			}
			else if (ti is ImageProp)
			{
				result = new BtpPropEditor() { PropEditor = new ImageEditor() };
			}
			else if (ti is EnumProp<GradientMode>)
			{
				result = new BtpPropEditor() { PropEditor = new GradientModeEditor() };
			}
			else if (ti.GetType().Name.StartsWith("EnumProp"))
			{
				result = new BtpPropEditor() { PropEditor = new EnumEditor() };
			}
			else if (ti is BoolProp)
			{
				result = new BtpPropEditor() { PropEditor = new BoolEditor() };
			}
			else if (ti is FontNameProp)
			{
				result = new BtpPropEditor() { PropEditor = new FontNameEditor() };
			}
			else if (ti is StringProp)
			{
				result = new BtpPropEditor() { PropEditor = new StringEditor() };
			}
			else if (ti is FontSizeProp)
			{
				result = new BtpPropEditor() { PropEditor = new FontSizeEditor() };
			}
			else if (ti is DoubleProp)
			{
				var editor = new NumericEditor()
				{
					NumericType = NumericType.Double,
				};
				result = new BtpPropEditor() { PropEditor = editor };
			}
			else if (ti is ThicknessProp)
			{
				result = new BtpPropEditor() { PropEditor = new ThicknessEditor() };
			}
			else if (ti is BackgroundProp)
			{
				result = new BtpPropEditor() { PropEditor = new BackgroundEditor() };
			}
			else if (ti is GradientCenterProp)
			{
				result = new BtpPropEditor() { PropEditor = new GradientCenterEditor() };
			}
			else if (ti is BlendProp)
			{
				result = new BtpPropEditor() { PropEditor = new BlendEditor() };
			}
			else if (ti is ColorBlendProp)
			{
				result = new BtpPropEditor() { PropEditor = new ColorBlendEditor() };
			}
			else
			{
				return null;
			}

			// GetEditor, AllControlsExistInTheme and RefreshContent cast Tag back to ThemeItem, so
			// every editor in _editors needs it set.
			result.Tag = ti;

			return result;
		}

		/// <summary>
		/// Walks the children depth-first. Supported children get an editor, and unsupported
		/// children that have children are descended into, so nested items end up in one flat
		/// _editors list. Label widths are aligned only among property editors of the same parent
		/// level; for example, labels preferring 60 and 85 both get 85.
		/// </summary>
		private void AddControls(ThemeItem themeItem)
		{
			if (!themeItem.HasChildren)
			{
				return;
			}

			int width = 0;
			int maxLabelWidth = 0;
			var editorsList = new List<BtpPropEditor>();
			for (int i = 0; i < themeItem.Children.Count; i++)
			{
				var ti = themeItem.Children[i];
				var editor = GetItemControl(ti);
				if (editor != null)
				{
					editor.Init(this, ti);
					editor.Dock = DockStyle.Top;
					editor.BringToFront();

					_editors.Add(editor);
					width += editor.Height;

					var propEditor = editor as BtpPropEditor;
					if (propEditor != null)
					{
						maxLabelWidth = Math.Max(maxLabelWidth, propEditor.PreferredLabelLength);
						editorsList.Add(propEditor);
					}
				}
				else if (ti.HasChildren)
				{
					// Editors found here are added to _editors, but their labels are aligned in
					// this nested call's own pass, not with this level.
					this.AddControls(ti);
				}
			}

			foreach (var editor in editorsList)
			{
				editor.SetLabelWidth(maxLabelWidth);
			}
		}

		/// <summary>
		/// Repeats GetItemControl's type tests without creating a control, so CheckControls can
		/// tell which items should have an editor.
		/// </summary>
		private bool HasItemControl(ThemeItem ti)
		{
			if (ti is FontProp)
			{
				return true;
			}
			else if (ti is StylePropBag)
			{
				return true;
			}
			else if (ti is IntProp)
			{
				return true;
			}
			else if (ti is ColorProp)
			{
				return true;
			}
			else if (ti is ImageProp)
			{
				return true;
			}
			else if (ti is EnumProp<GradientMode>)
			{
				return true;
			}
			else if (ti.GetType().Name.StartsWith("EnumProp"))
			{
				return true;
			}
			else if (ti is BoolProp)
			{
				return true;
			}
			else if (ti is FontNameProp)
			{
				return true;
			}
			else if (ti is StringProp)
			{
				return true;
			}
			else if (ti is FontSizeProp)
			{
				return true;
			}
			else if (ti is DoubleProp)
			{
				return true;
			}
			else if (ti is ThicknessProp)
			{
				return true;
			}
			else if (ti is BackgroundProp)
			{
				return true;
			}
			else if (ti is GradientCenterProp)
			{
				return true;
			}
			else if (ti is BlendProp)
			{
				return true;
			}
			else if (ti is ColorBlendProp)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Linear scan by FullName. The first match wins, and null is returned when no editor has
		/// that path.
		/// </summary>
		private BtpEditorBase GetEditor(string fullName)
		{
			foreach (var editor in _editors)
			{
				if (((ThemeItem)editor.Tag).FullName == fullName)
				{
					return editor;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same recursion rule as AddControls and returns false as soon as a supported
		/// item has no editor with its path. An item without children counts as matching.
		/// </summary>
		private bool CheckControls(ThemeItem themeItem)
		{
			if (!themeItem.HasChildren)
			{
				return true;
			}

			for (int i = 0; i < themeItem.Children.Count; i++)
			{
				var ti = themeItem.Children[i];
				if (HasItemControl(ti))
				{
					var editor = GetEditor(ti.FullName);
					if (editor == null)
					{
						return false;
					}
				}
				else if (ti.HasChildren)
				{
					if (!CheckControls(ti))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The reverse check: returns false if any editor's item path no longer resolves in the
		/// current theme. Together with CheckControls, it decides whether editors can be rebound or
		/// must be rebuilt.
		/// </summary>
		private bool AllControlsExistInTheme()
		{
			var theme = this.ThemeHandler.Theme;
			foreach (var editor in _editors)
			{
				var themeItem = theme.Children.GetItemByPath(((ThemeItem)editor.Tag).FullName);
				if (themeItem == null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Layout stays suspended while editors are replaced, and the finally block resumes it even
		/// on the early returns. The designer theme is applied only after the new editors exist.
		/// </summary>
		private void RecreateContent()
		{
			using (new LongOperation(Strings.Operations.BTPEUpdating))
			{
				this.SuspendLayout();
				try
				{
					// Disposing first means that a missing theme or missing item leaves no stale
					// editors behind.
					this.DisposeControls();
					if (_themeHandler == null || _themeHandler.Theme == null)
					{
						return;
					}

					var btp = this._themeHandler.Theme.Children.GetItemByPath("BaseThemeProperties") as BaseThemePropertiesPropBag;
					if (btp == null || !btp.HasChildren)
					{
						return;
					}

					this.AddControls(btp);
					C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, DesignerData.DesignerTheme, null, false);
				}
				finally
				{
					this.ResumeLayout();
				}
			}
		}

		/// <summary>
		/// Handles undo/redo, where item objects at the same paths may have been replaced. If
		/// editors and item paths still match in both directions, each editor gets the current
		/// object at its path and is initialised again; otherwise everything is rebuilt. Assumes
		/// ThemeHandler and its Theme are not null.
		/// </summary>
		private void RefreshContent()
		{
			var theme = this.ThemeHandler.Theme;
			var btp = theme.Children.GetItemByPath("BaseThemeProperties") as BaseThemePropertiesPropBag;
			if (btp == null)
			{
				return;
			}

			if (!AllControlsExistInTheme() || !CheckControls(btp))
			{
				RecreateContent();
			}
			else
			{
				foreach (var editor in _editors)
				{
					// Tag is replaced because later lookups read the item through Tag; Init also
					// stores it inside the editor.
					var ti = theme.Children.GetItemByPath(((ThemeItem)editor.Tag).FullName);
					editor.Tag = ti;
					editor.Init(this, ti);
				}
			}
		}

		/// <summary>
		/// The lightest update, used for value edits: the editor set and item objects stay the
		/// same, and each editor only reloads what it shows.
		/// </summary>
		private void UpdateContent()
		{
			foreach (var editor in _editors)
			{
				editor.UpdateControl();
				editor.UpdateValueFromLink();
			}
		}

		#endregion Private methods

		#region Protected methods

		protected virtual void OnCollapsedButtonClick()
		{
			if (_collapsedButtonClick != null)
			{
				_collapsedButtonClick(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Swapping the handler always counts as a structural change, so the editors are rebuilt
		/// now or when the control is next activated.
		/// </summary>
		protected virtual void OnThemeHandlerChanged()
		{
			if (this.Active)
			{
				this.RecreateContent();
			}
			else
			{
				_delayedThemeChanges |= DelayedThemeChanges.StructureChanged;
			}
		}

		/// <summary>
		/// Structural actions lead to a rebuild, undo/redo to a rebind, and item edits to a value
		/// reload. Each is deferred as a flag while inactive, and any other action type is ignored.
		/// </summary>
		protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			switch (e.ActionType)
			{
				case ThemeActionType.ThemeCreated:
				case ThemeActionType.ThemeOpened:
				case ThemeActionType.ThemeClosed:
				case ThemeActionType.ItemsAdded:
				case ThemeActionType.ItemsRemoved:
				case ThemeActionType.ItemsPasted:
					if (this.Active)
					{
						this.RecreateContent();
					}
					else
					{
						_delayedThemeChanges |= DelayedThemeChanges.StructureChanged;
					}
					break;
				case ThemeActionType.UndoRedo:
					if (this.Active)
					{
						this.RefreshContent();
					}
					else
					{
						_delayedThemeChanges |= DelayedThemeChanges.Changed;
					}
					break;
				case ThemeActionType.ItemsChanged:
					if (this.Active)
					{
						this.UpdateContent();
					}
					else
					{
						_delayedThemeChanges |= DelayedThemeChanges.ItemsChanged;
					}
					break;
			}
		}

		/// <summary>
		/// Only the first flag set, tested in the order structure, then change, then items, is
		/// acted on.
		/// </summary>
		protected virtual void OnActiveChanged()
		{
			if (this.Active)
			{
				if ((_delayedThemeChanges & DelayedThemeChanges.StructureChanged) != 0)
				{
					RecreateContent();
				}
				else if ((_delayedThemeChanges & DelayedThemeChanges.Changed) != 0)
				{
					RefreshContent();
				}
				else if ((_delayedThemeChanges & DelayedThemeChanges.ItemsChanged) != 0)
				{
					UpdateContent();
				}
			}
			// Reset on both transitions. Flags are only set while inactive, so clearing them on
			// deactivation loses nothing.
			_delayedThemeChanges = DelayedThemeChanges.None;
		}

		#endregion Protected methods

		#region Public properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get
			{
				return _themeHandler;
			}
			// The old handler is detached before the new one is attached, so events come from one
			// handler only. Assigning the same instance returns early, which avoids a double
			// subscription and a needless rebuild. Null is accepted: both helpers skip it, and the
			// rebuild leaves no editors.
			set
			{
				if (_themeHandler == value)
				{
					return;
				}
				this.DetachHandlerEvents(_themeHandler);
				_themeHandler = value;
				this.AttachHandlerEvents(_themeHandler);
				this.OnThemeHandlerChanged();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Active
		{
			get
			{
				return _active;
			}
			// Assigning the current value does nothing, so OnActiveChanged runs only on real
			// transitions.
			set
			{
				if (_active == value)
				{
					return;
				}
				_active = value;
				this.OnActiveChanged();
			}
		}

		#endregion Public properties

		#region Public events

		/// <summary>
		/// Explicit accessors store subscribers in the private delegate that OnCollapsedButtonClick
		/// raises.
		/// </summary>
		public event EventHandler CollapsedButtonClick
		{
			add { _collapsedButtonClick += value; }
			remove { _collapsedButtonClick -= value; }
		}

		#endregion Public events

		#region Private event handlers

		private void nbMain_SelectedPanelChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Cancels the default collapse so that CollapsedButtonClick subscribers decide what
		/// happens.
		/// </summary>
		private void nbMain_CollapseButtonClick(object sender, CancelEventArgs e)
		{
			e.Cancel = true;
			OnCollapsedButtonClick();
		}

		#endregion Private event handlers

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
		}

		#endregion Component Designer generated code
	}
}
