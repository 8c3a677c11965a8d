/*
 * Backs the bar style dialog by holding one item per editable task, plus a default item with ID
 * -1, and editing the bar style of the selected item and bar type. Picking a task or bar type
 * loads a style: the one the item already stores for that type, or a clone from the task, the view
 * or the predefined set. Most property setters write into that style, mark it modified and redraw
 * the sample bitmap. Before the style or task changes, a modified style is stored in the current
 * item's Styles. Apply stores pending edits, packs every item's styles into an undoable command
 * and closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using C1.GanttView;
using System;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.ColorPicker;
using System.Linq;
using BELVIVAN.Localization;
using System.Drawing.Imaging;
using System.Drawing;
using System.Text;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Shapes;

namespace BELVIVAN.GanttView
{
  internal class BarStyleDialogViewModel:GanttViewDialogViewModel
  {

    /// <summary>
    /// Set by any setter that actually changes the current style, and cleared whenever a new style
    /// is loaded or reset. AddCurrentStyle stores the style in the task item only while this is
    /// true, so styles that were only viewed are not added.
    /// </summary>
    private bool isCurrentStyleModified;
    /// <summary>
    /// Built once in the constructor. The first entry is always the default item with ID -1,
    /// followed by the listed tasks in model order.
    /// </summary>
    private List<TaskItem> taskItems;

    public List<TaskItem> TaskItems { 
      get { return taskItems; } 
    }

    /// <summary>
    /// Rebuilt on every read, so the column list reflects the view's current columns each time the
    /// binding asks.
    /// </summary>
    public List<GanttViewEnumItem> BarTextData
    {
      get { return CreateBarTextList(); }
    }

    public List<GanttViewEnumItem> BarTypeData
    {
      get { return CreateBarTypeList(); }
    }

    /// <summary>
    /// Each read turns the preset bitmap array into a new list of brush items whose Value is the
    /// array index, which BarShape and StartShape/EndShape store as plain ints.
    /// </summary>
    public List<GanttViewVisualEnumItem> StartEndShapeData
    {
      get { return CreateShapeList(Preset.OuterShapes); }
    }

    public List<GanttViewVisualEnumItem> BarShapeData
    {
      get { return CreateShapeList(Preset.OuterBars); }
    }

    /// <summary>
    /// The argument is the pixel width of each hatch preview: 30 for the small start/end pickers,
    /// 80 for the bar picker.
    /// </summary>
    public List<GanttViewVisualEnumItem> StartEndPatternData
    {
      get { return CreatePatternList(30); }
    }

    public List<GanttViewVisualEnumItem> BarPatternData
    {
      get { return CreatePatternList(80); }
    }

    private WriteableBitmap sampleImageSource;

    TaskItem currentTask;
    public TaskItem CurrentTask
    {
      get { return currentTask; }
      set
      {
        if (currentTask != value)
        {
          // An edited style is stored in the task it was shown for before the selection moves on,
          // so it is never added to the newly selected task.
          if (currentTask != null)
          {
            AddCurrentStyle();
            isCurrentStyleModified = false;
          }
          currentTask = value;
          if (currentTask != null)
          {
            // Items with an ID above zero switch to their own bar type, whose setter reloads the
            // style. The default item keeps the current bar type and only reloads the style from
            // the new item.
            if (currentTask.ID > 0)
            {
              CurrentBarType = currentTask.Type;
            }
            else
            {
              UpdateBarType();
            }
            // Drawn here as well because the CurrentBarStyle setter skips its redraw when the
            // loaded style is the same object as before.
            DrawSample();
          }
          RaisePropertyChanged("CurrentTask");
        }
      }
    }

    BarType currentBarType;
    public BarType CurrentBarType
    {
      get { return currentBarType; }
      // No equality check: assigning the same type still reloads the style for the current task,
      // which the reset and task-change paths do not rely on but bindings may trigger.
      set {
        currentBarType = value;
        UpdateBarType(); 
        RaisePropertyChanged("CurrentBarType");
      }
    }

    BarStyle currentBarStyle;
    public BarStyle CurrentBarStyle
    {
      get { return currentBarStyle; }
      set
      {
        if (currentBarStyle != value)
        {
          // Must run before the field is replaced, since AddCurrentStyle stores whatever
          // currentBarStyle holds at that moment. Clearing the flag afterwards makes the newly
          // loaded style start unmodified.
          AddCurrentStyle();
          currentBarStyle = value;
          RaisePropertyChanged("CurrentBarStyle");
          // Raised after CurrentBarStyle so every bound shape, colour, pattern, text and height
          // control re-reads the new style.
          UpdataBarShape();
          UpdateBarText();
          DrawSample();
          RaisePropertyChanged("AdaptiveBarHeight");
          RaisePropertyChanged("UseCommonHeight");
          RaisePropertyChanged("CurrentBarHeight");
          isCurrentStyleModified = false;
        }
      }
    }

    public WriteableBitmap SampleImageSource
    {
      get { return sampleImageSource; }
      set
      {
        sampleImageSource = value;
        RaisePropertyChanged("SampleImageSource");
      }
    }

    /// <summary>
    /// Every style property here reads currentBarStyle directly and so needs it loaded, which the
    /// constructor does through UpdateBarType. Each setter ignores an unchanged value, otherwise
    /// marks the style modified, writes it, redraws and notifies.
    /// </summary>
    public int StartShape
    {
      get 
      {
        return currentBarStyle.StartShape;
      }
      set 
      {
        if (currentBarStyle.StartShape != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.StartShape = value;
          DrawSample();
          RaisePropertyChanged("StartShape");
        }
      }
    }

    public int EndShape
    {
      get
      {
        return currentBarStyle.EndShape;
      }
      set
      {
        if (currentBarStyle.EndShape != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.EndShape = value;
          DrawSample();
          RaisePropertyChanged("EndShape");
        }
      }
    }

    public int BarShape
    {
      get
      {
        return (int)currentBarStyle.BarShape;
      }
      set
      {
        // The enum is exposed as an int to match the index-based Value of the shape picker items.
        if ((int)currentBarStyle.BarShape != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BarShape = (BarShape)value;
          DrawSample();
          RaisePropertyChanged("BarShape");
        }
      }
    }

    public HatchPattern StartHatchPattern
    {
      get
      {
        return currentBarStyle.StartPattern;
      }
      set
      {
        if (currentBarStyle.StartPattern != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.StartPattern = value;
          DrawSample();
          RaisePropertyChanged("StartHatchPattern");
        }
      }
    }

    public HatchPattern EndHatchPattern
    {
      get
      {
        return currentBarStyle.EndPattern;
      }
      set
      {
        if (currentBarStyle.EndPattern != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.EndPattern = value;
          DrawSample();
          RaisePropertyChanged("EndHatchPattern");
        }
      }
    }

    public HatchPattern BarHatchPattern
    {
      get
      {
        return currentBarStyle.BarPattern;
      }
      set
      {
        if (currentBarStyle.BarPattern != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BarPattern = value;
          DrawSample();
          RaisePropertyChanged("BarHatchPattern");
        }
      }
    }

    public System.Windows.Media.Color StartShapeColor
    {
      get { return currentBarStyle.StartColor; }
      set 
      {
        if (currentBarStyle.StartColor != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.StartColor = value;
          DrawSample();
          RaisePropertyChanged("StartShapeColor");
        }
      }
    }

    public System.Windows.Media.Color EndShapeColor
    {
      get { return currentBarStyle.EndColor; }
      set
      {
        if (currentBarStyle.EndColor != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.EndColor = value;
          DrawSample();
          RaisePropertyChanged("EndShapeColor");
        }
      }
    }

    public System.Windows.Media.Color BarShapeColor
    {
      get { return currentBarStyle.BarColor; }
      set
      {
        if (currentBarStyle.BarColor != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BarColor = value;
          DrawSample();
          RaisePropertyChanged("BarShapeColor");
        }
      }
    }

    public bool AdaptiveBarHeight
    {
      get { return currentBarStyle.AdaptiveBarHeight; }
      set
      {
        // No redraw here. The CurrentBarHeight notification makes bindings call its getter, and
        // that getter draws the sample.
        if (currentBarStyle.AdaptiveBarHeight != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.AdaptiveBarHeight = value;
          RaisePropertyChanged("AdaptiveBarHeight");
          RaisePropertyChanged("CurrentBarHeight");
        }

      }
    }

    public bool UseCommonHeight
    {
      get { return currentBarStyle.UseCommonBarHeightSettings; }
      set
      {
        if (currentBarStyle.UseCommonBarHeightSettings != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.UseCommonBarHeightSettings = value;
          RaisePropertyChanged("UseCommonHeight");
          RaisePropertyChanged("CurrentBarHeight");
        }
      }
    }

    public double CurrentBarHeight
    {
      get
      {
        //注：这里是对数据的临时改动，为效能暂未markdirty，请注意
        DrawSample();
        return currentBarStyle.BarHeight;
      }
      set 
      {
        // The setter does not draw. The notification below leads bindings to read the getter,
        // which redraws with the new height.
        if (currentBarStyle.BarHeight != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BarHeight = value;
          RaisePropertyChanged("CurrentBarHeight");      
        }
      }
    }

    /// <summary>
    /// Each side has a main column and a bracketed column. Changing either also raises the combined
    /// Bar*Text property, so the summary label is recomposed.
    /// </summary>
    public BaseColumn LeftText
    {
      get { return currentBarStyle.LeftText1; }
      set
      {
        if (currentBarStyle.LeftText1 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.LeftText1 = value;
          RaisePropertyChanged("LeftText");
          RaisePropertyChanged("BarLeftText");
        }
      }
    }

    public BaseColumn LeftBracketText
    {
      get { return currentBarStyle.LeftText2; }
      set
      {
        if (currentBarStyle.LeftText2 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.LeftText2 = value;
          RaisePropertyChanged("LeftBracketText");
          RaisePropertyChanged("BarLeftText");

        }
      }
    }

    public BaseColumn RightText
    {
      get { return currentBarStyle.RightText1; }
      set
      {
        if (currentBarStyle.RightText1 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.RightText1 = value;
          RaisePropertyChanged("RightText");
          RaisePropertyChanged("BarRightText");
        }
      }
    }

    public BaseColumn RightBracketText
    {
      get { return currentBarStyle.RightText2; }
      set
      {
        if (currentBarStyle.RightText2 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.RightText2 = value;
          RaisePropertyChanged("RightBracketText");
          RaisePropertyChanged("BarRightText");
        }
      }
    }

    public BaseColumn TopText
    {
      get { return currentBarStyle.TopText1; }
      set
      {
        if (currentBarStyle.TopText1 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.TopText1 = value;
          RaisePropertyChanged("TopText");
          RaisePropertyChanged("BarTopText");
        }
      }
    }

    public BaseColumn TopBracketText
    {
      get { return currentBarStyle.TopText2; }
      set
      {
        if (currentBarStyle.TopText2 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.TopText2 = value;
          RaisePropertyChanged("TopBracketText");
          RaisePropertyChanged("BarTopText");
        }
      }
    }

    public BaseColumn BottomText
    {
      get { return currentBarStyle.BottomText1; }
      set
      {
        if (currentBarStyle.BottomText1 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BottomText1 = value;
          RaisePropertyChanged("BottomText");
          RaisePropertyChanged("BarBottomText");
        }
      }
    }

    public BaseColumn BottomBracketText
    {
      get { return currentBarStyle.BottomText2; }
      set
      {
        if (currentBarStyle.BottomText2 != value)
        {
          isCurrentStyleModified = true;
          currentBarStyle.BottomText2 = value;
          RaisePropertyChanged("BottomBracketText");
          RaisePropertyChanged("BarBottomText");
        }
      }
    }

    public string BarLeftText
    {
      // Example: main column "Name" with bracket column "Start" gives "Name (Start)". With only
      // the bracket column set, the result is " (Start)"; with neither, it is an empty string.
      get 
      {
        string text = "";
        if (LeftText != null)
        {
          text = LeftText.Caption;
        }
        if (LeftBracketText != null)
        {
          text += " (" + LeftBracketText.Caption + ")";
        }
        return text;
      }
    }

    public string BarRightText
    {
      get
      {
        string text = "";
        if (RightText != null)
        {
          text = RightText.Caption;
        }
        if (RightBracketText != null)
        {
          text += " (" + RightBracketText.Caption + ")";
        }
        return text;
      }
    }

    public string BarTopText
    {
      get
      {
        string text = "";
        if (TopText != null)
        {
          text = TopText.Caption;
        }
        if (TopBracketText != null)
        {
          text += " (" + TopBracketText.Caption + ")";
        }
        return text;
      }
    }

    public string BarBottomText
    {
      get
      {
        string text = "";
        if (BottomText != null)
        {
          text = BottomText.Caption;
        }
        if (BottomBracketText != null)
        {
          text += " (" + BottomBracketText.Caption + ")";
        }
        return text;
      }
    }

    GanttViewCommand reset;
    public GanttViewCommand ResetCommand { get { return reset; } }

    /// <summary>
    /// When deadline is true the dialog opens on the Deadline bar type whatever task is selected.
    /// The reset command is created after the items and first style are loaded.
    /// </summary>
    public BarStyleDialogViewModel(RenvaLin ganttView, bool deadline)
      :base(ganttView)
    {
      InitializedTaskItem(deadline);
      reset = new GanttViewCommand(ExcuteResetCommand);
    }

    private void InitializedTaskItem(bool deadline)
    {
      //初始化Bar样式编辑对话框中的Task样式
      isCurrentStyleModified = false;
      taskItems = new List<TaskItem>();
      // The default item is built over the view's own BarStyles collection rather than a task's,
      // and starts with the ManualTask type.
      TaskItem defaultTask = new TaskItem(-1, C1Localizer.GetString("BELVIVAN.GanttView", "BarStylesDilaog", "Text_ProjectDefaultTaskName", "(Default)"), BarType.ManualTask, this.view.BarStyles);
      taskItems.Add(defaultTask);
      foreach (BaseTask task in this.view.Project.TaskModel)
      {
        // Group tasks, alias tasks and uninitialized tasks get no item, so their styles cannot be
        // edited here.
        if (!(task is GroupTask) && !(task is AliasTask) && task.Initialized)
        {
          string taskName = string.IsNullOrEmpty(task.Name) ? C1Localizer.GetString("BELVIVAN.GanttView", "BarStylesDilaog", "Text_EmptyTaskName", "<no name>") : task.Name;
          TaskItem item = new TaskItem(task.ID, taskName, task.IdentifyBarType(), task.BarStyles);
          taskItems.Add(item);
        }
      }

      // currentTask and currentBarType are set through their fields, not their setters, to skip
      // the edited-style storing and redraw logic. UpdateBarType then loads the matching style once.
      Task selectedTask = this.view.SelectedTask;
      // The same filter as the item list is applied, so the lookup always finds an item: the
      // selected task's own, or the default item through -1.
      int selectedTaskId = selectedTask != null && selectedTask.Initialized && !(selectedTask is GroupTask) && !(selectedTask is AliasTask) ? selectedTask.ID : -1;
      this.currentTask = GetSelectTaskItem(selectedTaskId);

      var selectedTaskType = selectedTask != null ? selectedTask.IdentifyBarType() : BarType.None;
      // Example: deadline false and no selection gives None, which becomes ManualTask. A selected
      // task whose type is identified as Milestone opens on Milestone.
      this.currentBarType = deadline ? BarType.Deadline : (selectedTaskType == BarType.None ? BarType.ManualTask : selectedTaskType);
      this.UpdateBarType();
    }

    /// <summary>
    /// Linear search that returns the first item with a matching ID, or null when none matches.
    /// </summary>
    private TaskItem GetSelectTaskItem(int id)
    {
      foreach (TaskItem item in taskItems)
      {
        if (item.ID.Equals(id))
        {
          return item;
        }
      }
      return null;
    }

    private void AddCurrentStyle()
    {
      // The Contains check stops the same style from being added twice when it is stored from
      // several paths, for example a style change followed by Apply.
      if (isCurrentStyleModified && currentBarStyle != null && !currentTask.Styles.Contains(currentBarStyle))
      {
        currentTask.Styles.Add(currentBarStyle);
      }
    }

    private void UpdateBarType()
    {
      // Styles is searched by bar type. An edited style already stored in the item wins over a
      // freshly loaded one, so edits survive switching types or tasks.
      int index = currentTask.Styles.IndexOf(currentBarType);
      if (index >= 0)
      {
        this.CurrentBarStyle = currentTask.Styles[index];
      }
      else
      {
        this.CurrentBarStyle = GetBarStyleFormTaskID();
      }
    }

    private void DrawSample()
    {
      var rect = new System.Windows.Shapes.Rectangle();
      currentBarStyle.InflateTaskRectangleByShapes(ref rect);
      // The sample is 130 pixels wide and as tall as the bar height truncated to an int, for
      // example 12.7 becomes 12.
      System.Drawing.Bitmap b = currentBarStyle.DrawBarStyle(130, (int)currentBarStyle.BarHeight);
      BitmapImage imageSource = new BitmapImage();
      MemoryStream stream = new MemoryStream();
      // The stream is rewound and left open. BitmapImage reads it during EndInit, and the
      // WriteableBitmap copy makes the image independent of it.
      b.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
      stream.Position = 0;
      imageSource.BeginInit();
      imageSource.StreamSource = stream;
      imageSource.EndInit();
      // Wrapping in a WriteableBitmap gives the binding a bitmap independent of the decoded
      // BitmapImage.
      SampleImageSource = new WriteableBitmap(imageSource);
    }

    private void UpdataBarShape()
    {
      // Raises every shape, colour and pattern property so the pickers show the newly loaded
      // style.
      RaisePropertyChanged("StartShapeColor");
      RaisePropertyChanged("EndShapeColor");
      RaisePropertyChanged("BarShapeColor");

      RaisePropertyChanged("StartShape");
      RaisePropertyChanged("EndShape");
      RaisePropertyChanged("BarShape");

      RaisePropertyChanged("StartHatchPattern");
      RaisePropertyChanged("EndHatchPattern");
      RaisePropertyChanged("BarHatchPattern");
    }

    private void UpdateBarText()
    {
      // Raises each text slot together with its combined label, one group per side.
      RaisePropertyChanged("LeftText");
      RaisePropertyChanged("LeftBracketText");
      RaisePropertyChanged("BarLeftText");

      RaisePropertyChanged("RightText");
      RaisePropertyChanged("RightBracketText");
      RaisePropertyChanged("BarRightText");

      RaisePropertyChanged("TopText");
      RaisePropertyChanged("TopBracketText");
      RaisePropertyChanged("BarTopText");

      RaisePropertyChanged("BottomText");
      RaisePropertyChanged("BottomBracketText");
      RaisePropertyChanged("BarBottomText");
    }

    private BarStyle GetBarStyleFormTaskID()
    {
      // The default item's ID -1 matches no task, so the project summary supplies its task-level
      // styles.
      var task = this.view.Project.TaskModel.Search(CurrentTask.ID);
      //默认项目的处理
      if (task == null && CurrentTask.ID == -1)
        task = this.view.Project.ProjectSummary;

      // Lookup order is task styles, then the view's styles, then the predefined style. The first
      // two are cloned so edits stay in the dialog until Apply; the predefined style is returned
      // as is.
      var bs = task.BarStyles.Search(currentBarType);
      if (bs != null)
      {
        return bs.Clone() as BarStyle;
      }

      bs = this.view.BarStyles.Search(currentBarType);

      if (bs != null)
      {
        return bs.Clone() as BarStyle;
      }

      return this.view.GetPredefinedBarStyle(currentBarType);
    }

    private List<GanttViewEnumItem> CreateBarTextList()
    {
      List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
      // The leading entry has a null Value, letting the user clear a text slot.
      items.Add(new GanttViewEnumItem() { Name = string.Empty, Value = null });
      foreach (BaseColumn column in this.view.Columns)
      {
        // Only captions longer than one character are offered; empty and single-character captions
        // are skipped.
        if (column.Caption.Length > 1)
        {
          items.Add(new GanttViewEnumItem() { Name = column.Caption, Value = column });
        }
      }
      return items;
    }

    private List<GanttViewEnumItem> CreateBarTypeList()
    {
      // Fixed list of 16 bar types in display order with localized names. BarType.None is not
      // offered.
      return new List<GanttViewEnumItem>() 
      { 
        new GanttViewEnumItem() { Value = BarType.AutoTask, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_AutoTask", "Auto Scheduled") },
        new GanttViewEnumItem() { Value = BarType.ManualTask, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_ManualTask", "Manually Scheduled") },
        new GanttViewEnumItem() { Value = BarType.Progress, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Progress", "Progress Bar") },
        new GanttViewEnumItem() { Value = BarType.SummaryProgress, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_SummaryProgress", "Summary Progress Bar") },
        new GanttViewEnumItem() { Value = BarType.GroupTask, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_GroupTask", "Group Task") },
        new GanttViewEnumItem() { Value = BarType.SummaryTask, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_SummaryTask", "Summary") },
        new GanttViewEnumItem() { Value = BarType.ProjectSummary, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_ProjectSummary", "Project Summary") },
        new GanttViewEnumItem() { Value = BarType.Milestone, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Milestone", "Milestone") },
        new GanttViewEnumItem() { Value = BarType.Deadline, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Deadline", "Deadline") },
        new GanttViewEnumItem() { Value = BarType.DurationOnly, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_DurationOnly", "Duration Only") },
        new GanttViewEnumItem() { Value = BarType.DurationOnlyMilestone, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_DurationOnlyMilestone", "Duration Only (Milestone)") },
        new GanttViewEnumItem() { Value = BarType.StartOnly, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_StartOnly", "Start Only") },
        new GanttViewEnumItem() { Value = BarType.FinishOnly, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_FinishOnly", "Finish Only") },
        new GanttViewEnumItem() { Value = BarType.InactiveTask, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_InactiveTask", "Inactive Task") },
        new GanttViewEnumItem() { Value = BarType.InactiveMilestone, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_InactiveMilestone", "Inactive Milestone") },
        new GanttViewEnumItem() { Value = BarType.InactiveSummary, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_InactiveSummary", "Inactive Summary") },
      };
    }

    private List<GanttViewVisualEnumItem> CreatePatternList(int width)
    {
      var items = new List<GanttViewVisualEnumItem>();
      // Enum.GetValues returns one entry per named member, so two names sharing a value would
      // yield duplicate picker entries. Distinct keeps one per value.
      foreach (HatchPattern hatchPattern in Enum.GetValues(typeof(HatchPattern)).Cast<HatchPattern>().Distinct()) // None names Empty again
      {
        WriteableBitmap image = Util.CreateHatchPatternImageItem(hatchPattern, width);
        var img = new System.Windows.Controls.Image
        {
          Width = image.Width,
          Height = image.Height,
          Stretch = System.Windows.Media.Stretch.Uniform,
          Source = image
        };
        items.Add(new GanttViewVisualEnumItem()
        {
          Value = hatchPattern,
          Visual = new VisualBrush(img)
          {
            Stretch = Stretch.Uniform
          }
        });
      }
      return items;
    }

    private List<GanttViewVisualEnumItem> CreateShapeList(System.Drawing.Bitmap[] shapes)
    {
      var items = new List<GanttViewVisualEnumItem>();
      for (int i = 0; i < shapes.Length; i++)
      {
        // Silverlight画左右三角形时起始点和结束点是反向的，故交换索引
        int index = i.Equals((int)BELVIVAN.GanttView.BarShape.RightTriangle) || i.Equals((int)BELVIVAN.GanttView.BarShape.LeftTriangle)
                      ? (i.Equals((int)BELVIVAN.GanttView.BarShape.RightTriangle) ? (int)BELVIVAN.GanttView.BarShape.LeftTriangle : (int)BELVIVAN.GanttView.BarShape.RightTriangle)
                      : i;
        // The bitmap comes from the swapped index while Value stays i. For example, the entry at
        // the RightTriangle index shows the LeftTriangle bitmap and still stores RightTriangle's
        // number; every other index is unchanged.
        WriteableBitmap image = Util.CreateShapeImageItem(shapes[index], Colors.Black);
        var img = new System.Windows.Controls.Image
        {
          Width = image.Width,
          Height = image.Height,
          Stretch = System.Windows.Media.Stretch.Uniform,
          Source = image
        };
        items.Add(new GanttViewVisualEnumItem()
        {
          Value = i,
          Visual = new VisualBrush(img)
          {
            Stretch = Stretch.Uniform
          }
        });
      }
      return items;
    }

    #region IBarStyleModelDialog
    private void ExcuteResetCommand()
    {
      // Nothing happens without a current task, because styles are stored per task item.
      if (CurrentTask != null)
      {
        //判断该任务是否设置了该BarType的自定义的样式，若有，删除自定义，取默认样式
        int index = currentTask.Styles.IndexOf(currentBarType);
        if (index >= 0)
        {
          var style = currentTask.Styles[index];
          currentTask.Styles.RemoveAt(index);
          // The removed style is disposed as it leaves the item, and the replacement is built
          // fresh below.
          style.Dispose();
        }
        BarStyle defaultStyle = null;
        // The default item gets the predefined style directly. Real tasks get a clone of the
        // view's style for the type, or of the predefined one when the view has none.
        if (this.view.Tasks.Search(CurrentTask.ID) == null && CurrentTask.ID == -1)
          defaultStyle = view.GetPredefinedBarStyle(currentBarType);
        else
        {
          defaultStyle = (view.BarStyles.Search(currentBarType) ??
            view.GetPredefinedBarStyle(currentBarType)).Clone() as BarStyle;
        }
        if (((BarStyle)defaultStyle).View == null)
        {
          ((BarStyle)defaultStyle).SetView(this.view);
        }
        // Cleared before assigning so the AddCurrentStyle call inside the CurrentBarStyle setter
        // does not store the old, just-removed style back into the item.
        isCurrentStyleModified = false;
        this.CurrentBarStyle = defaultStyle;
      }
    }

    internal override void ExcuteApplyCommand(object dialog)
    {
      // Stores the style on screen first, or its unsaved edits would be missing from the command.
      AddCurrentStyle();
      // The before state is a snapshot taken from the view. The after state lists each item's
      // styles with its ID and Dirty flag, and the command applies the difference.
      BarStylesState before = new BarStylesState(view);
      BarStylesState after = new BarStylesState();
      foreach (TaskItem item in TaskItems)
      {
        after.AddNewBarStylesItem(item.Styles, item.ID, item.Dirty);
      }
      new ChangeBarStylesCommand(this.view, before, after).Execute();
      CloseCommand.Execute(dialog);
    }

    override internal bool CanBeClosed(UserControl dialog)
    {
      // Any other dialog type falls back to the base check.
      BarStyleOptions uc = dialog is BarStyleOptions ? dialog as BarStyleOptions : null;
      if (uc != null)
      {
        // If a dropdown is open, the first one found is collapsed and closing is refused, so the
        // first close request only dismisses the popup. C1 combo boxes are checked first, then
        // standard combo boxes, then colour pickers.
        var combox = uc.GetChildren<C1ComboBox>().Where(combobox => combobox.IsDropDownOpen);
        var combox1 = uc.GetChildren<ComboBox>().Where(combobox => combobox.IsDropDownOpen);
        var colorPickers = uc.GetChildren<C1ColorPicker>().Where(colorpicker => colorpicker.IsDropDownOpen);
        foreach (var item in combox)
        {
          item.IsDropDownOpen = false;
          return false;
        }
        foreach (var item in combox1)
        {
          item.IsDropDownOpen = false;
          return false;
        }
        foreach (var item in colorPickers)
        {
          item.IsDropDownOpen = false;
          return false;
        }
        return true;
      }
      return base.CanBeClosed(dialog);
    }

    #endregion

  }
}
