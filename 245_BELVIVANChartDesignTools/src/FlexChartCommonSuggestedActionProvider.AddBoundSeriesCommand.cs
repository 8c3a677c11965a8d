/*
 * Implements the "Add Bound Series" command. Given the chart's model item, it builds a new series
 * item and names it after the current series count. It binds the series to the X and Y of five
 * sample points with random Y values, then appends it to the chart's Series collection.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.Chart.DesignTools
{
    internal class AddBoundSeriesCommand : ICommand
    {
        #region Events (1) 

        // Public Events (1) 

        public event EventHandler CanExecuteChanged;

        #endregion Events 

        #region Methods (2) 

        // Public Methods (2) 

        public bool CanExecute(object parameter)
        {
            // Always true, so this command never disables its action.
            return true;
        }

        public void Execute(object parameter)
        {
            // A null parameter, or one that is not a ModelItem, ends the call with no change.
            ModelItem flexChart = parameter as ModelItem;

            if (flexChart == null)
                return;

            TypeIdentifier typeIdentifier = new TypeIdentifier("BELVIVAN.Chart.Series");
            // The number comes from the count alone: with two series present, the new one is named
            // "Series 3".
            int seriesCount = flexChart.Properties["Series"].Collection.Count + 1;
            Random random = new Random();

            // Create a new series
            ModelItem modelItem = Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelFactory.CreateItem(flexChart.Context, typeIdentifier);
            modelItem.Properties["SeriesName"].SetValue("Series " + seriesCount.ToString());

            modelItem.Properties["BindingX"].SetValue("X");
            modelItem.Properties["Binding"].SetValue("Y");

            // Random.Next(50) yields 0 to 49, so the points have X from 1 to 5 and Y in that
            // range.
            modelItem.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, random.Next(50)),
                new Point(2, random.Next(50)),
                new Point(3, random.Next(50)),
                new Point(4, random.Next(50)),
                new Point(5, random.Next(50))
            });

            // Add new bound series to the collection
            flexChart.Properties["Series"].Collection.Add(modelItem);
        }

        #endregion Methods 
    }
}
