/*
 * Backs the progress line dialog. The control loads its markup and binds a view model that holds a
 * ProgressLineState built from the view's progress line. The style and point shape setters write
 * straight into that state. The date checkbox flag is kept separately and only turned into a
 * status date on apply. The two list properties build new preview items on every read: a drawn
 * line for each style and a bitmap for each preset outer shape. Applying takes a second state from
 * the view as the "before" value, runs a change command from it to the edited state, and closes. A
 * close request while a drop-down is open closes that drop-down instead of the dialog.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Provides information to change the progress line.
    /// </summary>
    public partial class ProgressLineOptions : UserControl, IThemeDialogContent
    {
        #region Constructors
        private ProgressLineOptions ()
        {
            InitializeComponent();
        }

        internal ProgressLineOptions(RenvaLin ganttView):this()
        {
            this.DataContext = new ProgressLineDialogViewModel(ganttView);
        }
        #endregion

        #region IThemeDialogContent
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if(theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
        #endregion
    }

    class ProgressLineDialogViewModel : GanttViewDialogViewModel
    {
        #region constructor       
        public ProgressLineDialogViewModel(RenvaLin ganttView) : base(ganttView)
        {
            // nextState collects the edits that ExcuteApplyCommand later passes to the change
            // command as the target state.
            nextState = new ProgressLineState(view.ProgressLine);
            // The date checkbox starts checked only when the line already has a status date.
            isDateEnable = nextState.StatusDate == null ? false : true;


        }
        #endregion // end fo ** constructor **.

        #region ** fields
        private ProgressLineState nextState;
        private bool isDateEnable;
        #endregion // end of ** fields **.
        public ProgressLineState NextState
        {
            get => nextState;
        }

        public ProgressLineStyle Sytle
        {
            get
            {
                return nextState.LineStyle;
            }
            set
            {
                nextState.LineStyle = value;
                RaisePropertyChanged("Sytle");
            }
        }
        public bool IsDateEnable
        {
            get
            {
                return isDateEnable;
            }
            set
            {
                isDateEnable = value;
                RaisePropertyChanged("IsDateEnable");
            }
        }
        public int Shape
        {
            get
            {
                return nextState.PointShape;
            }
            set
            {
                nextState.PointShape = value;
                RaisePropertyChanged("Shape");
            }
        }
        #region Properties
        /// <summary>
        /// Rebuilt on every read, with one item per ProgressLineStyle value in enum order.
        /// </summary>
        public List<GanttViewVisualEnumItem> ProgressLineStyleItemsSource =>
            CreateProgressLineTypeItems();

        /// <summary>
        /// Rebuilt on every read, with one item per entry of Preset.OuterShapes; each item's Value
        /// is its array index and its visual is a black preview.
        /// </summary>
        public List<GanttViewVisualEnumItem> ProgressLineShapeItemsSource =>
            CreateShapeImageItems();
        #endregion
        #region method
        /// <summary>
        /// Creates all supported options of progress line style.
        /// </summary>
        /// <returns>The supported options of progress line style.</returns>
        private List<GanttViewVisualEnumItem> CreateProgressLineTypeItems()
        {
            var progressLineStyleList = new List<GanttViewVisualEnumItem>();

            foreach (ProgressLineStyle item in Enum.GetValues(typeof(ProgressLineStyle)))
            {
                // For style None the brush is given a null visual, because CreateProgressLineGrid
                // returns null for that case.
                progressLineStyleList.Add(new GanttViewVisualEnumItem() { Value = item, Visual = new VisualBrush(CreateProgressLineGrid(item)) { Stretch = Stretch.Uniform }, });
            }
            return progressLineStyleList;
        }

        /// <summary>
        /// Creates all supported options of point shape.
        /// </summary>
        /// <returns>The supported options of point shape.</returns>
        private List<GanttViewVisualEnumItem> CreateShapeImageItems()
        {
            var shapeImages = new List<GanttViewVisualEnumItem>();
            for (int i = 0; i < Preset.OuterShapes.Length; i++)
            {
                WriteableBitmap bmp = Util.CreateShapeImageItem(Preset.OuterShapes[i], System.Windows.Media.Colors.Black);
                // The image takes the bitmap's own width and height, and the brush then scales it
                // uniformly to fit its target.
                Image img = new Image { Stretch = Stretch.Uniform, Source = bmp, Width = bmp.Width, Height = bmp.Height };
                shapeImages.Add(new GanttViewVisualEnumItem() { Value = i, Visual = new VisualBrush(img) { Stretch = Stretch.Uniform } });
            }
            return shapeImages;
        }

        private System.Windows.Controls.Grid CreateProgressLineGrid(ProgressLineStyle style)
        {
            var grid = new System.Windows.Controls.Grid();
            var line = new Line
            {
                X1 = 0,
                X2 = 100,
                Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black),
                StrokeThickness = 2,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                StrokeDashCap = PenLineCap.Round
            };
            grid.Children.Add(line);
            // Dash arrays are measured in multiples of the stroke thickness, which is 2. So {2, 2}
            // draws 4-unit dashes with 4-unit gaps, and each 0 entry shows as a round dot because
            // of the round dash cap.
            switch (style)
            {
                case ProgressLineStyle.None:
                    // None has no preview line, so the grid built above is discarded.
                    return null;
                case ProgressLineStyle.Solid:
                    break;
                case ProgressLineStyle.Dash:
                    line.StrokeDashArray = new System.Windows.Media.DoubleCollection() { 2, 2 };
                    break;
                case ProgressLineStyle.Dot:
                    line.StrokeDashArray = new System.Windows.Media.DoubleCollection() { 0, 2 };
                    break;
                case ProgressLineStyle.DashDot:
                    line.StrokeDashArray = new System.Windows.Media.DoubleCollection() { 2, 2, 0, 2 };
                    break;
                case ProgressLineStyle.DashDotDot:
                    line.StrokeDashArray = new System.Windows.Media.DoubleCollection() { 2, 2, 0, 2, 0, 2 };
                    break;
            }
            return grid;
        }
        #endregion
        internal override bool CanBeClosed(UserControl dialog)
        {
            var options = dialog as ProgressLineOptions;
            // ToList materialises each set of open drop-downs before any of them is closed, so
            // closing one does not change the sequence being looped over.
            IEnumerable<C1DatePicker> collectionDate = options.GetChildren<C1DatePicker>().Where(datePicker => datePicker.IsDropDownOpen == true).ToList<C1DatePicker>();
            IEnumerable<ComboBox> comboxCollection = options.GetChildren<ComboBox>().Where(comBox => comBox.IsDropDownOpen == true).ToList<ComboBox>();
            IEnumerable<BELVIVAN.ColorPicker.C1ColorPicker> ColorpickerCollection = options.GetChildren<BELVIVAN.ColorPicker.C1ColorPicker>().Where(colorPicker => colorPicker.IsDropDownOpen == true).ToList<BELVIVAN.ColorPicker.C1ColorPicker>();

            // Each loop closes only the first open drop-down it finds and then refuses to close
            // the dialog. If several popups are open, successive close requests dismiss them one
            // at a time before the dialog can close.
            foreach (C1DatePicker item in collectionDate)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            foreach (ComboBox item in comboxCollection)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            foreach (BELVIVAN.ColorPicker.C1ColorPicker item in ColorpickerCollection)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            return true;
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            // Snapshot of the line as it is now, given to the command as the "before" state.
            var currentState = new C1.GanttView.ProgressLineState(view.ProgressLine);

            // If the checkbox is set, an existing status date is kept and a missing one becomes
            // DateTime.Today (midnight of the current day). If it is cleared, the date is removed.
            nextState.StatusDate = IsDateEnable ? nextState.StatusDate ?? DateTime.Today : (DateTime?)null;

            new C1.GanttView.ChangeProgressLineCommand(view, currentState, nextState).Execute();
            CloseCommand.Execute(dialog);
        }
    }
}
