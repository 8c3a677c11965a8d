/*
 * Provides the drop-down that picks a color for the owning ColorEditor, using a web color list, a
 * system color list, a custom editor and a reference tab. One color is held in _value. When any
 * editor changes, its handler writes _value, and UpdateControl copies it to the other editors
 * between BeginUpdate and EndUpdate. The change handlers return early while UpdateLocked is set.
 * On showing, the form reads the owner's value and limits, then chooses which tab opens. A
 * mouse-up in either list, a ColorSelected from the custom editor, or a chosen reference commits
 * to the owner and closes the drop-down.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	using C1.Win.Input.Base;
	using C1.Win.Localization;
	using C1.Win.Themes;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Reflection;
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ColorDropDownForm : ThemeTreeDropDownForm
	{
		/// <summary>
		/// Bit flags naming the editors UpdateControl refreshes. All is the OR of the three bits
		/// (1|2|4 = 7). Handlers pass only the editors other than their source, so the control
		/// being edited is not rewritten.
		/// </summary>
		[Flags]
		private enum Editors
		{
			None = 0x00,
			All = 0x07,
			WebColors = 0x1,
			SystemColors = 0x2,
			Custom = 0x4
		}

		/// <summary>
		/// The shared color. Handlers assign this field directly rather than Value, which skips the
		/// setter's refresh of all three editors, including the source.
		/// </summary>
		private Color _value;
		private ColorListBox? clbWebColors;
		private ColorListBox? clbSystemColors;
		private CustomColorEditor? customColorEditor1;
		private IContainer components = null!;

		public ColorDropDownForm(C1DropDownControlBase dropDownOwner):base(dropDownOwner)
		{
			InitializeComponent();

			// The indices 0, 1 and 2 match the TabPages indices that OnVisibleChanged selects for
			// web, system and custom. Each caption falls back to the English default given here.
			_editorDockingTab.SetCustomControl(clbWebColors!, 0, StringsManager.GetCustomString(typeof(Strings), "Forms.ColorDropDownForm.dtpWebColors.Text", "Web"));
			_editorDockingTab.SetCustomControl(clbSystemColors!, 1, StringsManager.GetCustomString(typeof(Strings), "Forms.ColorDropDownForm.dtpSystemColors.Text", "System"));
			_editorDockingTab.SetCustomControl(customColorEditor1!, 2, StringsManager.GetCustomString(typeof(Strings), "Forms.ColorDropDownForm.dtpCustom.Text", "Custom"));

			_editorDockingTab.ReferenceTab.Text = StringsManager.GetCustomString(typeof(Strings), "Forms.ColorDropDownForm.dtpReference.Text", "Reference");
			Control = _editorDockingTab;

			ReferenceControl.ReferenceSelected += referenceControl_ReferenceSelected;

			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserMouse, true);

			// Both lists are the same ColorListBox type and differ only by this setting.
			clbWebColors!.ShowColors = ShowColors.Web;
			clbSystemColors!.ShowColors = ShowColors.SystemColors;
		}

		/// <summary>
		/// Copies _value into each editor whose flag is set. The finally block runs EndUpdate even
		/// if a setter throws.
		/// </summary>
		private void UpdateControl(Editors updateEditors)
		{
			BeginUpdate();
			try
			{
				if ((updateEditors & Editors.WebColors) != 0) clbWebColors!.SelectedColor = _value;
				if ((updateEditors & Editors.SystemColors) != 0) clbSystemColors!.SelectedColor = _value;
				if ((updateEditors & Editors.Custom) != 0) customColorEditor1!.Value = _value;
			}
			finally
			{
				EndUpdate();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible)
			{
				// When the owner disallows transparency, Transparent is hidden from the web list,
				// and the custom editor receives the same transparent and empty limits.
				if (OwnerControl.AllowTransparent)
				{
					clbWebColors!.HiddenColors = null;
				}
				else
				{
					clbWebColors!.HiddenColors = new Color[] { Color.Transparent };
				}

				customColorEditor1!.AllowTransparent = OwnerControl.AllowTransparent;
				customColorEditor1!.AllowEmpty = OwnerControl.AllowEmpty;

				// A null owner value shows as Transparent, and so does any exception raised while
				// reading it.
				try
				{
					Value = OwnerControl.Value ?? Color.Transparent;
				}
				catch
				{
					Value = Color.Transparent;
				}

				// Records the value at open time. This is set after Value so it matches what the
				// editors now show.
				customColorEditor1!.OldValue = Value;

				// The reference tab wins when references are allowed and the owner holds one.
				// Otherwise the system tab opens if UpdateControl left a system entry selected,
				// then the web tab, and the custom tab last.
				if (AllowReference && OwnerControl.ThemeValueInfo.ValueType == Classes.ThemeValueType.Ref && OwnerControl.ThemeValueInfo.Ref != null)
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.ReferenceTab;
				}
				else if (clbSystemColors!.SelectedIndex >= 0)
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.TabPages[1];
					clbSystemColors.Focus();
				}
				else if (clbWebColors!.SelectedIndex >= 0)
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.TabPages[0];
					clbWebColors.Focus();
				}
				else
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.TabPages[2];
					customColorEditor1.Focus();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Value
		{
			get { return _value; }
			// An equal value returns early, so reopening on the same color does not reset the
			// editors.
			set
			{
				if (_value == value)
				{
					return;
				}
				_value = value;
				UpdateControl(Editors.All);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ColorEditor OwnerControl => (ColorEditor)base.OwnerControl;

		/// <summary>
		/// Copies the list's color and syncs the system list and custom editor.
		/// </summary>
		private void clbWebColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
			{
				return;
			}
			_value = clbWebColors!.SelectedColor;
			UpdateControl(Editors.SystemColors | Editors.Custom);
		}

		private void clbSystemColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
			{
				return;
			}
			_value = clbSystemColors!.SelectedColor;
			UpdateControl(Editors.WebColors | Editors.Custom);
		}

		private void customColorEditor1_ColorChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
			{
				return;
			}
			_value = customColorEditor1!.Value;
			UpdateControl(Editors.WebColors | Editors.SystemColors);
		}

		/// <summary>
		/// Commits the current Value and closes; the system list's handler below does the same.
		/// </summary>
		private void clbWebColors_MouseUp(object sender, MouseEventArgs e)
		{
			OwnerControl.SetValue(Value);
			CloseDropDown(true);
		}

		private void clbSystemColors_MouseUp(object sender, MouseEventArgs e)
		{
			OwnerControl.SetValue(Value);
			CloseDropDown(true);
		}

		private void referenceControl_ReferenceSelected(object? sender, EventArgs e)
		{
			OwnerControl.SetRef(ReferenceControl.Reference);
			CloseDropDown(true);
		}

		/// <summary>
		/// Syncs like ColorChanged, then commits and closes. While UpdateLocked is set it does
		/// nothing, so the drop-down stays open.
		/// </summary>
		private void customColorEditor1_ColorSelected(object sender, EventArgs e)
		{
			if (UpdateLocked)
			{
				return;
			}
			_value = customColorEditor1!.Value;
			UpdateControl(Editors.WebColors | Editors.SystemColors);
			OwnerControl.SetValue(Value);
			CloseDropDown(true);
		}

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
		/// Wires each list's SelectedIndexChanged and MouseUp, and the custom editor's ColorChanged
		/// and ColorSelected, to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.clbWebColors = new GardeRel.Controls.ThemeTree.Editors.ColorListBox();
			this.clbSystemColors = new GardeRel.Controls.ThemeTree.Editors.ColorListBox();
			this.customColorEditor1 = new GardeRel.Controls.ThemeTree.Editors.CustomColorEditor();
			// 
			// clbWebColors
			// 
			this.clbWebColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.clbWebColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbWebColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.clbWebColors.FormattingEnabled = true;
			this.clbWebColors.IntegralHeight = false;
			this.clbWebColors.ItemHeight = 18;
			this.clbWebColors.Location = new System.Drawing.Point(0, 0);
			this.clbWebColors.Name = "clbWebColors";
			this.clbWebColors.TabIndex = 0;
			this.clbWebColors.SelectedIndexChanged += new System.EventHandler(this.clbWebColors_SelectedIndexChanged);
			this.clbWebColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbWebColors_MouseUp);
			// 
			// clbSystemColors
			// 
			this.clbSystemColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.clbSystemColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbSystemColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.clbSystemColors.FormattingEnabled = true;
			this.clbSystemColors.IntegralHeight = false;
			this.clbSystemColors.ItemHeight = 18;
			this.clbSystemColors.Location = new System.Drawing.Point(0, 0);
			this.clbSystemColors.Name = "clbSystemColors";
			this.clbSystemColors.TabIndex = 0;
			this.clbSystemColors.SelectedIndexChanged += new System.EventHandler(this.clbSystemColors_SelectedIndexChanged);
			this.clbSystemColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbSystemColors_MouseUp);
			// 
			// customColorEditor1
			// 
			this.customColorEditor1.BackColor = System.Drawing.Color.AliceBlue;
			this.customColorEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customColorEditor1.Location = new System.Drawing.Point(0, 0);
			this.customColorEditor1.Name = "customColorEditor1";
			this.customColorEditor1.Size = new System.Drawing.Size(294, 351);
			this.customColorEditor1.TabIndex = 0;
			this.customColorEditor1.VisualStyle = C1.Win.Themes.VisualStyle.Office2007Blue;
			this.customColorEditor1.ColorSelected += new System.EventHandler(this.customColorEditor1_ColorSelected);
			this.customColorEditor1.ColorChanged += new System.EventHandler(this.customColorEditor1_ColorChanged);
			// 
			// ColorDropDownForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "ColorDropDownForm";
			this.Text = "ColorPickerDropDownForm";
			this.ResumeLayout(false);
		}
	}
}
