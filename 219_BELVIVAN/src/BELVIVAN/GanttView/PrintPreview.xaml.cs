/*
 * Pages through a prepared list of print pages. A zero-based index backs the one-based
 * CurrentPageNumber. Its setter clamps the value, sets whether each of the four navigation
 * commands can run, and announces the shown page. All four commands move by assigning
 * CurrentPageNumber, so they share the same clamping.
 */
using BELVIVAN.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    [SuppressMessage("SpellChecker", "CS1591:XML-Comment missing for publicly visible type or member")]
    public partial class PrintPreview : UserControl, IThemeDialogContent
    {
        private PrintPreview()
        {
            InitializeComponent();
        }
        internal PrintPreview(RenvaLin ganttView, List<PrintPageTemplate> pages)
          : this()
        {
            DataContext = new PrintPreviewViewModel(ganttView, pages);
        }

        void IThemeDialogContent.OnApplyDialogTheme(System.Windows.ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class PrintPreviewViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Kept as a double; PrintPage truncates it to int. E.g. a page number of 2.5 gives index
        /// 1.5 and shows the second page.
        /// </summary>
        private double currentIndex;
        private GanttViewCommand next;
        private GanttViewCommand pre;
        private GanttViewCommand end;
        private GanttViewCommand start;
        private List<PrintPageTemplate> previewPages;

        public string Count
        {
            get
            {
                if (previewPages == null)
                {
                    return "0";
                }

                return previewPages.Count.ToString();
            }
        }

        public double MaxPageNumber
        {
            get { return previewPages != null ? previewPages.Count : 0; }
        }

        public double CurrentPageNumber
        {
            get { return currentIndex + 1; }
            // Clamps to the page range. E.g. with 5 pages, 9 gives index min(4, 8) = 4 (page 5),
            // and 0 is raised to 1 (index 0). With no pages the index becomes -1, the page number
            // reads 0 and PrintPage returns null. A null page list throws here.
            set
            {
                if (value < 1)
                {
                    value = 1;
                }
                currentIndex = Math.Min(previewPages.Count - 1, value - 1);
                NextCommand.CanExecute = currentIndex < previewPages.Count - 1;
                EndCommand.CanExecute = !(currentIndex == previewPages.Count - 1);
                StartCommand.CanExecute = !(currentIndex == 0);
                PreCommand.CanExecute = currentIndex > 0;
                RaisePropertyChanged("CurrentPageNumber");
                RaisePropertyChanged("PrintPage");
            }
        }

        public PrintPageTemplate PrintPage
        {
            get
            {
                if (previewPages == null || previewPages.Count <= 0)
                {
                    return null;
                }
                return previewPages[(int)currentIndex];
            }
        }

        public GanttViewCommand NextCommand
        {
            get { return next; }
        }

        public GanttViewCommand PreCommand
        {
            get { return pre; }
        }

        public GanttViewCommand EndCommand
        {
            get { return end; }
        }

        public GanttViewCommand StartCommand
        {
            get { return start; }
        }

        /// <summary>
        /// The four commands must be created before CurrentPageNumber is set, because its setter
        /// writes their CanExecute flags.
        /// </summary>
        public PrintPreviewViewModel(RenvaLin ganttView, List<PrintPageTemplate> pages)
          : base(ganttView)
        {
            previewPages = pages;
            next = new GanttViewCommand(ExcuteNextCommand);
            pre = new GanttViewCommand(ExcutePreCommand);
            end = new GanttViewCommand(ExcuteEndCommand);
            start = new GanttViewCommand(ExcuteStartCommand);
            CurrentPageNumber = 1;
        }

        /// <summary>
        /// Reads the page number, adds one and assigns it back; on the last page the clamp keeps it
        /// in place.
        /// </summary>
        private void ExcuteNextCommand()
        {
            CurrentPageNumber++;
        }

        private void ExcutePreCommand()
        {
            CurrentPageNumber--;
        }

        private void ExcuteEndCommand()
        {
            CurrentPageNumber = previewPages.Count;
        }

        private void ExcuteStartCommand()
        {
            CurrentPageNumber = 1;
        }
    }
}
