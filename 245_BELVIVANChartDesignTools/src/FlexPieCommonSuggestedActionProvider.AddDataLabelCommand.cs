/*
 * Adds a data label to a pie chart at design time. Execute creates a PieDataLabel model item with
 * a default content template and assigns it to the pie's DataLabel property.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using System;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Chart.DesignTools
{
    internal class AddDataLabelCommand : ICommand
    {
        #region Events (1) 

        // Public Events (1) 

        public event EventHandler CanExecuteChanged;

        #endregion Events 

        #region Methods (2) 

        // Public Methods (2) 

        public bool CanExecute(object parameter)
        {
            // Always true, so the command is always offered.
            return true;
        }

        public void Execute(object parameter)
        {
            // A null parameter, or one that is not a ModelItem, leaves the pie unchanged.
            ModelItem flexPie = parameter as ModelItem;

            if (flexPie == null)
                return;

            // Create a new PieDataLabel
            var dataLabel = Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelFactory.CreateItem(flexPie.Context, new TypeIdentifier("BELVIVAN.Chart.PieDataLabel"));
            dataLabel.Properties["Content"].SetValue("{value}: {percent}");
            // Each run creates a new label and assigns it, replacing any DataLabel set before.
            flexPie.Properties["DataLabel"].SetValue(dataLabel);
        }

        #endregion Methods 
    }
}
