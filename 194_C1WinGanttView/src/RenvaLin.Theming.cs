/*
 * Applies theme values to the Gantt control and defines the event-argument classes, the options
 * holder and the design-time type converters used by the control's events and property grid.
 * UpdateTheme reads colors, fonts and progress-line settings from a theme proxy using
 * backslash-separated keys, assigning each value it finds and otherwise resetting or nulling the
 * property. It then passes a list of bar types to UpdateBarStyle, each with its own key prefix.
 * Options stores conflict-resolution choices and an outline column, and keeps a back reference to
 * the control so that changing the column repaints it. The converters order properties in the grid
 * and translate between display strings and calendars, columns or system types, looked up through
 * the edited object's owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.GanttView
{
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
	{
		#region Theming support

		/// <summary>
		/// Applies a theme one property at a time. A color key counts as missing when GetColor
		/// returns the Color.Empty default passed in, and a missing key sends the property back to
		/// its reset default rather than keeping a value from an earlier theme. Font keys are
		/// probed with HasValue before GetFont. When a font key is missing, the font is cleared to
		/// null, or reset in the case of the grid font.
		/// </summary>
		private void UpdateTheme(C1ThemeProxy themeProxy)
		{
			// Each theme key is a prefix plus a property name. For example, CommonPath +
			// nameof(BackColor) gives "RenvaLin\Common\BackColor", because nameof yields only the
			// simple name "BackColor".
			const string CommonPath = @"RenvaLin\Common\";
			const string GridViewPath = @"RenvaLin\GridView\";
			const string ChartViewPath = @"RenvaLin\ChartView\";
			const string ProgressLinePath = @"RenvaLin\ProgressLine\";
			const string BarStylesPath = @"RenvaLin\BarStyles\";

			// When VisualStyle is anything other than System, the ambient visual-style holder is
			// set to Custom before the themed values are applied. With System style the holder is
			// left untouched.
			if (VisualStyle != VisualStyle.System)
				_ambVisualStyle.SetValue(VisualStyle.Custom);

			// A single variable is reused for every color lookup below; each lookup overwrites it
			// before it is tested.
			Color c;

			// Color.IsEmpty is true only for Color.Empty itself, so a theme can still explicitly
			// set Transparent or Black. Only a missing key reaches the reset branch.
			c = themeProxy.GetColor(CommonPath + nameof(BackColor), Color.Empty);
			if (!c.IsEmpty)
				BackColor = c;
			else
				ResetBackColor();

			c = themeProxy.GetColor(CommonPath + nameof(ForeColor), Color.Empty);
			if (!c.IsEmpty)
				ForeColor = c;
			else
				ResetForeColor();

			c = themeProxy.GetColor(CommonPath + nameof(ToolbarBackColor), Color.Empty);
			if (!c.IsEmpty)
				ToolbarBackColor = c;
			else
				ResetToolbarBackColor();

			// The alpha channel is forced to 0xff. A theme color with alpha 0x80 and RGB (10, 20,
			// 30) is stored as the opaque color (255, 10, 20, 30).
			c = themeProxy.GetColor(CommonPath + nameof(SplitterColor), Color.Empty);
			if (!c.IsEmpty)
				SplitterColor = Color.FromArgb(0xff, c);
			else
				ResetSplitterColor();

			c = themeProxy.GetColor(CommonPath + nameof(EmptyAreaBackColor), Color.Empty);
			if (!c.IsEmpty)
				EmptyAreaBackColor = c;
			else
				ResetEmptyAreaBackColor();

			// This key uses the literal "GridFont" rather than a property name. A found font is
			// both assigned to Font and remembered in _themedFont. If the key is missing,
			// ResetThemedFont takes over instead of a plain Font reset.
			var fp = GridViewPath + "GridFont";
			if (themeProxy.HasValue(fp))
				Font = _themedFont = themeProxy.GetFont(fp);
			else
				ResetThemedFont();

			c = themeProxy.GetColor(GridViewPath + nameof(CellBorderColor), Color.Empty);
			if (!c.IsEmpty)
				CellBorderColor = c;
			else
				ResetCellBorderColor();

			c = themeProxy.GetColor(GridViewPath + nameof(GridForeColor), Color.Empty);
			if (!c.IsEmpty)
				GridForeColor = c;
			else
				ResetGridForeColor();

			// Unlike the color blocks, a missing FixedFont key sets the property to null.
			// GroupFont, SummaryFont and BarTextFont below follow the same rule.
			fp = GridViewPath + nameof(FixedFont);
			if (themeProxy.HasValue(fp))
				FixedFont = themeProxy.GetFont(fp);
			else
				FixedFont = null;

			c = themeProxy.GetColor(GridViewPath + nameof(FixedBackColor), Color.Empty);
			if (!c.IsEmpty)
				FixedBackColor = c;
			else
				ResetFixedBackColor();

			c = themeProxy.GetColor(GridViewPath + nameof(FixedCellBorderColor), Color.Empty);
			if (!c.IsEmpty)
				FixedCellBorderColor = c;
			else
				ResetFixedCellBorderColor();

			c = themeProxy.GetColor(GridViewPath + nameof(FixedForeColor), Color.Empty);
			if (!c.IsEmpty)
				FixedForeColor = c;
			else
				ResetFixedForeColor();

			c = themeProxy.GetColor(GridViewPath + nameof(HighlightBackColor), Color.Empty);
			if (!c.IsEmpty)
				HighlightBackColor = c;
			else
				ResetHighlightBackColor();

			c = themeProxy.GetColor(GridViewPath + nameof(HighlightForeColor), Color.Empty);
			if (!c.IsEmpty)
				HighlightForeColor = c;
			else
				ResetHighlightForeColor();

			fp = GridViewPath + nameof(GroupFont);
			if (themeProxy.HasValue(fp))
				GroupFont = themeProxy.GetFont(fp);
			else
				GroupFont = null;

			fp = GridViewPath + nameof(SummaryFont);
			if (themeProxy.HasValue(fp))
				SummaryFont = themeProxy.GetFont(fp);
			else
				SummaryFont = null;

			c = themeProxy.GetColor(GridViewPath + nameof(GroupBackColor), Color.Empty);
			if (!c.IsEmpty)
				GroupBackColor = c;
			else
				ResetGroupBackColor();

			fp = ChartViewPath + nameof(BarTextFont);
			if (themeProxy.HasValue(fp))
				BarTextFont = themeProxy.GetFont(fp);
			else
				BarTextFont = null;

			c = themeProxy.GetColor(ChartViewPath + nameof(BarTextForeColor), Color.Empty);
			if (!c.IsEmpty)
				BarTextForeColor = c;
			else
				ResetBarTextForeColor();

			c = themeProxy.GetColor(ChartViewPath + nameof(MarqueeColor), Color.Empty);
			if (!c.IsEmpty)
				MarqueeColor = c;
			else
				ResetMarqueeColor();

			c = themeProxy.GetColor(ChartViewPath + nameof(NonworkingTimeColor), Color.Empty);
			if (!c.IsEmpty)
				NonworkingTimeColor = c;
			else
				ResetNonworkingTimeColor();

			c = themeProxy.GetColor(ChartViewPath + nameof(StartFinishLineColor), Color.Empty);
			if (!c.IsEmpty)
				StartFinishLineColor = c;
			else
				ResetStartFinishLineColor();

			c = themeProxy.GetColor(ChartViewPath + nameof(TodayLineColor), Color.Empty);
			if (!c.IsEmpty)
				TodayLineColor = c;
			else
				ResetTodayLineColor();

			// The progress-line settings are written onto the object returned by ProgressLine.
			// Each one has a concrete fallback: Solid style, antialiasing on, red line and point
			// color, and point shape 4. A theme without these keys therefore restores those
			// values.
			var p = ProgressLine;
			p.LineStyle = themeProxy.GetEnum(ProgressLinePath + nameof(p.LineStyle), ProgressLineStyle.Solid);
			p.UseAntialiasing = themeProxy.GetBool(ProgressLinePath + nameof(p.UseAntialiasing), true);
			p.LineColor = themeProxy.GetColor(ProgressLinePath + nameof(p.LineColor), Color.Red);
			p.PointShape = themeProxy.GetInt(ProgressLinePath + nameof(p.PointShape), 4);
			p.PointColor = themeProxy.GetColor(ProgressLinePath + nameof(p.PointColor), Color.Red);


			// Each bar type reads its keys under its own folder, e.g.
			// "RenvaLin\BarStyles\AutoTask\BarColor".
			UpdateBarStyle(BarType.AutoTask, themeProxy, BarStylesPath + @"AutoTask\");
			UpdateBarStyle(BarType.ManualTask, themeProxy, BarStylesPath + @"ManualTask\");
			UpdateBarStyle(BarType.GroupTask, themeProxy, BarStylesPath + @"GroupTask\");
			UpdateBarStyle(BarType.SummaryTask, themeProxy, BarStylesPath + @"SummaryTask\");
			UpdateBarStyle(BarType.ProjectSummary, themeProxy, BarStylesPath + @"ProjectSummary\");
			UpdateBarStyle(BarType.Milestone, themeProxy, BarStylesPath + @"Milestone\");
			UpdateBarStyle(BarType.Deadline, themeProxy, BarStylesPath + @"Deadline\");
			// From here the folder name comes from interpolating the enum value, which yields the
			// member name. For example, BarType.StartOnly gives "RenvaLin\BarStyles\StartOnly\".
			UpdateBarStyle(BarType.DurationOnly, themeProxy, BarStylesPath + $@"{BarType.DurationOnly}\");
			UpdateBarStyle(BarType.InactiveDurationOnly, themeProxy, BarStylesPath + $@"{BarType.InactiveDurationOnly}\");
			UpdateBarStyle(BarType.DurationOnlyMilestone, themeProxy, BarStylesPath + $@"{BarType.DurationOnlyMilestone}\");
			UpdateBarStyle(BarType.StartOnly, themeProxy, BarStylesPath + $@"{BarType.StartOnly}\");
			UpdateBarStyle(BarType.FinishOnly, themeProxy, BarStylesPath + $@"{BarType.FinishOnly}\");
			UpdateBarStyle(BarType.Progress, themeProxy, BarStylesPath + $@"{BarType.Progress}\");
			UpdateBarStyle(BarType.SummaryProgress, themeProxy, BarStylesPath + $@"{BarType.SummaryProgress}\");
			UpdateBarStyle(BarType.InactiveTask, themeProxy, BarStylesPath + $@"{BarType.InactiveTask}\");
			UpdateBarStyle(BarType.InactiveSummary, themeProxy, BarStylesPath + $@"{BarType.InactiveSummary}\");
			UpdateBarStyle(BarType.InactiveMilestone, themeProxy, BarStylesPath + $@"{BarType.InactiveMilestone}\");
			UpdateBarStyle(BarType.InactiveDurationOnly, themeProxy, BarStylesPath + $@"{BarType.InactiveDurationOnly}\");
		}

		/// <summary>
		/// Fetches the style object for the bar type through GetBarStyle and overwrites its shape,
		/// pattern, color and text-slot settings. Every lookup has a fallback: no bar shape,
		/// gradient patterns, black colors, start and end shape 0, and no text. As a result, a new
		/// theme also clears bar settings that an earlier theme had set.
		/// </summary>
		private void UpdateBarStyle(BarType barType, C1ThemeProxy themeProxy, string path)
		{
			BarStyle b = GetBarStyle(barType);

			// Start and end shapes are read as plain integers through GetInt, while the bar shape
			// and all patterns are read as enums.
			b.BarShape = themeProxy.GetEnum<BarShape>(path + nameof(b.BarShape), BarShape.None);
			b.BarPattern = themeProxy.GetEnum<HatchPattern>(path + nameof(b.BarPattern), HatchPattern.Gradient);
			b.BarColor = themeProxy.GetColor(path + nameof(b.BarColor), Color.Black);

			b.StartShape = themeProxy.GetInt(path + nameof(b.StartShape), 0);
			b.StartPattern = themeProxy.GetEnum(path + nameof(b.StartPattern), HatchPattern.Gradient);
			b.StartColor = themeProxy.GetColor(path + nameof(b.StartColor), Color.Black);

			b.EndShape = themeProxy.GetInt(path + nameof(b.EndShape), 0);
			b.EndPattern = themeProxy.GetEnum(path + nameof(b.EndPattern), HatchPattern.Gradient);
			b.EndColor = themeProxy.GetColor(path + nameof(b.EndColor), Color.Black);

			// The key is named after the text property (LeftText1), but the result goes into the
			// matching _ID field as the negated integer value of the TaskProperty read from the
			// theme. A member whose underlying value is 5 is therefore stored as -5. The same
			// conversion applies to all ten text slots.
			b.LeftText1_ID = -(int)themeProxy.GetEnum(path + nameof(b.LeftText1), TaskProperty.None);
			b.LeftText2_ID = -(int)themeProxy.GetEnum(path + nameof(b.LeftText2), TaskProperty.None);
			b.RightText1_ID = -(int)themeProxy.GetEnum(path + nameof(b.RightText1), TaskProperty.None);
			b.RightText2_ID = -(int)themeProxy.GetEnum(path + nameof(b.RightText2), TaskProperty.None);
			b.TopText1_ID = -(int)themeProxy.GetEnum(path + nameof(b.TopText1), TaskProperty.None);
			b.TopText2_ID = -(int)themeProxy.GetEnum(path + nameof(b.TopText2), TaskProperty.None);
			b.BottomText1_ID = -(int)themeProxy.GetEnum(path + nameof(b.BottomText1), TaskProperty.None);
			b.BottomText2_ID = -(int)themeProxy.GetEnum(path + nameof(b.BottomText2), TaskProperty.None);
			b.CenterText1_ID = -(int)themeProxy.GetEnum(path + nameof(b.CenterText1), TaskProperty.None);
			b.CenterText2_ID = -(int)themeProxy.GetEnum(path + nameof(b.CenterText2), TaskProperty.None);
		}

		#endregion Theming support

		private delegate void OnMouseDelegate(MouseEventArgs e);
	}

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.PaintDay"/> event.
	/// </summary>
	public class PaintDayEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="BaseTask"/> object shown on timescale.
		/// </summary>
		public BaseTask Task { get; internal set; }

		/// <summary>
		/// Gets or sets color of a timescale cell.
		/// </summary>
		/// 
		/// <remarks>
		/// This property provided for backwards compatibility. Value set to this property is ignored.
		/// Please use Graphics.FillRectangle in the event handler instead.
		/// </remarks>
		/// <example>
		/// Use the following:
		/// <code>
		///	   e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.Beige), e.Rectangle)
		/// </code>
		/// instead of using this property.
		/// </example>
		[Obsolete("Use Graphics.FillRectangle in the event handler instead.")]
		public Color BackColor { internal get; set; }

		/// <summary>
		/// Gets the date of timescale cell painted.
		/// </summary>
		[Obsolete("Use DateTime.Date instead.")]
		public DateTime Date { get; internal set; }

		/// <summary>
		/// Gets date and time of timescale cell painted.
		/// </summary>
		public DateTime DateTime { get; internal set; }

		/// <summary>
		/// Gets the end date and time (exclusive) of the timescale cell painted. 
		/// </summary>
		public DateTime EndDateTime { get; internal set; }

		/// <summary>
		/// Gets the <see cref="System.Drawing.Graphics"/> object of the chart area.
		/// </summary>
		public Graphics Graphics { get; internal set; }

		/// <summary>
		/// Gets the rectangle defining the bounds of the cell painted.
		/// </summary>
		public Rectangle Rectangle { get; internal set; }

		/// <summary>
		/// Gets or sets color of date text or marking inside the cell.
		/// </summary>
		public Color ForeColor { get; set; }

		/// <summary>
		/// Gets a <see cref="ScaleTier"/> which defines the position of timescale row painted.
		/// </summary>
		public ScaleTier Tier { get; internal set; }
	}

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.BeforeAddTask"/> and <see cref="RenvaLin.BeforeDeleteTask"/> events.
	/// </summary>
	public class CancelTaskArgs : CancelEventArgs
    {
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="task"></param>
        public CancelTaskArgs(BaseTask task)
		{
			Task = task;
		}

		/// <summary>
		/// Gets the task that is being added or deleted.
		/// </summary>
		public BaseTask Task { get; internal set; }
	}

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.AfterUpdateTasks"/>, <see cref="RenvaLin.AfterAddTask"/>, <see cref="RenvaLin.AfterDeleteTask"/> and <see cref="RenvaLin.UpdateRunningSum"/> events.
	/// </summary>
	/// <seealso cref="RenvaLin.AfterUpdateTasks"/>
	/// <seealso cref="RenvaLin.AfterAddTask"/>
	/// <seealso cref="RenvaLin.AfterDeleteTask"/>
	/// <seealso cref="RenvaLin.UpdateRunningSum"/>
	public class CancelTasksArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="tasks"></param>
		public CancelTasksArgs(BaseTask[] tasks)
		{
			Tasks = tasks;
		}

		/// <summary>
		/// Gets the tasks that is being added, deleted or modified.
		/// </summary>
		public BaseTask[] Tasks { get; internal set; }
	}

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.TaskBarClick"/> event.
	/// </summary>
	public class TaskBarClickEventArgs : MouseEventArgs
	{
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="task"></param>
		/// <param name="e"></param>
		public TaskBarClickEventArgs(BaseTask task, MouseEventArgs e)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			// The base constructor call copies button, click count, coordinates and wheel delta
			// from e, so e must be non-null. Only the task is added on top of the mouse data.
			Task = task;
		}

		/// <summary>
		/// Gets a <see cref="BaseTask"/> object associated with the task bar clicked.
		/// </summary>
		public BaseTask Task { get; private set; }
    }

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.TaskBarTooltipNeeded"/> event.
	/// </summary>
	public class TaskBarTooltipEventArgs : EventArgs
	{
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="task"></param>
		/// <param name="tooltip"></param>
		public TaskBarTooltipEventArgs(BaseTask task, string tooltip)
		{
			// Tooltip starts with the default text supplied by the caller. Because its setter is
			// public, a handler can replace it, while Task stays read-only to handlers.
			Task = task;
			Tooltip = tooltip;
		}

		/// <summary>
		/// Gets a <see cref="BaseTask"/> object associated with the task bar which mouse pointer is over.
		/// </summary>
		public BaseTask Task { get; private set; }

		/// <summary>
		/// Gets or sets the text that will appear on the default tooltip.
		/// </summary>
		public string Tooltip { get; set; }
	}

    /// <summary>
    /// Provides various options of <see cref="RenvaLin"/> control.
    /// </summary>
	/// <example>
	/// This example modifies this property at design time by writing the code in the <see cref="RenvaLin.Changed"/> event.
	/// <code lang="C#">
	/// private void RenvaLin1_Changed(object sender, System.EventArgs e)
	/// {
	///		if (renvaLin1.Options.AskAboutProjectLimits == true)
	///		{
	///			renvaLin1.Options.HowToResolveProjectLimits = ResolveConflict.Cancel;
	///		}
	/// }
	/// </code>
	/// <code lang="VB">
	///	Private Sub RenvaLin1_Changed(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles renvaLin1.Changed
	///		If renvaLin1.Options.AskAboutProjectLimits = True Then
	///			renvaLin1.Options.HowToResolveProjectLimits = ResolveConflict.Cancel
	///		End If
	///	End Sub
	/// </code>
	/// </example>
	/// 
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "options")]
    public class Options
    {
        #region Properties

        /// <summary>
        /// Indicates whether the Constraint Type dialog will be shown on moving task.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutConstraintType")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	    [C1Description("Options.AskAboutConstraintType", "Indicates whether the Constraint Type dialog will be shown on moving task.")]
        public bool AskAboutConstraintType
        {
            get { return _askAboutConstraintType; }
            set { _askAboutConstraintType = value; }
        }
        /// <summary>
        /// The initializer matches the DefaultValue(true) attribute. The designer therefore treats
        /// an unchanged value as the default and does not write it out.
        /// </summary>
        bool _askAboutConstraintType = true;

        /// <summary>
        /// Defines how the constraint type conflict will be resolved.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="howToResolveConstraintType")]
        [DefaultValue(ResolveConflict.Cancel)]
		[C1Description("Options.HowToResolveConstraintType", "Defines how the constraint type conflict will be resolved.")]
		public ResolveConflict HowToResolveConstraintType
        {
            get { return _resolveConstrainType; }
            set { _resolveConstrainType = value; }
        }
        ResolveConflict _resolveConstrainType;

        /// <summary>
        /// Indicates whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutNonworkingStart")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Options.AskAboutNonworkingStart", "Indicates whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.")]
		public bool AskAboutNonworkingStart
        {
            get { return _askAboutNonworkingStart; }
            set { _askAboutNonworkingStart = value; }
        }
        bool _askAboutNonworkingStart = true;

        /// <summary>
        /// Defines how the task starting conflict will be resolved.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "howToResolveStartConflict")]
        [DefaultValue(ResolveStartConflict.MoveToNextWorking)]
		[C1Description("Options.HowToResolveStartConflict", "Defines how the task starting conflict will be resolved.")]
		public ResolveStartConflict HowToResolveStartConflict
        {
            get { return _resolveStartConflict; }
            set { _resolveStartConflict = value; }
        }
        /// <summary>
        /// The initializer matches the DefaultValue attribute above, so the designer and XML output
        /// treat MoveToNextWorking as the unchanged state.
        /// </summary>
        ResolveStartConflict _resolveStartConflict = ResolveStartConflict.MoveToNextWorking;

        /// <summary>
        /// Indicates whether the Conflict Resolver dialog will be shown on moving task to outside the project.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutProjectLimits")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Options.AskAboutProjectLimits", "Indicates whether the Conflict Resolver dialog will be shown on moving task to outside the project.")]
		public bool AskAboutProjectLimits
        {
            get { return _askAboutProjectLimits; }
            set { _askAboutProjectLimits = value; }
        }
        bool _askAboutProjectLimits = true;

        /// <summary>
        /// Defines how the project limits conflict will be resolved.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "howToResolveProjectLimits")]
        [DefaultValue(ResolveConflict.Continue)]
		[C1Description("Options.HowToResolveProjectLimits", "Defines how the project limits conflict will be resolved.")]
		public ResolveConflict HowToResolveProjectLimits
        {
            get { return _resolveProjectLimits; }
            set { _resolveProjectLimits = value; }
        }
        /// <summary>
        /// This starts at Continue, matching its DefaultValue attribute, so unchanged options do
        /// not emit this setting.
        /// </summary>
        ResolveConflict _resolveProjectLimits = ResolveConflict.Continue;

		/// <summary>
		/// Holds a column caption, normally picked from the list built by ColumnsDropDownConverter.
		/// The empty string is the declared default and stands for no outline column chosen.
		/// </summary>
		string _outlineColumn = "";
		/// <summary>
		/// Defines column for outlining.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName="outlineColumn")]
		[TypeConverter(typeof(ColumnsDropDownConverter))]
		[DefaultValue("")]
		[C1Description("Options.OutlineColumn", "Defines column for outlining.")]
		public string OutlineColumn
		{
			get
			{
				return _outlineColumn;
			}
			set
			{
				// Only a real change triggers a repaint. View is null for an instance built with
				// the parameterless constructor; the value is then just stored. Invalidate(true)
				// also invalidates the control's child controls.
				if (value != _outlineColumn)
				{
					_outlineColumn = value;
					View?.Invalidate(true);
				}
			}
		}
		#endregion

		/// <summary>
		/// Leaves View null. OutlineColumn changes then cause no repaint, and
		/// ColumnsDropDownConverter falls back to its base behavior.
		/// </summary>
		internal Options()
		{
		}

        /// <summary>
        /// Binds the options to their control. This makes both the repaint in OutlineColumn and the
        /// column list in ColumnsDropDownConverter available.
        /// </summary>
        internal Options(RenvaLin view)
		{
			View = view;
		}

		internal RenvaLin View { get; set; }

		#region Implementation of TypeConverter

		/// <summary>
		/// Keeps the generic expandable behavior but reorders the grid rows in pairs: each Ask flag
		/// comes right before its matching HowToResolve choice, ending with OutlineColumn. Sort
		/// applies the given name order first, and any property not named follows in default order.
		/// </summary>
		internal class OptionsTypeConverter : GenericExpandableConverter
		{
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return base.GetProperties(context, value, attributes).Sort(new string[] { 
					"AskAboutNonworkingStart", "HowToResolveStartConflict", 
					"AskAboutConstraintType", "HowToResolveConstraintType", 
					"AskAboutProjectLimits", "HowToResolveProjectLimits", "OutlineColumn"
				});
			}
		}
		#endregion
	}

	/// <summary>
	/// Offers the bound control's column captions as a drop-down. GetStandardValuesExclusive is not
	/// overridden, so the base returns false and free text can still be typed.
	/// </summary>
	internal class ColumnsDropDownConverter : TypeConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// A list is produced only when the edited instance is an Options object with a View.
			// Otherwise the base converter's result, which is null, is returned and no drop-down
			// is shown.
			var opts = context.Instance as Options;
			if (opts?.View != null)
			{
				var list = new List<string>();
				// Captions are added in column order exactly as stored, including empty ones.
				// ColumnPropertyConverter, by contrast, filters out empty captions.
				foreach (BaseColumn col in opts.View.Columns)
					list.Add(col.Caption);
				return new StandardValuesCollection(list);
			}
			return base.GetStandardValues(context);
		}
	}

	/// <summary>
	/// Defines structure that represents date of moment on timeline.
	/// </summary>
	/// <seealso cref="RenvaLin.MouseDateTime"/>
	/// <seealso cref="RenvaLin.MouseDateTimeChanged"/>
	public struct TaskDatePoint
	{
		/// <summary>
		/// Creates instance of structure for specific task and date.
		/// </summary>
		/// <param name="task"></param>
		/// <param name="date"></param>
        public TaskDatePoint(BaseTask task, DateTime date)
        {
            Date = date;
            Task = task;
        }

		/// <summary>
		/// Gets or sets date.
		/// </summary>
		public DateTime Date { get; set; }

		/// <summary>
		/// Gets or sets task.
		/// </summary>
		public BaseTask Task { get; set; }
	}

	#region Filters
	/// <summary>
	/// Orders BarStyle rows in the property grid: the bar type first, then shape, pattern and color
	/// for the bar, its start and its end, then the left, right, top and bottom text slots.
	/// Properties not in the list follow after them.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class BarStyleConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// A null value yields a null collection, and no properties are shown. Sort returns a
			// new collection rather than reordering pdc in place, hence the reassignment.
			PropertyDescriptorCollection pdc = null;
			if (value != null)
				pdc = TypeDescriptor.GetProperties(value, attributes);
			if (pdc != null)
				pdc = pdc.Sort(new string[] { "BarType", "BarShape", "BarPattern", "BarColor", "StartShape", "StartPattern", "StartColor",
								 "EndShape", "EndPattern", "EndColor", "LeftText1", "LeftText2", "RightText1", "RightText2", "TopText1", "TopText2", 
                                 "BottomText1", "BottomText2"
								  });
			return pdc;
		}
	}

	/// <summary>
	/// Lets the designer serialize a field style as a constructor call taking its Field and
	/// FieldName. It also orders the style's rows in the property grid.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FieldStyleConverter : CustomConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value != null && destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// Both values are read by property name through GetPropertyValue from the
				// CustomConverter base.
				object fieldObj = GetPropertyValue(value, "Field");
				object fieldname = GetPropertyValue(value, "FieldName");
				// The constructor is chosen by the runtime type of Field plus string, so Field
				// must be non-null. Passing false marks the descriptor as incomplete, so the
				// designer also writes the remaining properties, such as colors and font, as
				// separate assignments.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(value.GetType().GetConstructor(new Type[] { fieldObj.GetType(), typeof(string) }), new object[] { fieldObj, fieldname }, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = null;
			if (value != null)
				pdc = TypeDescriptor.GetProperties(value, attributes);
			if (pdc != null)
				pdc = pdc.Sort(new string[] { "Field", "FieldName", "BackColor", "Font", "ForeColor" });
			return pdc;
		}
	}

	/// <summary>
	/// Lists the daily time properties in calendar order from Sunday to Saturday instead of
	/// alphabetically. A null collection from the base is passed through unchanged.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class BaseWorkWeekConverter : GenericExpandableConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
			if (pdc != null)
				pdc = pdc.Sort(new string[] { "SundayTimes", "MondayTimes", "TuesdayTimes", "WednesdayTimes", "ThursdayTimes", "FridayTimes", "SaturdayTimes" });
			return pdc;
		}
	}

	/// <summary>
	/// Orders calendar-exception rows: the date range and occurrence count first, then name,
	/// pattern and workday flag, then the five interval entries.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class CalendarExceptionConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = null;
			if (value != null)
				pdc = TypeDescriptor.GetProperties(value, attributes);
			if (pdc != null)
				pdc = pdc.Sort(new string[] { "StartDate", "Occurrences", "FinishDate", "Name", "RecurrencePattern", "Workday", "Interval_1", "Interval_2", "Interval_3", "Interval_4", "Interval_5" });
			return pdc;
		}
	}

	/// <summary>
	/// Maps a task's calendar to and from its name for the property grid. A null calendar means the
	/// default calendar and is shown as the localized default-calendar text.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class CalendarPropertyConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Names are resolved only when the edited instance is a Task, by walking
			// Project.View.Schedule. The first calendar whose name matches is returned, so
			// duplicate names resolve to the earliest one. An unmatched string falls through to
			// the base converter, which throws NotSupportedException.
			if ((value is string) && (context != null) && (context.Instance is Task))
			{
				string val = (string)value;
				// This check runs before the calendar search. A custom calendar whose name equals
				// the default-calendar text therefore converts to null instead of to that
				// calendar.
				if (val == Strings.WorkTime.DefaultCalendar)
					return null;
				Schedule sch = ((Task)context.Instance).Project.View.Schedule;
				if (sch != null)
				{
					foreach (CustomCalendar calendar in sch.CustomCalendars)
					{
						if (calendar.Name == val)
							return calendar;
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			// A null value shows as the localized default-calendar text and a CustomCalendar shows
			// as its name. Any other value, or any other destination type, goes to the base
			// converter.
			if (destinationType == typeof(string))
			{
				if (value == null)
					return Strings.WorkTime.DefaultCalendar;
				else if (value is CustomCalendar)
					return ((CustomCalendar)value).Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning true makes the list exclusive, so only listed entries can be chosen and typed
		/// names are not offered as free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StandardValuesCollection collection = null;
			if ((context != null) && (context.Instance is Task))
			{
				Schedule sch = ((Task)context.Instance).Project.View.Schedule;
				if (sch != null)
				{
					Collection<CustomCalendar> cals = sch.CustomCalendars;
					// The list starts with null, which is displayed as the default-calendar entry
					// through ConvertTo, followed by calendars with non-empty names. For example,
					// three calendars of which one is unnamed give three entries: null and the two
					// named ones. The method returns null when there is no Task or no schedule.
					ArrayList strArray = new ArrayList(cals.Count);
					strArray.Add(null);
					foreach (CustomCalendar calendar in cals)
						if (calendar.Name.Length > 0)
							strArray.Add(calendar);
					collection = new StandardValuesCollection(strArray);
				}
			}
			return collection;
		}
	}

	/// <summary>
	/// Restricts a column's data type to a fixed list of fifteen system types. These are shown in
	/// the grid by their short names, such as Int32 rather than System.Int32.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ColumnDataTypeConverter : TypeListConverter  
	{
		private static Type[] _sysTypes = new Type[] {
														typeof(Object), typeof(String), typeof(DateTime),
														typeof(Decimal), typeof(Int32), typeof(Double), typeof(Boolean),
														typeof(Byte), typeof(Char), typeof(Int16), typeof(Int64),
														typeof(Single), typeof(UInt16), typeof(UInt32), typeof(UInt64)
                                                      };

        public ColumnDataTypeConverter() : base(_sysTypes)
        { }

        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
        {
            return type == typeof(String) || base.CanConvertFrom(ctx, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object obj)
        {
            if (obj is String)
            {
                string s = (String)obj;
                // A name without a dot is given the System prefix, so "Int32" becomes
                // "System.Int32". Type.GetType resolves such core types without an assembly name
                // and returns null for a name it cannot find.
                if (s.IndexOf('.') < 0) s = "System." + s;
                return Type.GetType(s);
            }
            return base.ConvertFrom(ctx, ci, obj);
        }

        public override object ConvertTo(ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object obj, Type type)
        {
            if (type == typeof(String))
            {
                // A null type is displayed as Object.
                if (obj == null) obj = typeof(Object);
                string name = obj.ToString();
                // Text up to and including the first dot is dropped, so "System.Int32" becomes
                // "Int32". ConvertFrom then turns it back into "System.Int32".
                int i = name.IndexOf('.');
                if (i > -1) name = name.Substring(i + 1);
                return name;
            }

            return base.ConvertTo(ctx, ci, obj, type);
        }
    }

	/// <summary>
	/// Maps a BarStyle's column choice to and from the column caption for the property grid. A null
	/// column means no column and is shown as the localized none item.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ColumnPropertyConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if ((value is string) && (context != null) && (context.Instance is BarStyle))
			{
				string val = (string)value;
				// The none item is checked first and maps to null. A column captioned with that
				// same text therefore cannot be chosen by name.
				if (val == Strings.Common.NoneListItem)
					return null;
				RenvaLin view = ((BarStyle)context.Instance).View;
				if (view != null)
				{
					// The first column whose caption matches wins, so duplicate captions resolve
					// to the earliest column. No match, or a missing View, falls through to the
					// base converter.
					foreach (BaseColumn column in view.Columns)
					{
						if (column.Caption == val)
							return column;
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			if (destinationType == typeof(string))
			{
				// A null column shows as the none item and a BaseColumn shows as its caption. Any
				// other value or destination type is passed to the base converter.
				if (value == null)
					return Strings.Common.NoneListItem;
				else if (value is BaseColumn)
					return ((BaseColumn)value).Caption;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StandardValuesCollection collection = null;
			if ((context != null) && (context.Instance is BarStyle))
			{
				RenvaLin view = ((BarStyle)context.Instance).View;
				if (view != null)
				{
					// The list starts with null for the none entry, followed by columns with
					// non-empty captions in column order. The method returns null when the
					// instance is not a BarStyle or has no View.
					ArrayList strArray = new ArrayList();
					strArray.Add(null);
					foreach (BaseColumn column in view.Columns)
					{
						if (column.Caption.Length > 0)
							strArray.Add(column);
					}
					collection = new StandardValuesCollection(strArray);
				}
			}
			return collection;
		}
	}
	#endregion
}
