/*
 * Hosts a modal dialog that edits Gantt bar styles per task and per bar type, working on cloned
 * style collections until OK is pressed. AssignView loads one TaskItem per task, plus a
 * project-default item, and selects the item for the view's selected task. Each combo, checkbox or
 * color picker edit clones the displayed style, applies the change and swaps the clone into the
 * selected item's collection. The two sample boxes then repaint from that clone. On an OK close,
 * FormatBarForm_FormClosed packs every item's collection into a state and runs a
 * ChangeBarStylesCommand against the view; other closes apply nothing.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.GanttView.Localization;
using C1.Win.FlexGrid;
using C1.Util.Win;


namespace C1.Win.GanttView
{
	internal class FormatBarForm : Form
	{
		private RenvaLin _view;
		/// <summary>
		/// Style collection of the TaskItem currently selected in cbTask; edits are swapped into
		/// this collection.
		/// </summary>
		private BarStyleCollection _styleCollection;
		/// <summary>
		/// Collection of the project-default TaskItem at index 0 of cbTask, used as the fallback
		/// source when a task has no style of the selected bar type.
		/// </summary>
		private BarStyleCollection _projectStyles;
		/// <summary>
		/// Style shown in the dialog; it stays null while AssignCurrentStyle loads the controls,
		/// which makes every edit handler return early instead of cloning a half-loaded style.
		/// </summary>
		private BarStyle _currentStyle;
		/// <summary>
		/// True once any edit changed a value of the current style since the current TaskItem was
		/// selected; folded into that item's Dirty flag when the task changes or the form closes.
		/// </summary>
		private bool _barStyleChanged;
		/// <summary>
		/// True when the shown style has no counterpart of the same bar type in the real task, or
		/// in the project summary for the default item.
		/// </summary>
		private bool _isNewStyle;

		/// <summary>
		/// TaskItem that was selected before the latest cbTask change, so its Dirty flag can be
		/// updated before moving on.
		/// </summary>
		private TaskItem _currentTaskItem;

		private IContainer components = null;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private Button btnCancel;
		private Button btnOK;
		private Button btnReset;
		private GroupBox groupBox1;
		private GroupBox sampleBox1;
		private Label label3;
		private Label label2;
		private Label label1;
		private ColorPicker cpStartColor;
		private ComboBox cbStartPattern;
		private ComboBox cbStartShape;
		private GroupBox groupBox2;
		private ColorPicker cpBarColor;
		private ComboBox cbBarPattern;
		private ComboBox cbBarShape;
		private Label label4;
		private Label label5;
		private Label label6;
		private GroupBox groupBox3;
		private ColorPicker cpEndColor;
		private ComboBox cbEndPattern;
		private ComboBox cbEndShape;
		private Label label7;
		private Label label8;
		private Label label9;
		private TabPage tabPage2;
		private Label label10;
		private ComboBox cbTask;
		private Label label11;
		private ComboBox cbBarType;
		private GroupBox sampleBox2;
		private Label label12;
		private Label label13;
		private ComboBox cbLeft;
		private Label label14;
		private ComboBox cbLeftParenthesed;
		private Label label18;
		private ComboBox cbTopParenthesed;
		private Label label19;
		private ComboBox cbTop;
		private Label label20;
		private Label label15;
		private ComboBox cbRightParenthesed;
		private Label label16;
		private ComboBox cbRight;
		private Label label17;
		private Label label21;
		private ComboBox cbBottomParenthesed;
		private Label label22;
		private ComboBox cbBottom;
		private Label label23;
		private NumericUpDown numBarHeight;
		private Label lblBarHeight;
		private CheckBox cbBarHeightAdaptive;
		private CheckBox cbUseCommonHeight;
		private Label label24;
		private ComboBox cbCenterParenthesed;
		private Label label25;
		private ComboBox cbCenter;
		private Label label26;

		public FormatBarForm()
		{
			InitializeComponent();
			Localize();

			// style begin
			ComboBox.ObjectCollection items = cbBarType.Items;

			// Bar types are listed in this order; SelectItemState finds them by value, so the
			// position does not matter elsewhere.
			items.Add(new StateItem(BarType.AutoTask, Strings.FormatBar.BarType_AutoTask));
			items.Add(new StateItem(BarType.ManualTask, Strings.FormatBar.BarType_ManualTask));
			items.Add(new StateItem(BarType.Progress, Strings.FormatBar.BarType_Progress));
			items.Add(new StateItem(BarType.SummaryProgress, Strings.FormatBar.BarType_SummaryProgress));
			items.Add(new StateItem(BarType.GroupTask, Strings.FormatBar.BarType_GroupTask));
			items.Add(new StateItem(BarType.SummaryTask, Strings.FormatBar.BarType_SummaryTask));
			items.Add(new StateItem(BarType.ProjectSummary, Strings.FormatBar.BarType_ProjectSummary));
			items.Add(new StateItem(BarType.Milestone, Strings.FormatBar.BarType_Milestone));
			items.Add(new StateItem(BarType.Deadline, Strings.FormatBar.BarType_Deadline));
			items.Add(new StateItem(BarType.DurationOnly, Strings.FormatBar.BarType_DurationOnly));
			items.Add(new StateItem(BarType.DurationOnlyMilestone, Strings.FormatBar.BarType_DurationOnlyMilestone));
			items.Add(new StateItem(BarType.StartOnly, Strings.FormatBar.BarType_StartOnly));
			items.Add(new StateItem(BarType.FinishOnly, Strings.FormatBar.BarType_FinishOnly));
			items.Add(new StateItem(BarType.InactiveTask, Strings.FormatBar.BarType_InactiveTask));
			items.Add(new StateItem(BarType.InactiveMilestone, Strings.FormatBar.BarType_InactiveMilestone));
			items.Add(new StateItem(BarType.InactiveSummary, Strings.FormatBar.BarType_InactiveSummary));
			items.Add(new StateItem(BarType.InactiveDurationOnly, Strings.FormatBar.BarType_InactiveDurationOnly));

			// shapes
			items = cbBarShape.Items;
			// Bar shape items are the plain ints 0 to 9; the handlers unbox them and cast them to
			// BarShape.
			for (int index = 0; index < 10; index++)
			{
				items.Add(index);
			}
			ComboBox.ObjectCollection items1 = cbStartShape.Items;
			ComboBox.ObjectCollection items2 = cbEndShape.Items;
			// Start and end shapes share the values 0 to 25, drawn by cbShape_DrawItem.
			for (int index = 0; index < 26; index++)
			{
				items1.Add(index);
				items2.Add(index);
			}
			int height = 218;
			cbStartShape.DropDownHeight = height;
			cbEndShape.DropDownHeight = height;

			// hatches
			HatchPattern[] patterns = (HatchPattern[])Enum.GetValues(typeof(HatchPattern));
			items1 = cbStartPattern.Items;
			items = cbBarPattern.Items;
			items2 = cbEndPattern.Items;
			// Patterns are added in Enum.GetValues order; AssignCurrentStyle selects a pattern by
			// casting it to int, so this relies on each item's index matching its enum value.
			foreach (HatchPattern hp in patterns)
			{
				items1.Add(hp);
				items.Add(hp);
				items2.Add(hp);
			}
			// style end

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_projectStyles = null;
				_styleCollection = null;
				_currentStyle = null;
				// Each TaskItem owns cloned styles that were never handed to the view unless OK
				// ran the command; they are released here.
				foreach (TaskItem item in cbTask.Items)
				{
					item.Styles.ClearAndDispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void Localize()
		{
			tabPage1.Text = Strings.FormatBar.BarShape;
			groupBox3.Text = Strings.FormatBar.End;
			label7.Text = Strings.FormatBar.Color;
			label8.Text = Strings.FormatBar.Pattern;
			label9.Text = Strings.FormatBar.Shape;
			groupBox2.Text = Strings.FormatBar.Middle;
			label4.Text = Strings.FormatBar.Color;
			label5.Text = Strings.FormatBar.Pattern;
			label6.Text = Strings.FormatBar.Shape;
			groupBox1.Text = Strings.FormatBar.Start;
			label3.Text = Strings.FormatBar.Color;
			label2.Text = Strings.FormatBar.Pattern;
			label1.Text = Strings.FormatBar.Shape;
			sampleBox1.Text = Strings.FormatBar.Sample;

			tabPage2.Text = Strings.FormatBar.BarText;
			label23.Text = Strings.FormatBar.Bottom;
			label20.Text = Strings.FormatBar.Top;
			label17.Text = Strings.FormatBar.Right;
			label12.Text = Strings.FormatBar.Left;
			sampleBox2.Text = Strings.FormatBar.Sample;

			btnCancel.Text = Strings.Common.Cancel;
			btnOK.Text = Strings.Common.OK;
			btnReset.Text = Strings.FormatBar.Reset;

			label10.Text = Strings.Common.Task;
			label11.Text = Strings.FormatBar.BarType;

			lblBarHeight.Text = Strings.FormatBar.BarHeight;
			cbBarHeightAdaptive.Text = Strings.FormatBar.BarHeightAdaptive;
			cbUseCommonHeight.Text = Strings.FormatBar.UseCommonHeight;

			Text = Strings.FormatBar.Title;
			label26.Text = Strings.FormatBar.Center;
		}

		internal void AssignView(RenvaLin view)
		{
			_view = view;

			Task task = view.SelectedTask;
			// The selected task is used only if it is initialized and is neither a group nor an
			// alias task; otherwise -1 picks the project-default item.
			int taskID = !(task is null)
				&& task.Initialized
				&& !(task is GroupTask) && !(task is AliasTask)
				? task.ID : -1;

			ComboBox.ObjectCollection items = cbTask.Items;

			items.Clear();
			// Item 0 stands for the project default styles; its ID of -1 never matches a task and
			// is treated specially in AssignCurrentStyle.
			TaskItem ti = new TaskItem(-1, Strings.FormatBar.ProjectDefaultTaskName, _view.BarStyles);
			this._projectStyles = ti.Styles;
			items.Add(ti);
			foreach (BaseTask t in _view.Project.TaskModel)
			{
				// Only initialized tasks that are not group or alias tasks get an item, matching
				// the filter used for taskID above.
				if (!(t is GroupTask) && !(t is AliasTask) && t.Initialized)
					items.Add(new TaskItem(t.ID,
						string.IsNullOrEmpty(t.Name) ? Strings.EmptyTaskName : t.Name
						, t.BarStyles));
			}

			// Text combos must be filled before a task is selected, because AssignCurrentStyle
			// looks up their entries by column ID.
			FillTextCombo(cbLeft, view);
			FillTextCombo(cbLeftParenthesed, view);
			FillTextCombo(cbRight, view);
			FillTextCombo(cbRightParenthesed, view);
			FillTextCombo(cbTop, view);
			FillTextCombo(cbTopParenthesed, view);
			FillTextCombo(cbBottom, view);
			FillTextCombo(cbBottomParenthesed, view);
			FillTextCombo(cbCenter, view);
			FillTextCombo(cbCenterParenthesed, view);

			for (int i = 0; i < items.Count; i++)
			{
				if (((TaskItem)items[i]).ID == taskID)
				{
					// Changing SelectedIndex raises cbTask_SelectedIndexChanged, which already
					// loads a style; the lines below then override the bar type with the one for
					// the selected task or the deadline.
					cbTask.SelectedIndex = i;
					if (view.DeadlineMode)
					{
						SelectItemState(BarType.Deadline);
					}
					else
					{
						// A null task, as happens for the project-default item, falls back to
						// ManualTask inside AssignItemState.
						AssignItemState(task);
					}
					// Called again so the style matches the bar type chosen here even when the bar
					// type combo did not change.
					AssignCurrentStyle();
					break;
				}
			}

			Font = _view.GetDialogFont();
		}

		private void FillTextCombo(ComboBox cb, RenvaLin view)
		{
			ComboBox.ObjectCollection items = cb.Items;

			items.Clear();
			// Index 0 is an empty entry meaning no text; UpdateTextSelection and
			// cbText_SelectedIndexChanged both treat index 0 as no column.
			items.Add(string.Empty);

			foreach (BaseColumn bc in view.Columns)
			{
				// Columns with an empty caption are left out, so a style pointing at such a column
				// shows as no text.
				if (bc.Caption.Length > 0)
					items.Add(bc);
			}
		}

		private void AssignCurrentStyle()
		{
			// Nulling these first keeps the control handlers triggered below from editing anything
			// while the controls are loaded.
			_styleCollection = null;
			_currentStyle = null;

			StateItem si = cbBarType.SelectedItem as StateItem;
			TaskItem ti = cbTask.SelectedItem as TaskItem;

			if (si != null && ti != null)
			{
				_isNewStyle = false;

				BarType sis = si.ItemState;
				_styleCollection = ti.Styles;

				// Lookup order: the item's own style for this bar type, then the project-default
				// style for real tasks, then a predefined style that is added to the project
				// defaults and flagged as new.
				BarStyle s = _styleCollection.Search(sis);
				BaseTask _task = _view.TaskModel.Search(ti.ID);

				if (_task == null && ti.ID == -1)
					_task = _view.ProjectSummary;

				// A style that exists only in the dialog's clones, and not in the task itself,
				// counts as new, so it can be dropped if it is left unedited.
				if (_task != null && _task.BarStyles.Search(sis) == null)
					_isNewStyle = true;

				// The fallback project style is only displayed here; the first edit clones it into
				// _styleCollection, giving the task its own copy and leaving the project copy
				// untouched.
				if (s == null && ti.ID >= 0)
					s = _projectStyles.Search(sis);

				if (s == null)
				{
					s = _view.GetPredefinedBarStyle(sis);
					s.SetView(_view);
					_projectStyles.Add(s);
					_isNewStyle = true;
				}

				// shape & pattern
				cbBarShape.SelectedIndex = (int)s.BarShape;
				// Selecting by index works because shape items are the values 0..N in order.
				cbStartShape.SelectedIndex = s.StartShape;
				cbEndShape.SelectedIndex = s.EndShape;
				cbBarPattern.SelectedIndex = (int)s.BarPattern;
				cbStartPattern.SelectedIndex = (int)s.StartPattern;
				cbEndPattern.SelectedIndex = (int)s.EndPattern;

				cpBarColor.Color = s.BarColor;
				cpStartColor.Color = s.StartColor;
				cpEndColor.Color = s.EndColor;

				// fill text selection + switch parenthesis availability
				int id1;
				// A parenthesized combo is enabled only when its primary text resolves to a real
				// entry; an index of 0 means no primary text, so the secondary one is not offered.
				id1 = UpdateTextSelection(s.LeftText1_ID, cbLeft);
				UpdateTextSelection(s.LeftText2_ID, cbLeftParenthesed);
				cbLeftParenthesed.Enabled = id1 > 0;

				id1 = UpdateTextSelection(s.RightText1_ID, cbRight);
				UpdateTextSelection(s.RightText2_ID, cbRightParenthesed);
				cbRightParenthesed.Enabled = id1 > 0;

				id1 = UpdateTextSelection(s.TopText1_ID, cbTop);
				UpdateTextSelection(s.TopText2_ID, cbTopParenthesed);
				cbTopParenthesed.Enabled = id1 > 0;

				id1 = UpdateTextSelection(s.BottomText1_ID, cbBottom);
				UpdateTextSelection(s.BottomText2_ID, cbBottomParenthesed);
				cbBottomParenthesed.Enabled = id1 > 0;

				id1 = UpdateTextSelection(s.CenterText1_ID, cbCenter);
				UpdateTextSelection(s.CenterText2_ID, cbCenterParenthesed);
				cbCenterParenthesed.Enabled = id1 > 0;


				numBarHeight.Value = s.BarHeight;
				cbBarHeightAdaptive.Checked = s.AdaptiveBarHeight;
				// The height box is editable only when the style uses neither adaptive height nor
				// the common height settings.
				numBarHeight.Enabled = !s.AdaptiveBarHeight && !s.UseCommonBarHeightSettings;
				cbBarHeightAdaptive.Enabled = !s.UseCommonBarHeightSettings;
				cbUseCommonHeight.Checked = s.UseCommonBarHeightSettings;
				// Raising Minimum after Value is set makes NumericUpDown clamp any smaller value
				// up to 6; because _currentStyle is still null here, that change is not written
				// back into the style.
				numBarHeight.Minimum = 6;
				numBarHeight.Maximum = 50;

				// Assigned last, so the edit handlers stay inactive until every control reflects
				// s.
				_currentStyle = s;

				sampleBox1.Invalidate();
				sampleBox2.Invalidate();
			}
		}

		/// <summary>
		/// Maps a stored text ID to a combo index and selects it. A positive ID matches a column
		/// ID; a negative ID encodes a task property, so -3 finds the TaskPropertyColumn whose
		/// Property is (TaskProperty)3. Zero, or no match, selects index 0, the empty entry.
		/// </summary>
		private int UpdateTextSelection(int id, ComboBox cb)
		{
			int index = 0;
			ComboBox.ObjectCollection items = cb.Items;

			if (id > 0)
			{
				// The loop starts at 1 because index 0 holds the empty string, not a BaseColumn.
				for (int i = 1; i < items.Count; i++)
				{
					if (((BaseColumn)items[i]).ID == id)
					{
						index = i;
						break;
					}
				}
			}
			else if (id < 0)
			{
				TaskProperty propType = (TaskProperty)(-id);

				for (int i = 1; i < items.Count; i++)
				{
					if (items[i] is TaskPropertyColumn tpc && tpc.Property == propType)
					{
						index = i;
						break;
					}
				}
			}
			cb.SelectedIndex = index;
			return index;
		}

		private void AssignItemState(Task task)
		{
			if (task != null)
			{
				// Invisible bar types have no entry in cbBarType, so they fall through to
				// ManualTask.
				BarType sis = task.IdentifyBarType();
				if (sis != BarType.Invisible)
				{
					SelectItemState(sis);
					return;
				}
			}

			SelectItemState(BarType.ManualTask);
		}

		private void AssignItemState(TaskItem ti)
		{
			// Only IDs above 0 are looked up; for other IDs the bar type selection is left as it
			// was.
			if (ti.ID > 0)
			{
				BarType sis = _view.Project.TaskModel.Search(ti.ID).IdentifyBarType();
				if (sis != BarType.Invisible)
				{
					SelectItemState(sis);
					return;
				}
			}
		}

		private void SelectItemState(BarType sis)
		{
			ComboBox.ObjectCollection items = cbBarType.Items;

			// If no entry matches, the selection is left unchanged; a changed index raises
			// cbItem_SelectedIndexChanged, which reloads the style.
			for (int i = 0; i < items.Count; i++)
			{
				if (((StateItem)items[i]).ItemState == sis)
				{
					cbBarType.SelectedIndex = i;
					return;
				}
			}
		}

		private BarStyle GetStyleClone()
		{
			// The edit handlers clone before UpdateCurrentStyle, because RemoveCurrentStyle
			// disposes the collection entry, which may be _currentStyle itself.
			return _currentStyle.Clone() as BarStyle;
		}

		/// <summary>
		/// Swaps s in as the collection's style for its bar type, so each edit replaces the entry
		/// with a fresh object instead of mutating the one stored there.
		/// </summary>
		private void UpdateCurrentStyle(BarStyle s)
		{
			RemoveCurrentStyle();
			_currentStyle = s;
			_styleCollection.Add(_currentStyle);

			sampleBox1.Invalidate();
			sampleBox2.Invalidate();
		}

		private bool RemoveCurrentStyle()
		{
			// Matching is by bar type, not by reference, so this also removes nothing when the
			// displayed style came from the project fallback.
			int i = _styleCollection.IndexOf(_currentStyle.BarType);
			if (i >= 0)
			{
				BarStyle s = _styleCollection[i];
				_styleCollection.RemoveAt(i);
				s.Dispose();
				return true;
			}
			return false;
		}

		private void cbBarShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			ComboBox.ObjectCollection items = cbBarShape.Items;
			Rectangle r = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				Preset.DrawBarShape((int)items[e.Index], g, r, Color.Black);
			}

			// The highlight rectangle is shrunk by one pixel, because DrawRectangle covers Width+1
			// by Height+1 pixels and would otherwise spill past the item bounds.
			if (((int)e.State & (int)DrawItemState.Selected) == (int)DrawItemState.Selected)
			{
				r.Width--;
				r.Height--;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		private void cbShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox.ObjectCollection items = ((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				Preset.DrawShape((int)items[e.Index], g, r, Color.Black);
			}

			if (((int)e.State & (int)DrawItemState.Selected) == (int)DrawItemState.Selected)
			{
				r.Width--;
				r.Height--;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		private void cbPattern_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox.ObjectCollection items = ((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				HatchPattern hp = (HatchPattern)items[e.Index];
				DrawPattern(hp, g, r);
			}

			if (((int)e.State & (int)DrawItemState.Selected) == (int)DrawItemState.Selected)
			{
				r.Width--;
				r.Height--;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		private void DrawPattern(HatchPattern hp, Graphics g, Rectangle r)
		{
			// Normal draws nothing, so its swatch stays plain window background; the other
			// patterns are inset 2 pixels from the item edges.
			if (hp != HatchPattern.Normal)
			{
				r.Inflate(-2, -2);
				if (hp == HatchPattern.Gradient)
				{
					LinearGradientBrush brush = new LinearGradientBrush(r, Color.DimGray, Color.LightGray, LinearGradientMode.Vertical);
					// Focus 0.5 puts the bell curve's peak of the light color in the middle of the
					// swatch.
					brush.SetSigmaBellShape(0.5f);
					g.FillRectangle(brush, r);
					brush.Dispose();
				}
				else if (hp == HatchPattern.SolidBrush)
				{
					g.FillRectangle(Brushes.DarkGray, r);
				}
				else
				{
					HatchStyle hs = Util.PatternToHatchStyle(hp);
					HatchBrush brush = new HatchBrush(hs, Color.DarkGray, Color.White);
					g.FillRectangle(brush, r);
					brush.Dispose();
				}
			}
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// Only when the item had its own style of this type is the view reloaded; the reload
			// then falls back to the project default or a predefined style.
			if (RemoveCurrentStyle())
			{
				AssignCurrentStyle();
			}
		}

		private void cbTask_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A style that was created just for display and never edited is removed before leaving
			// the task, so it is not saved as if the user had set it.
			if (_isNewStyle && !_barStyleChanged && _currentStyle != null)
			{
				RemoveCurrentStyle();
			}
			if (_currentTaskItem != null)
			{
				// Accumulated with OR, so an item that was edited earlier stays dirty after it is
				// revisited without edits.
				_currentTaskItem.Dirty |= _barStyleChanged;
			}
			_currentTaskItem = cbTask.SelectedItem as TaskItem;

			_barStyleChanged = false;
			AssignItemState((TaskItem)cbTask.Items[cbTask.SelectedIndex]);

			AssignCurrentStyle();
		}

		private void cbItem_SelectedIndexChanged(object sender, EventArgs e)
		{
			AssignCurrentStyle();
		}

		private void sampleBox_Paint(object sender, PaintEventArgs e)
		{
			BarStyle bs = this._currentStyle;
			Graphics g = e.Graphics;
			if (bs != null)
			{
				// bar
				Rectangle rb = ((GroupBox)sender).DisplayRectangle;
				// The bar is centered in a box 10 pixels taller, then raised 10. For a
				// DisplayRectangle with Y 0, Height 70 and BarHeight 20, the height becomes 80 and
				// Y becomes 0 + (60>>1) - 10 = 20, so the bar's center at 30 sits 5 pixels above
				// the box's center at 35. A width of 398 gives X = 144 - 1 = 143 for the 110-pixel
				// bar.
				rb.Height += 10;
				rb.Y += ((rb.Height - bs.BarHeight) >> 1) - 10;
				rb.Height = bs.BarHeight;
				rb.X += ((rb.Width - 110) >> 1) - 1;
				rb.Width = 110;
				// Later text positions use the rectangle that Draw returns, not the rectangle that
				// was requested.
				rb = bs.Draw(g, rb, true);

				// text
				Font f = Font;
				f = new Font(f.FontFamily, f.Size, FontStyle.Bold | f.Style);
				// The string includes a tall glyph and a descender, so the measured height fits a
				// full line; the 500-pixel width leaves room for any side label.
				Size s = TextRenderer.MeasureText(g, "0j0", f);
				Rectangle rt = new Rectangle(0, 0, 500, s.Height);
				string txt;
				// left
				txt = GetText(bs.LeftText1_ID, bs.LeftText2_ID);
				if (txt.Length > 0)
				{
					TextFormatFlags ff = Const.DrawTextFlags | TextFormatFlags.Right;
					// Left text is right-aligned in a 500-wide box that ends 6 pixels left of the
					// bar and is vertically centered on it.
					rt.Y = rb.Y - (rt.Height - rb.Height) / 2;
					rt.X = rb.X - rt.Width - 6;
					TextRenderer.DrawText(g, txt, f, rt, this.ForeColor, ff);
				}
				// right
				txt = GetText(bs.RightText1_ID, bs.RightText2_ID);
				if (txt.Length > 0)
				{
					TextFormatFlags ff = Const.DrawTextFlags | TextFormatFlags.Left;
					rt.Y = rb.Y - (rt.Height - rb.Height) / 2;
					rt.X = rb.Right + 6;
					TextRenderer.DrawText(g, txt, f, rt, this.ForeColor, ff);
				}
				// top
				txt = GetText(bs.TopText1_ID, bs.TopText2_ID);
				if (txt.Length > 0)
				{
					TextFormatFlags ff = Const.DrawTextFlags | TextFormatFlags.HorizontalCenter;
					rt.Y = rb.Y - rt.Height - 4;
					rt.X = rb.X - (rt.Width - rb.Width) / 2;
					TextRenderer.DrawText(g, txt, f, rt, this.ForeColor, ff);
				}
				// bottom
				txt = GetText(bs.BottomText1_ID, bs.BottomText2_ID);
				if (txt.Length > 0)
				{
					TextFormatFlags ff = Const.DrawTextFlags | TextFormatFlags.HorizontalCenter;
					rt.Y = rb.Bottom + 3;
					rt.X = rb.X - (rt.Width - rb.Width) / 2;
					TextRenderer.DrawText(g, txt, f, rt, this.ForeColor, ff);
				}
				// center
				txt = GetText(bs.CenterText1_ID, bs.CenterText2_ID);
				// The center text is measured separately, so its box can be clipped to the bar's
				// inner width, which is the bar width minus 3 pixels each side and never below 0.
				s = TextRenderer.MeasureText(g, txt, f);
				rt = new Rectangle(0, 0, s.Width, s.Height);
				if (txt.Length > 0)
				{
					TextFormatFlags ff = Const.DrawTextFlags | TextFormatFlags.VerticalCenter;
					rt.Y = rb.Y - (rt.Height - rb.Height) / 2 - 1;
					rt.X = rb.Left + 3;
					int width = rb.Width - 6;
					if (width < 0)
						width = 0;
					if (rt.Width > width)
						rt.Width = width;
					TextRenderer.DrawText(g, txt, f, rt, this.ForeColor, ff);
				}
				f.Dispose();
			}
		}

		private string GetText(int id1, int id2)
		{
			// Without a primary column there is no text at all; with only a primary column its
			// caption alone is shown; with both, they are combined through BarTextFormat.
			BaseColumn bc = Util.GetColumnByID(id1, _view);
			if (bc == null)
				return string.Empty;
			BaseColumn bc2 = Util.GetColumnByID(id2, _view);
			if (bc2 == null)
				return bc.Caption;
			return string.Format(Strings.FormatBar.BarTextFormat, bc.Caption, bc2.Caption);
		}


		private void cbBarShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			// Items are boxed ints, so they must be unboxed to int before the cast to BarShape.
			BarShape bsh = (BarShape)(int)cbBarShape.SelectedItem;
			if (bs.BarShape != bsh)
			{
				bs.BarShape = bsh;
				_barStyleChanged = true;
			}
			// Runs even when nothing differs, which still replaces the stored style and repaints
			// both samples.
			UpdateCurrentStyle(bs);
		}

		private void cbStartShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			int sh = (int)cbStartShape.SelectedItem;
			if (bs.StartShape != sh)
			{
				bs.StartShape = sh;
				_barStyleChanged = true;
			}
			UpdateCurrentStyle(bs);
		}

		private void cbEndShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			int sh = (int)cbEndShape.SelectedItem;
			if (bs.EndShape != sh)
			{
				bs.EndShape = sh;
				_barStyleChanged = true;
			}
			UpdateCurrentStyle(bs);
		}

		private void cbBarPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			HatchPattern pt = (HatchPattern)cbBarPattern.SelectedItem;
			if (bs.BarPattern != pt)
			{
				bs.BarPattern = pt;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
		}

		private void cbStartPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			HatchPattern pt = (HatchPattern)cbStartPattern.SelectedItem;
			if (bs.StartPattern != pt)
			{
				bs.StartPattern = pt;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
		}

		private void cbEndPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			HatchPattern pt = (HatchPattern)cbEndPattern.SelectedItem;
			if (bs.EndPattern != pt)
			{
				bs.EndPattern = pt;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
		}

		private void cpBarColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			// Reacts only to committed colors, so each committed pick causes one clone and swap.
			Color c = cpBarColor.Color;
			if (bs.BarColor != c)
			{
				bs.BarColor = c;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);

		}

		private void cpStartColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			Color c = cpStartColor.Color;
			if (bs.StartColor != c)
			{
				bs.StartColor = c;
				_barStyleChanged = true;
			}
			UpdateCurrentStyle(bs);
		}

		private void cpEndColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();

			Color c = cpEndColor.Color;
			if (bs.EndColor != c)
			{
				bs.EndColor = c;
				_barStyleChanged = true;
			}
			UpdateCurrentStyle(bs);
		}

		private void cbText_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			ComboBox cb = (ComboBox)sender;
			int n = cb.SelectedIndex;
			int id = 0;
			int natID = 0;

			// Index 0 is the empty entry, which leaves id and natID at 0. A TaskPropertyColumn
			// also gets a natural ID of minus its property, so a style that stored either the
			// column ID or the negative property is treated as unchanged.
			if (n > 0)
			{
				BaseColumn bc = (BaseColumn)cb.Items[n];
				id = bc.ID;
				natID = id;

				if (bc is TaskPropertyColumn tpc)
					natID = -(int)tpc.Property;
			}
			BarStyle bs = GetStyleClone();

			int prev = 0;

			// Dispatch goes through the designer Name strings, so renaming a combo's Name would
			// silently skip its update.
			switch (cb.Name)
			{
				case "cbLeft":
					prev = bs.LeftText1_ID;
					if (prev != id && prev != natID)
					{
						bs.LeftText1_ID = id;
						_barStyleChanged = true;
					}
					// The secondary combo is enabled only while a primary text is chosen.
					cbLeftParenthesed.Enabled = id != 0;
					break;
				case "cbLeftParenthesed":
					prev = bs.LeftText2_ID;
					if (prev != id && prev != natID)
					{
						bs.LeftText2_ID = id;
						_barStyleChanged = true;
					}
					break;
				case "cbRight":
					prev = bs.RightText1_ID;
					if (prev != id && prev != natID)
					{
						bs.RightText1_ID = id;
						_barStyleChanged = true;
					}
					cbRightParenthesed.Enabled = id != 0;
					break;
				case "cbRightParenthesed":
					prev = bs.RightText2_ID;
					if (prev != id && prev != natID)
					{
						bs.RightText2_ID = id;
						_barStyleChanged = true;
					}
					break;
				case "cbTop":
					prev = bs.TopText1_ID;
					if (prev != id && prev != natID)
					{
						bs.TopText1_ID = id;
						_barStyleChanged = true;
					}
					cbTopParenthesed.Enabled = id != 0;
					break;
				case "cbTopParenthesed":
					prev = bs.TopText2_ID;
					if (prev != id && prev != natID)
					{
						bs.TopText2_ID = id;
						_barStyleChanged = true;
					}
					break;
				case "cbBottom":
					prev = bs.BottomText1_ID;
					if (prev != id && prev != natID)
					{
						bs.BottomText1_ID = id;
						_barStyleChanged = true;
					}
					cbBottomParenthesed.Enabled = id != 0;
					break;
				case "cbBottomParenthesed":
					prev = bs.BottomText2_ID;
					if (prev != id && prev != natID)
					{
						bs.BottomText2_ID = id;
						_barStyleChanged = true;
					}
					break;
				case "cbCenter":
					prev = bs.CenterText1_ID;
					if (prev != id && prev != natID)
					{
						bs.CenterText1_ID = id;
						_barStyleChanged = true;
					}
					cbCenterParenthesed.Enabled = id != 0;
					break;
				case "cbCenterParenthesed":
					prev = bs.CenterText2_ID;
					if (prev != id && prev != natID)
					{
						bs.CenterText2_ID = id;
						_barStyleChanged = true;
					}
					break;
			}

			UpdateCurrentStyle(bs);
		}

		private void FormatBarForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Only an OK close applies changes; any other close leaves the view untouched, and the
			// clones are released in Dispose.
			if (this.DialogResult == DialogResult.OK)
			{
				if (_currentTaskItem != null)
				{
					_currentTaskItem.Dirty |= _barStyleChanged;
				}

				// The original state is captured from the view before the command runs, presumably
				// so the command can restore it.
				BarStylesState origState = new BarStylesState(_view);
				BarStylesState newState = new BarStylesState();

				foreach (TaskItem item in cbTask.Items)
				{
					// Every item is passed with its Dirty flag, including items that were never
					// visited.
					newState.AddNewBarStylesItem(item.Styles, item.ID, item.Dirty);
				}

				ChangeBarStylesCommand command = new ChangeBarStylesCommand(_view, origState, newState);
				command.Execute();
			}
		}

		private void numBarHeight_ValueChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();
			// With adaptive height on, the typed height is not stored, though the clone is still
			// swapped in.
			if (numBarHeight.Value != bs.BarHeight && !bs.AdaptiveBarHeight)
			{
				bs.BarHeight = (int)numBarHeight.Value;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
		}

		private void cbBarHeightAdaptive_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();
			if (bs.AdaptiveBarHeight != cbBarHeightAdaptive.Checked)
			{
				bs.AdaptiveBarHeight = cbBarHeightAdaptive.Checked;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
			// The controls are resynced from the stored style; the handlers they trigger find no
			// difference from _currentStyle and mark nothing changed.
			numBarHeight.Enabled = !bs.AdaptiveBarHeight && !bs.UseCommonBarHeightSettings;
			numBarHeight.Value = bs.BarHeight;
			cbBarHeightAdaptive.Checked = bs.AdaptiveBarHeight;
		}

		private void cbUseCommonHeight_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;

			BarStyle bs = GetStyleClone();
			if (bs.UseCommonBarHeightSettings != cbUseCommonHeight.Checked)
			{
				bs.UseCommonBarHeightSettings = cbUseCommonHeight.Checked;
				_barStyleChanged = true;
			}

			UpdateCurrentStyle(bs);
			// Common height settings lock both the adaptive checkbox and the height box.
			cbBarHeightAdaptive.Enabled = !bs.UseCommonBarHeightSettings;
			numBarHeight.Enabled = !bs.AdaptiveBarHeight && !bs.UseCommonBarHeightSettings;
			numBarHeight.Value = bs.BarHeight;
			cbBarHeightAdaptive.Checked = bs.AdaptiveBarHeight;
		}

		private void numBarHeight_Validated(object sender, EventArgs e)
		{
			// Validation commits a typed value, which is then passed through the same path as a
			// spin change.
			numBarHeight_ValueChanged(sender, e);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the dialog's control tree, positions its controls and wires every event handler
		/// used above; Localize then replaces the fixed English texts.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			this.tabPage1 = new TabPage();
			this.cbUseCommonHeight = new CheckBox();
			this.cbBarHeightAdaptive = new CheckBox();
			this.lblBarHeight = new Label();
			this.groupBox3 = new GroupBox();
			this.cpEndColor = new ColorPicker();
			this.cbEndPattern = new ComboBox();
			this.cbEndShape = new ComboBox();
			this.label7 = new Label();
			this.label8 = new Label();
			this.label9 = new Label();
			this.numBarHeight = new NumericUpDown();
			this.groupBox2 = new GroupBox();
			this.cpBarColor = new ColorPicker();
			this.cbBarPattern = new ComboBox();
			this.cbBarShape = new ComboBox();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.groupBox1 = new GroupBox();
			this.cpStartColor = new ColorPicker();
			this.cbStartPattern = new ComboBox();
			this.cbStartShape = new ComboBox();
			this.label3 = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.sampleBox1 = new GroupBox();
			this.tabPage2 = new TabPage();
			this.label21 = new Label();
			this.cbBottomParenthesed = new ComboBox();
			this.label22 = new Label();
			this.cbBottom = new ComboBox();
			this.label23 = new Label();
			this.label18 = new Label();
			this.cbTopParenthesed = new ComboBox();
			this.label19 = new Label();
			this.cbTop = new ComboBox();
			this.label20 = new Label();
			this.label15 = new Label();
			this.cbRightParenthesed = new ComboBox();
			this.label16 = new Label();
			this.cbRight = new ComboBox();
			this.label17 = new Label();
			this.label14 = new Label();
			this.cbLeftParenthesed = new ComboBox();
			this.label13 = new Label();
			this.cbLeft = new ComboBox();
			this.label12 = new Label();
			this.sampleBox2 = new GroupBox();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.btnReset = new Button();
			this.label10 = new Label();
			this.cbTask = new ComboBox();
			this.label11 = new Label();
			this.cbBarType = new ComboBox();
			this.label24 = new Label();
			this.cbCenterParenthesed = new ComboBox();
			this.label25 = new Label();
			this.cbCenter = new ComboBox();
			this.label26 = new Label();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((ISupportInitialize)(this.numBarHeight)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(419, 244);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = Color.Transparent;
			this.tabPage1.Controls.Add(this.cbUseCommonHeight);
			this.tabPage1.Controls.Add(this.cbBarHeightAdaptive);
			this.tabPage1.Controls.Add(this.lblBarHeight);
			this.tabPage1.Controls.Add(this.groupBox3);
			this.tabPage1.Controls.Add(this.numBarHeight);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.sampleBox1);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(411, 218);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Bar Shape";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbUseCommonHeight
			// 
			this.cbUseCommonHeight.AutoSize = true;
			this.cbUseCommonHeight.Location = new Point(235, 106);
			this.cbUseCommonHeight.Name = "cbUseCommonHeight";
			this.cbUseCommonHeight.Size = new Size(177, 17);
			this.cbUseCommonHeight.TabIndex = 9;
			this.cbUseCommonHeight.Text = "Use common bar height settings";
			this.cbUseCommonHeight.UseVisualStyleBackColor = true;
			this.cbUseCommonHeight.CheckedChanged += new EventHandler(this.cbUseCommonHeight_CheckedChanged);
			// 
			// cbBarHeightAdaptive
			// 
			this.cbBarHeightAdaptive.AutoSize = true;
			this.cbBarHeightAdaptive.Location = new Point(108, 106);
			this.cbBarHeightAdaptive.Name = "cbBarHeightAdaptive";
			this.cbBarHeightAdaptive.Size = new Size(118, 17);
			this.cbBarHeightAdaptive.TabIndex = 8;
			this.cbBarHeightAdaptive.Text = "Adaptive bar height";
			this.cbBarHeightAdaptive.UseVisualStyleBackColor = true;
			this.cbBarHeightAdaptive.CheckedChanged += new EventHandler(this.cbBarHeightAdaptive_CheckedChanged);
			// 
			// lblBarHeight
			// 
			this.lblBarHeight.AutoSize = true;
			this.lblBarHeight.Location = new Point(5, 107);
			this.lblBarHeight.Name = "lblBarHeight";
			this.lblBarHeight.Size = new Size(58, 13);
			this.lblBarHeight.TabIndex = 6;
			this.lblBarHeight.Text = "Bar height:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cpEndColor);
			this.groupBox3.Controls.Add(this.cbEndPattern);
			this.groupBox3.Controls.Add(this.cbEndShape);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Location = new Point(289, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(118, 94);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "End";
			// 
			// cpEndColor
			// 
			this.cpEndColor.Color = Color.FromArgb(255, 51, 204);
			this.cpEndColor.Location = new Point(54, 65);
			this.cpEndColor.Name = "cpEndColor";
			this.cpEndColor.Size = new Size(56, 21);
			this.cpEndColor.TabIndex = 5;
			this.cpEndColor.ColorChangeCommitted += new EventHandler(this.cpEndColor_ColorChangeCommitted);
			// 
			// cbEndPattern
			// 
			this.cbEndPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbEndPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbEndPattern.FormattingEnabled = true;
			this.cbEndPattern.Location = new Point(54, 41);
			this.cbEndPattern.Name = "cbEndPattern";
			this.cbEndPattern.Size = new Size(56, 21);
			this.cbEndPattern.TabIndex = 3;
			this.cbEndPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbEndPattern.SelectedIndexChanged += new EventHandler(this.cbEndPattern_SelectedIndexChanged);
			// 
			// cbEndShape
			// 
			this.cbEndShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbEndShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbEndShape.Location = new Point(54, 16);
			this.cbEndShape.Name = "cbEndShape";
			this.cbEndShape.Size = new Size(56, 21);
			this.cbEndShape.TabIndex = 1;
			this.cbEndShape.DrawItem += new DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbEndShape.SelectedIndexChanged += new EventHandler(this.cbEndShape_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new Point(5, 68);
			this.label7.Name = "label7";
			this.label7.Size = new Size(34, 13);
			this.label7.TabIndex = 4;
			this.label7.Text = "Color:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new Point(5, 43);
			this.label8.Name = "label8";
			this.label8.Size = new Size(44, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Pattern:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new Point(5, 19);
			this.label9.Name = "label9";
			this.label9.Size = new Size(41, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Shape:";
			// 
			// numBarHeight
			// 
			this.numBarHeight.Location = new Point(65, 105);
			this.numBarHeight.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.numBarHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numBarHeight.Name = "numBarHeight";
			this.numBarHeight.Size = new Size(37, 20);
			this.numBarHeight.TabIndex = 7;
			this.numBarHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numBarHeight.ValueChanged += new EventHandler(this.numBarHeight_ValueChanged);
			this.numBarHeight.Validated += new EventHandler(this.numBarHeight_Validated);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cpBarColor);
			this.groupBox2.Controls.Add(this.cbBarPattern);
			this.groupBox2.Controls.Add(this.cbBarShape);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Location = new Point(128, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(154, 94);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Middle";
			// 
			// cpBarColor
			// 
			this.cpBarColor.Color = Color.FromArgb(0, 102, 204);
			this.cpBarColor.Location = new Point(54, 65);
			this.cpBarColor.Name = "cpBarColor";
			this.cpBarColor.Size = new Size(91, 21);
			this.cpBarColor.TabIndex = 5;
			this.cpBarColor.ColorChangeCommitted += new EventHandler(this.cpBarColor_ColorChangeCommitted);
			// 
			// cbBarPattern
			// 
			this.cbBarPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbBarPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarPattern.FormattingEnabled = true;
			this.cbBarPattern.Location = new Point(54, 41);
			this.cbBarPattern.Name = "cbBarPattern";
			this.cbBarPattern.Size = new Size(91, 21);
			this.cbBarPattern.TabIndex = 3;
			this.cbBarPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbBarPattern.SelectedIndexChanged += new EventHandler(this.cbBarPattern_SelectedIndexChanged);
			// 
			// cbBarShape
			// 
			this.cbBarShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbBarShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarShape.Location = new Point(54, 16);
			this.cbBarShape.Name = "cbBarShape";
			this.cbBarShape.Size = new Size(91, 21);
			this.cbBarShape.TabIndex = 1;
			this.cbBarShape.DrawItem += new DrawItemEventHandler(this.cbBarShape_DrawItem);
			this.cbBarShape.SelectedIndexChanged += new EventHandler(this.cbBarShape_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(5, 68);
			this.label4.Name = "label4";
			this.label4.Size = new Size(34, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Color:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(5, 43);
			this.label5.Name = "label5";
			this.label5.Size = new Size(44, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Pattern:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(5, 19);
			this.label6.Name = "label6";
			this.label6.Size = new Size(41, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Shape:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cpStartColor);
			this.groupBox1.Controls.Add(this.cbStartPattern);
			this.groupBox1.Controls.Add(this.cbStartShape);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(118, 94);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Start";
			// 
			// cpStartColor
			// 
			this.cpStartColor.Color = Color.DarkGray;
			this.cpStartColor.Location = new Point(54, 65);
			this.cpStartColor.Name = "cpStartColor";
			this.cpStartColor.Size = new Size(56, 21);
			this.cpStartColor.TabIndex = 5;
			this.cpStartColor.ColorChangeCommitted += new EventHandler(this.cpStartColor_ColorChangeCommitted);
			// 
			// cbStartPattern
			// 
			this.cbStartPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbStartPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStartPattern.FormattingEnabled = true;
			this.cbStartPattern.Location = new Point(54, 41);
			this.cbStartPattern.Name = "cbStartPattern";
			this.cbStartPattern.Size = new Size(56, 21);
			this.cbStartPattern.TabIndex = 3;
			this.cbStartPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbStartPattern.SelectedIndexChanged += new EventHandler(this.cbStartPattern_SelectedIndexChanged);
			// 
			// cbStartShape
			// 
			this.cbStartShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbStartShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStartShape.Location = new Point(54, 16);
			this.cbStartShape.Name = "cbStartShape";
			this.cbStartShape.Size = new Size(56, 21);
			this.cbStartShape.TabIndex = 1;
			this.cbStartShape.DrawItem += new DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbStartShape.SelectedIndexChanged += new EventHandler(this.cbStartShape_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(5, 68);
			this.label3.Name = "label3";
			this.label3.Size = new Size(34, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Color:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(5, 43);
			this.label2.Name = "label2";
			this.label2.Size = new Size(44, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Pattern:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(5, 19);
			this.label1.Name = "label1";
			this.label1.Size = new Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Shape:";
			// 
			// sampleBox1
			// 
			this.sampleBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.sampleBox1.Location = new Point(3, 127);
			this.sampleBox1.Name = "sampleBox1";
			this.sampleBox1.Size = new Size(404, 88);
			this.sampleBox1.TabIndex = 5;
			this.sampleBox1.TabStop = false;
			this.sampleBox1.Text = "Sample";
			this.sampleBox1.Paint += new PaintEventHandler(this.sampleBox_Paint);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label24);
			this.tabPage2.Controls.Add(this.cbCenterParenthesed);
			this.tabPage2.Controls.Add(this.label25);
			this.tabPage2.Controls.Add(this.cbCenter);
			this.tabPage2.Controls.Add(this.label26);
			this.tabPage2.Controls.Add(this.label21);
			this.tabPage2.Controls.Add(this.cbBottomParenthesed);
			this.tabPage2.Controls.Add(this.label22);
			this.tabPage2.Controls.Add(this.cbBottom);
			this.tabPage2.Controls.Add(this.label23);
			this.tabPage2.Controls.Add(this.label18);
			this.tabPage2.Controls.Add(this.cbTopParenthesed);
			this.tabPage2.Controls.Add(this.label19);
			this.tabPage2.Controls.Add(this.cbTop);
			this.tabPage2.Controls.Add(this.label20);
			this.tabPage2.Controls.Add(this.label15);
			this.tabPage2.Controls.Add(this.cbRightParenthesed);
			this.tabPage2.Controls.Add(this.label16);
			this.tabPage2.Controls.Add(this.cbRight);
			this.tabPage2.Controls.Add(this.label17);
			this.tabPage2.Controls.Add(this.label14);
			this.tabPage2.Controls.Add(this.cbLeftParenthesed);
			this.tabPage2.Controls.Add(this.label13);
			this.tabPage2.Controls.Add(this.cbLeft);
			this.tabPage2.Controls.Add(this.label12);
			this.tabPage2.Controls.Add(this.sampleBox2);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new Size(411, 218);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Bar Text";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new Point(377, 100);
			this.label24.Margin = new Padding(4, 0, 4, 0);
			this.label24.Name = "label24";
			this.label24.Size = new Size(10, 13);
			this.label24.TabIndex = 25;
			this.label24.Text = ")";
			// 
			// cbCenterParenthesed
			// 
			this.cbCenterParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbCenterParenthesed.FormattingEnabled = true;
			this.cbCenterParenthesed.Location = new Point(230, 100);
			this.cbCenterParenthesed.Name = "cbCenterParenthesed";
			this.cbCenterParenthesed.Size = new Size(143, 21);
			this.cbCenterParenthesed.TabIndex = 24;
			this.cbCenterParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new Point(216, 100);
			this.label25.Name = "label25";
			this.label25.Size = new Size(10, 13);
			this.label25.TabIndex = 17;
			this.label25.Text = "(";
			// 
			// cbCenter
			// 
			this.cbCenter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbCenter.FormattingEnabled = true;
			this.cbCenter.Location = new Point(65, 100);
			this.cbCenter.Name = "cbCenter";
			this.cbCenter.Size = new Size(143, 21);
			this.cbCenter.TabIndex = 22;
			this.cbCenter.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new Point(9, 102);
			this.label26.Name = "label23";
			this.label26.Size = new Size(43, 13);
			this.label26.TabIndex = 21;
			this.label26.Text = "Center:";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new Point(377, 78);
			this.label21.Name = "label21";
			this.label21.Size = new Size(10, 13);
			this.label21.TabIndex = 19;
			this.label21.Text = ")";
			// 
			// cbBottomParenthesed
			// 
			this.cbBottomParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBottomParenthesed.FormattingEnabled = true;
			this.cbBottomParenthesed.Location = new Point(230, 75);
			this.cbBottomParenthesed.Name = "cbBottomParenthesed";
			this.cbBottomParenthesed.Size = new Size(143, 21);
			this.cbBottomParenthesed.TabIndex = 18;
			this.cbBottomParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new Point(216, 78);
			this.label22.Name = "label22";
			this.label22.Size = new Size(10, 13);
			this.label22.TabIndex = 17;
			this.label22.Text = "(";
			// 
			// cbBottom
			// 
			this.cbBottom.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBottom.FormattingEnabled = true;
			this.cbBottom.Location = new Point(65, 75);
			this.cbBottom.Name = "cbBottom";
			this.cbBottom.Size = new Size(143, 21);
			this.cbBottom.TabIndex = 16;
			this.cbBottom.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new Point(9, 78);
			this.label23.Name = "label23";
			this.label23.Size = new Size(43, 13);
			this.label23.TabIndex = 15;
			this.label23.Text = "Bottom:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new Point(377, 55);
			this.label18.Name = "label18";
			this.label18.Size = new Size(10, 13);
			this.label18.TabIndex = 14;
			this.label18.Text = ")";
			// 
			// cbTopParenthesed
			// 
			this.cbTopParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTopParenthesed.FormattingEnabled = true;
			this.cbTopParenthesed.Location = new Point(230, 52);
			this.cbTopParenthesed.Name = "cbTopParenthesed";
			this.cbTopParenthesed.Size = new Size(143, 21);
			this.cbTopParenthesed.TabIndex = 13;
			this.cbTopParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new Point(216, 55);
			this.label19.Name = "label19";
			this.label19.Size = new Size(10, 13);
			this.label19.TabIndex = 12;
			this.label19.Text = "(";
			// 
			// cbTop
			// 
			this.cbTop.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTop.FormattingEnabled = true;
			this.cbTop.Location = new Point(65, 52);
			this.cbTop.Name = "cbTop";
			this.cbTop.Size = new Size(143, 21);
			this.cbTop.TabIndex = 11;
			this.cbTop.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new Point(9, 55);
			this.label20.Name = "label20";
			this.label20.Size = new Size(29, 13);
			this.label20.TabIndex = 10;
			this.label20.Text = "Top:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new Point(377, 33);
			this.label15.Name = "label15";
			this.label15.Size = new Size(10, 13);
			this.label15.TabIndex = 9;
			this.label15.Text = ")";
			// 
			// cbRightParenthesed
			// 
			this.cbRightParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRightParenthesed.FormattingEnabled = true;
			this.cbRightParenthesed.Location = new Point(230, 29);
			this.cbRightParenthesed.Name = "cbRightParenthesed";
			this.cbRightParenthesed.Size = new Size(143, 21);
			this.cbRightParenthesed.TabIndex = 8;
			this.cbRightParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new Point(216, 33);
			this.label16.Name = "label16";
			this.label16.Size = new Size(10, 13);
			this.label16.TabIndex = 7;
			this.label16.Text = "(";
			// 
			// cbRight
			// 
			this.cbRight.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRight.FormattingEnabled = true;
			this.cbRight.Location = new Point(65, 29);
			this.cbRight.Name = "cbRight";
			this.cbRight.Size = new Size(143, 21);
			this.cbRight.TabIndex = 6;
			this.cbRight.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new Point(9, 33);
			this.label17.Name = "label17";
			this.label17.Size = new Size(35, 13);
			this.label17.TabIndex = 5;
			this.label17.Text = "Right:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new Point(377, 10);
			this.label14.Name = "label14";
			this.label14.Size = new Size(10, 13);
			this.label14.TabIndex = 4;
			this.label14.Text = ")";
			// 
			// cbLeftParenthesed
			// 
			this.cbLeftParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLeftParenthesed.FormattingEnabled = true;
			this.cbLeftParenthesed.Location = new Point(230, 7);
			this.cbLeftParenthesed.Name = "cbLeftParenthesed";
			this.cbLeftParenthesed.Size = new Size(143, 21);
			this.cbLeftParenthesed.TabIndex = 3;
			this.cbLeftParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new Point(216, 10);
			this.label13.Name = "label13";
			this.label13.Size = new Size(10, 13);
			this.label13.TabIndex = 2;
			this.label13.Text = "(";
			// 
			// cbLeft
			// 
			this.cbLeft.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLeft.FormattingEnabled = true;
			this.cbLeft.Location = new Point(65, 7);
			this.cbLeft.Name = "cbLeft";
			this.cbLeft.Size = new Size(143, 21);
			this.cbLeft.TabIndex = 1;
			this.cbLeft.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new Point(9, 10);
			this.label12.Name = "label12";
			this.label12.Size = new Size(28, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Left:";
			// 
			// sampleBox2
			// 
			this.sampleBox2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.sampleBox2.Location = new Point(3, 129);
			this.sampleBox2.Name = "sampleBox2";
			this.sampleBox2.Size = new Size(404, 88);
			this.sampleBox2.TabIndex = 20;
			this.sampleBox2.TabStop = false;
			this.sampleBox2.Text = "Sample";
			this.sampleBox2.Paint += new PaintEventHandler(this.sampleBox_Paint);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(361, 289);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(64, 22);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(291, 289);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(64, 22);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnReset.Location = new Point(7, 289);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new Size(64, 22);
			this.btnReset.TabIndex = 5;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new EventHandler(this.btnReset_Click);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new Point(6, 12);
			this.label10.Name = "label10";
			this.label10.Size = new Size(34, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Task:";
			// 
			// cbTask
			// 
			this.cbTask.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTask.FormattingEnabled = true;
			this.cbTask.Location = new Point(47, 9);
			this.cbTask.Name = "cbTask";
			this.cbTask.Size = new Size(150, 21);
			this.cbTask.TabIndex = 1;
			this.cbTask.SelectedIndexChanged += new EventHandler(this.cbTask_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Location = new Point(207, 12);
			this.label11.Name = "label11";
			this.label11.Size = new Size(70, 16);
			this.label11.TabIndex = 2;
			this.label11.Text = "Bar Type:";
			this.label11.TextAlign = ContentAlignment.TopCenter;
			// 
			// cbBarType
			// 
			this.cbBarType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarType.FormattingEnabled = true;
			this.cbBarType.Location = new Point(279, 9);
			this.cbBarType.Name = "cbBarType";
			this.cbBarType.Size = new Size(146, 21);
			this.cbBarType.TabIndex = 3;
			this.cbBarType.SelectedIndexChanged += new EventHandler(this.cbItem_SelectedIndexChanged);
			// 
			// FormatBarForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(434, 318);
			this.Controls.Add(this.cbBarType);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.cbTask);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormatBarForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Bar Styles";
			this.FormClosed += new FormClosedEventHandler(this.FormatBarForm_FormClosed);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((ISupportInitialize)(this.numBarHeight)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region * helper classes

		/// <summary>
		/// Working copy of one task's styles, or of the project defaults when ID is -1, shown in
		/// cbTask. The constructor clones every style, so edits never touch the task until the
		/// change command runs. Dirty records whether any edit was made while the item was
		/// selected.
		/// </summary>
		private class TaskItem
		{
			private int _id;
			private string _caption;
			private BarStyleCollection _styles;
			private bool _dirty;

			internal TaskItem(int id, string caption, BarStyleCollection styles)
			{
				this._id = id;
				this._caption = caption;
				this._styles = new BarStyleCollection();

				foreach (BarStyle bs in styles)
				{
					this._styles.Add(bs.Clone() as BarStyle);
				}
			}

			internal int ID { get { return _id; } }
			internal BarStyleCollection Styles { get { return _styles; } }

			internal bool Dirty { get { return _dirty; } set { _dirty = value; } }

			public override string ToString()
			{
				return _caption;
			}

			public override int GetHashCode()
			{
				return _caption.GetHashCode();
			}
		}

		/// <summary>
		/// Pairs a bar type with its localized caption for cbBarType; ToString supplies the text
		/// the combo displays.
		/// </summary>
		private class StateItem
		{
			private BarType _itemState;
			private string _caption;

			internal StateItem(BarType itemState, string caption)
			{
				this._itemState = itemState;
				_caption = caption;
			}

			internal BarType ItemState { get { return _itemState; } }

			public override string ToString()
			{
				return _caption;
			}

			public override int GetHashCode()
			{
				return this._caption.GetHashCode();
			}
		}

		#endregion
	}
}
