/*
 * Shows the properties under a theme's BaseThemeProperties item as pages of a navigation bar. A
 * page is made for each item that has at least one editable child, and it stacks one editor
 * control per such child. Setting ThemeHandler subscribes to its AfterThemeAction event. Each
 * action then leads to one of three paths: a full rebuild (RecreateContent), a re-bind of the
 * existing editors to fresh theme items (RefreshContent), or an in-place update (UpdateContent).
 * While Active is false, actions are only recorded as DelayedThemeChanges flags and are replayed
 * once when Active becomes true. The _pages and _editors lists hold the built controls so that
 * later refreshes can find and dispose them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.GaldaZo;
using C1.Win.C1Themes;
using C1.Win.CalviNix;

using GardeRel.Classes;
using GardeRel.Utils;
using System.ComponentModel.Design;
using GardeRel.Controls.ThemeTree.Editors;

using C1.Win.C1TrueDBGrid;

namespace GardeRel.Controls.DesignerControls.BTPD
{
	public class BaseThemePropertiesEditor : BaseUserControl
	{
		#region Fields

		private ThemeHandler _themeHandler;

		/// <summary>
		/// Flags are OR-ed together while inactive, so different actions that happen while hidden
		/// are all remembered until OnActiveChanged consumes them.
		/// </summary>
		private DelayedThemeChanges _delayedThemeChanges;
		private bool _active;
		#endregion

		#region Constructor

		public BaseThemePropertiesEditor()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Public Properties

		#region ThemeHandler

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get
			{
				return this._themeHandler;
			}
			set
			{
				// Reassigning the same handler does nothing, which avoids a needless rebuild.
				// Detaching first stops the old handler from calling OnAfterThemeAction on this
				// control.
				if (this._themeHandler == value)
					return;

				this.DetachHandlerEvents(this._themeHandler);

				this._themeHandler = value;

				this.AttachHandlerEvents(this._themeHandler);

				this.OnThemeHandlerChanged();
			}
		}

		#endregion

		#region Active

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Active
		{
			get
			{
				return this._active;
			}
			set
			{
				// Only a real change reaches OnActiveChanged, which replays or clears the pending
				// flags.
				if (this._active == value)
					return;

				this._active = value;

				this.OnActiveChanged();
			}
		}

		#endregion

		#endregion

		#region Protected Methods

		#region this

		/// <summary>
		/// Reached from nbMain_CollapseButtonClick after the bar's own collapse has been cancelled.
		/// </summary>
		protected virtual void OnCollapsedButtonClick()
		{
			if (this._collapsedButtonClick != null)
				this._collapsedButtonClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// A new handler means a different theme, so the whole page set must be rebuilt, either now
		/// or on the next activation.
		/// </summary>
		protected virtual void OnThemeHandlerChanged()
		{
			if (this.Active)
				this.RecreateContent();
			else
				this._delayedThemeChanges |= DelayedThemeChanges.StructureChanged;
		}

		protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			// Structural actions add or remove items, so pages must be rebuilt. Undo/redo gets a
			// re-bind, which itself falls back to a rebuild if the structure no longer matches.
			// Plain value changes only need UpdateContent.
			switch (e.ActionType)
			{
				case ThemeActionType.ThemeCreated:
				case ThemeActionType.ThemeOpened:
				case ThemeActionType.ThemeClosed:
				case ThemeActionType.ItemsAdded:
				case ThemeActionType.ItemsRemoved:
				case ThemeActionType.ItemsPasted:
					if (this.Active)
						this.RecreateContent();
					else
						this._delayedThemeChanges |= DelayedThemeChanges.StructureChanged;
					break;
				case ThemeActionType.UndoRedo:
					if (this.Active)
						this.RefreshContent();
					else
						this._delayedThemeChanges |= DelayedThemeChanges.Changed;
					break;
				case ThemeActionType.ItemsChanged:
					if (this.Active)
						this.UpdateContent();
					else
						this._delayedThemeChanges |= DelayedThemeChanges.ItemsChanged;
					break;
				default:
					break;
			}
		}

		protected virtual void OnActiveChanged()
		{
			if (this.Active)
			{
				// Only one refresh runs, tested from most to least thorough. For example, flags
				// ItemsChanged|StructureChanged (1|2 = 3) trigger RecreateContent alone, because a
				// rebuild also shows the current values.
				if ((this._delayedThemeChanges & DelayedThemeChanges.StructureChanged) != 0)
					this.RecreateContent();
				else if ((this._delayedThemeChanges & DelayedThemeChanges.Changed) != 0)
					this.RefreshContent();
				else if ((this._delayedThemeChanges & DelayedThemeChanges.ItemsChanged) != 0)
					this.UpdateContent();
			}

			// Cleared each time Active changes, so each recorded change is applied at most once.
			this._delayedThemeChanges = DelayedThemeChanges.None;
		}

		#endregion

		#endregion

		#region Private Methods

		#region this

		private void AttachHandlerEvents(ThemeHandler themeHandler)
		{
			if (themeHandler != null)
			{
				// Routes theme edits to OnAfterThemeAction; the ThemeHandler setter pairs this
				// with DetachHandlerEvents.
				themeHandler.AfterThemeAction += new ThemeActionEventHandler(OnAfterThemeAction);
			}
		}

		private void DetachHandlerEvents(ThemeHandler themeHandler)
		{
			if (themeHandler != null)
			{
				// A new delegate over the same instance method compares equal, so this removes the
				// subscription added in AttachHandlerEvents.
				themeHandler.AfterThemeAction -= new ThemeActionEventHandler(OnAfterThemeAction);
			}
		}

		/// <summary>
		/// Disposes every editor and page and takes the pages out of nbMain. The lists are then
		/// cleared so that GetEditor and AllControlsExistInTheme see nothing stale.
		/// </summary>
		private void DisposeControls()
		{
			foreach (BtpEditorBase editor in this._editors)
				editor.Dispose();

			foreach (C1NavBarPanel page in this._pages)
			{
				this.nbMain.Panels.Remove(page);
				page.Dispose();
			}

			this._editors.Clear();
			this._pages.Clear();
		}

		/// <summary>
		/// Maps an item's runtime type to an editor. Font items and style bags get dedicated
		/// editors; every other supported kind gets a BtpPropEditor hosting a type-specific value
		/// editor. Returns null for unsupported items, and AddControls treats those as containers
		/// to recurse into. Check order matters: EnumProp&lt;GradientMode&gt; is tested before the
		/// name-based EnumProp test so that it gets GradientModeEditor.
		/// </summary>
		private BtpEditorBase GetItemControl(ThemeItem ti)
		{
			BtpEditorBase o = null;

			if (ti is FontProp)
			{
				o = new BtpFontEditor();
			} else if (ti is StylePropBag) {
				o = new BtpStyleEditor();
			} else if (ti is IntProp) {
				NumericEditor editor = new NumericEditor();
				editor.NumericType = NumericType.Integer;
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = editor;
			} else if (ti is ColorProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new ColorEditor();
			} else if (ti is ImageProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new ImageEditor();
			} else if (ti is EnumProp<GradientMode>) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new GradientModeEditor();
			} else if (ti.GetType().Name.StartsWith("EnumProp")) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new EnumEditor();
			} else if (ti is BoolProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new BoolEditor();
			} else if (ti is FontNameProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new FontNameEditor();
			} else if (ti is StringProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new StringEditor();
			} else if (ti is FontSizeProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new FontSizeEditor();
			} else if (ti is DoubleProp) {
				NumericEditor editor = new NumericEditor();
				editor.NumericType = NumericType.Double;
				editor.VisibleButtons = DropDownControlButtonFlags.DropDown;
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = editor;
			} else if (ti is ThicknessProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new ThicknessEditor();
			} else if (ti is BackgroundProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new BackgroundEditor();
			} else if (ti is GradientCenterProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new GradientCenterEditor();
			} else if (ti is BlendProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new BlendEditor();
			} else if (ti is ColorBlendProp) {
				o = new BtpPropEditor();
				((BtpPropEditor)o).PropEditor = new ColorBlendEditor();
			} else
				return null;

			// The Tag holds the item so that GetEditor, AllControlsExistInTheme and RefreshContent
			// can match the editor by the item's FullName.
			o.Tag = ti;
			return o;
		}

		/// <summary>
		/// Sets the page button's caption and images from the item in the page's Tag. The root bag
		/// gets a fixed caption. The Styles item gets image index 1, its Clickable child gets index
		/// 2, and any other item gets index 0.
		/// </summary>
		private void UpdatePage(C1NavBarPanel nbp)
		{
			ThemeItem ti = (ThemeItem)nbp.Tag;

			if (ti is BaseThemePropertiesPropBag)
				nbp.Button.Text = Strings.BaseThemePropertiesEditor.RootPageCaption;
			else
				nbp.Button.Text = Utils.Utils.GetItemDisplayName(ti);

			// Formats to the path BaseThemeProperties\Styles.
			string btpName = String.Format("{0}\\Styles", "BaseThemeProperties");

			if (ti.FullName == btpName)
			{
				nbp.Button.SmallImage = DesignerData.BtpImagesSmall[1];
				nbp.Button.Image = DesignerData.BtpImagesLarge[1];
			}
			else
			{
				if (ti.FullName == btpName + "\\Clickable")
				{
					nbp.Button.SmallImage = DesignerData.BtpImagesSmall[2];
					nbp.Button.Image = DesignerData.BtpImagesLarge[2];
				}
				else
				{
					nbp.Button.SmallImage = DesignerData.BtpImagesSmall[0];
					nbp.Button.Image = DesignerData.BtpImagesLarge[0];
				}
			}
		}

		/// <summary>
		/// Walks the item tree depth-first. A page for themeItem is created lazily, when the first
		/// child with an editor appears. As a result, an item whose children are all containers
		/// gets no page, and its descendants get their own pages. Pages are appended in the order
		/// their first editor is reached.
		/// </summary>
		private void AddControls(ThemeItem themeItem)
		{
			if (themeItem.HasChildren == false)
				return;

			C1NavBarPanel page = null;
			int offset = 0;
			int labelWidth = 0;
			List<BtpPropEditor> propEditors = new List<BtpPropEditor>();

			for (int i = 0; i < themeItem.Children.Count; i++)
			{
				ThemeItem childItem = themeItem.Children[i];
				BtpEditorBase editor = this.GetItemControl(childItem);

				if (editor != null)
				{
					if (page == null)
					{
						page = new C1NavBarPanel();
						page.Tag = themeItem;
						page.AutoScroll = true;
						this.UpdatePage(page);

						this._pages.Add(page);
						this.nbMain.Panels.Add(page);
					}

					editor.Init(this, childItem);

					// With Dock Top, BringToFront makes each new editor dock last, so editors
					// appear top to bottom in the order they are added.
					editor.SetBounds(0, offset, page.ClientRectangle.Width, editor.Height);
					editor.Dock = System.Windows.Forms.DockStyle.Top;
					editor.Parent = page;
					editor.BringToFront();

					this._editors.Add(editor);

					offset += editor.Height;

					BtpPropEditor propEditor = editor as BtpPropEditor;
					if (propEditor != null)
					{
						// All generic editors on this page share the widest preferred label
						// length. For example, lengths 60, 85 and 70 give all three a width of 85,
						// so their value columns line up.
						labelWidth = Math.Max(labelWidth, propEditor.PreferredLabelLength);
						propEditors.Add(propEditor);
					}
				}
				else if (childItem.HasChildren)
				{
					this.AddControls(childItem);
				}
			}

			// Applied after the loop, once the maximum for this page is known. Nested pages keep
			// their own list in their recursive call.
			foreach (BtpPropEditor propEditor in propEditors)
				propEditor.SetLabelWidth(labelWidth);
		}

		/// <summary>
		/// Repeats the type tests of GetItemControl without creating controls. CheckControls relies
		/// on the two accepting the same types.
		/// </summary>
		private bool HasItemControl(ThemeItem ti)
		{
			if (ti is FontProp)
				return true;

			if (ti is StylePropBag)
				return true;

			if (ti is IntProp)
				return true;

			if (ti is ColorProp)
				return true;

			if (ti is ImageProp)
				return true;

			if (ti is EnumProp<GradientMode>)
				return true;

			if (ti.GetType().Name.StartsWith("EnumProp"))
				return true;

			if (ti is BoolProp)
				return true;

			if (ti is FontNameProp)
				return true;

			if (ti is StringProp)
				return true;

			if (ti is FontSizeProp)
				return true;

			if (ti is DoubleProp)
				return true;

			if (ti is ThicknessProp)
				return true;

			if (ti is BackgroundProp)
				return true;

			if (ti is GradientCenterProp)
				return true;

			if (ti is BlendProp)
				return true;

			if (ti is ColorBlendProp)
				return true;

			return false;
		}

		/// <summary>
		/// Linear search over all editors; returns the first editor whose item FullName matches, or
		/// null.
		/// </summary>
		private BtpEditorBase GetEditor(string fullName)
		{
			foreach (BtpEditorBase editor in this._editors)
				if (((ThemeItem)editor.Tag).FullName == fullName)
					return editor;

			return null;
		}

		/// <summary>
		/// Returns false when some editable descendant of themeItem has no editor, meaning the
		/// theme has gained items. It recurses through containers the same way AddControls does.
		/// </summary>
		private bool CheckControls(ThemeItem themeItem)
		{
			if (themeItem.HasChildren == false)
				return true;

			for (int i = 0; i < themeItem.Children.Count; i++)
			{
				ThemeItem childItem = themeItem.Children[i];

				if (this.HasItemControl(childItem))
				{
					if (this.GetEditor(childItem.FullName) == null)
						return false;
				}
				else 
				{
					if (childItem.HasChildren && this.CheckControls(childItem) == false)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The reverse check: returns false if any page's or editor's item path no longer resolves
		/// in the current theme.
		/// </summary>
		private bool AllControlsExistInTheme()
		{
			C1Theme theme = this.ThemeHandler.Theme;

			foreach (C1NavBarPanel page in this._pages)
				if (theme.Children.GetItemByPath(((ThemeItem)page.Tag).FullName) == null)
					return false;

			foreach (BtpEditorBase editor in this._editors)
				if (theme.Children.GetItemByPath(((ThemeItem)editor.Tag).FullName) == null)
					return false;

			return true;
		}

		/// <summary>
		/// Rebuilds everything from the BaseThemeProperties bag and keeps the selected page,
		/// matched by FullName. nbMain stays hidden if there is no theme or no populated bag, and
		/// the old controls are already disposed by then.
		/// </summary>
		private void RecreateContent()
		{
			using (new LongOperation(Strings.Operations.BTPEUpdating))
			{
				this.SuspendLayout();

				try
				{
					this.nbMain.Visible = false;

					// Captured before DisposeControls, because the selected panel is disposed
					// along with the rest.
					string selectedPanelName = null;
					if (this.nbMain.SelectedPanel != null)
						selectedPanelName = ((ThemeItem)this.nbMain.SelectedPanel.Tag).FullName;

					this.DisposeControls();

					if (this._themeHandler == null || this._themeHandler.Theme == null)
						return;

					BaseThemePropertiesPropBag btp = this._themeHandler.Theme.Children.GetItemByPath("BaseThemeProperties") 
						as BaseThemePropertiesPropBag;

					if (btp == null || btp.HasChildren == false)
						return;

					this.AddControls(btp);
					// Applied after AddControls so that the newly created editors are styled too.
					C1ThemeController.ApplyThemeToControlTree(this, DesignerData.DesignerTheme);

					this.nbMain.SelectedButtonIndex = 0;
					this.nbMain.Visible = true;

					bool psFound = false;
					if (String.IsNullOrEmpty(selectedPanelName) == false)
					{
						foreach (C1NavBarPanel page in this._pages)
						{
							if (((ThemeItem)page.Tag).FullName == selectedPanelName)
							{
								psFound = true;
								this.nbMain.SelectedButtonIndex = this.nbMain.Panels.IndexOf(page);
								break;
							}
						}
					}

					// Falls back to the first page when the previously selected page no longer
					// exists.
					if (psFound == false)
						this.nbMain.SelectedButtonIndex = 0;

					this.nbMain.SaveDefaultArrangement();
				}
				finally
				{
					this.ResumeLayout();
				}
			} // using
		}

		/// <summary>
		/// Re-binds the existing pages and editors to the item objects now in the theme, looked up
		/// by FullName. This handles actions that swap item instances while keeping the same
		/// structure.
		/// </summary>
		private void RefreshContent()
		{
			C1Theme theme = this.ThemeHandler.Theme;

			BaseThemePropertiesPropBag btp = theme.Children.GetItemByPath("BaseThemeProperties") 
				as BaseThemePropertiesPropBag;

			if (btp == null)
				return;

			// Removed items fail AllControlsExistInTheme and added items fail CheckControls;
			// either one forces a rebuild.
			if (this.AllControlsExistInTheme() == false || this.CheckControls(btp) == false)
			{
				this.RecreateContent();
			}
			else
			{
				foreach (C1NavBarPanel page in this._pages)
				{
					ThemeItem newTi = theme.Children.GetItemByPath(((ThemeItem)page.Tag).FullName);
					page.Tag = newTi;
					this.UpdatePage(page);
				}

				foreach (BtpEditorBase editor in this._editors)
				{
					ThemeItem newTi = theme.Children.GetItemByPath(((ThemeItem)editor.Tag).FullName);
					editor.Tag = newTi;
					editor.Init(this, newTi);
				}
			}
		}

		/// <summary>
		/// The lightest path, used when the items are unchanged: it redoes page captions and images
		/// and asks each editor to refresh itself.
		/// </summary>
		private void UpdateContent()
		{
			foreach (C1NavBarPanel page in this._pages)
				this.UpdatePage(page);

			foreach (BtpEditorBase editor in this._editors)
			{
				editor.UpdateControl();
				editor.UpdateValueFromLink();
			}
		}

		#endregion

		#endregion

		#region Designer Generated Code

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.nbMain = new C1.Win.CalviNix.C1NavBar();
			((System.ComponentModel.ISupportInitialize)(this.nbMain)).BeginInit();
			this.SuspendLayout();
			// 
			// nbMain
			// 
			this.nbMain.AllowCollapse = true;
			this.nbMain.ButtonHeight = 38;
			this.nbMain.ButtonMargins = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.nbMain.Collapsed = false;
			this.nbMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nbMain.GripMargins = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.nbMain.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.nbMain.Location = new System.Drawing.Point(0, 0);
			this.nbMain.Name = "nbMain";
			this.nbMain.Size = new System.Drawing.Size(260, 582);
			this.nbMain.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
			this.nbMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
			this.nbMain.CollapseButtonClick += new System.ComponentModel.CancelEventHandler(this.nbMain_CollapseButtonClick);
			this.nbMain.SelectedPanelChanged += new System.EventHandler(this.nbMain_SelectedPanelChanged);
			// 
			// BaseThemePropertiesEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.nbMain);
			this.Name = "BaseThemePropertiesEditor";
			this.Size = new System.Drawing.Size(260, 582);
			((System.ComponentModel.ISupportInitialize)(this.nbMain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private C1NavBar nbMain;

		#endregion

		#region Events

		#region CollapsedButtonClick

		private EventHandler _collapsedButtonClick;

		public event EventHandler CollapsedButtonClick
		{
			add
			{
				this._collapsedButtonClick += value;
			}
			remove
			{
				this._collapsedButtonClick -= value;
			}
		}

		#endregion

		#endregion

		#region Nested Types

		/// <summary>
		/// Values are distinct bits so they can be combined. OnActiveChanged tests
		/// StructureChanged, then Changed, then ItemsChanged.
		/// </summary>
		[Flags()]
		private enum DelayedThemeChanges
		{
			None = 0,
			ItemsChanged = 1,
			StructureChanged = 2,
			Changed = 4
		}

		#endregion

		#region Form Events

		#region nbMain

		/// <summary>
		/// Every page and editor built by AddControls, in creation order. Both refresh paths and
		/// DisposeControls work from these lists.
		/// </summary>
		private List<C1NavBarPanel> _pages = new List<C1NavBarPanel>();
		private List<BtpEditorBase> _editors = new List<BtpEditorBase>();

		/// <summary>
		/// Mirrors the selected button's small image in the panel header, or clears the header
		/// image when no button is selected.
		/// </summary>
		private void nbMain_SelectedPanelChanged(object sender, EventArgs e)
		{
			if (this.nbMain.SelectedButton != null)
				this.nbMain.PanelHeaderImage = this.nbMain.SelectedButton.SmallImage;
			else
				this.nbMain.PanelHeaderImage = null;
		}

		private void nbMain_CollapseButtonClick(object sender, CancelEventArgs e)
		{
			// Stops the bar from collapsing itself and raises CollapsedButtonClick instead, so
			// subscribers decide what happens.
			e.Cancel = true;
			this.OnCollapsedButtonClick();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
