/*
 * Implements a designer command that rewrites the NestedSetters collection of a design-time model
 * item, so that the item's appointment storage gets a data source and a set of field mappings.
 * Execute clears the collection. It then creates eight NestedPropertySetter model items, each
 * holding a dotted PropertyName path and a Value, and appends them in a fixed order. Any parameter
 * that is not a ModelItem is ignored.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows.Input;


namespace BELVIVAN.Schedule.DesignTools
{
    internal class AppoinmentsBindingCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Returns true for every parameter, so the command stays enabled even when Execute will
        /// ignore a null or non-ModelItem parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
                  // The as-cast yields null for a missing or non-ModelItem parameter, and the null
                  // check then turns Execute into a no-op instead of throwing.
                  var _item = parameter as ModelItem;
            if (_item != null)
            {
                // Clearing first means that running the command again replaces the eight setters
                // instead of appending a second copy. Any setters already in the collection are
                // removed as well.
                _item.Properties["NestedSetters"].Collection.Clear();
                // Each setter is created in the same editing context as the target item and is
                // identified by its full type name string.
                var nested = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.DataSource");
                // The DataSource setter receives the literal text {Binding Appointments} as its
                // Value, while the remaining setters receive plain field names.
                nested.Properties["Value"].SetValue("{Binding Appointments}");
                _item.Properties["NestedSetters"].Collection.Add(nested);


                // The next six setters follow one pattern: the path ends in
                // Mappings.<X>.MappingName and the value is the field name assigned to that
                // mapping, so Mappings.Body.MappingName gets Body.
                var nested1 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested1.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.Body.MappingName");
                nested1.Properties["Value"].SetValue("Body");
                _item.Properties["NestedSetters"].Collection.Add(nested1);


                var nested2 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested2.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.End.MappingName");
                nested2.Properties["Value"].SetValue("End");
                _item.Properties["NestedSetters"].Collection.Add(nested2);


                var nested3 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested3.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.Location.MappingName");
                nested3.Properties["Value"].SetValue("Location");
                _item.Properties["NestedSetters"].Collection.Add(nested3);


                var nested4 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested4.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.Start.MappingName");
                nested4.Properties["Value"].SetValue("Start");
                _item.Properties["NestedSetters"].Collection.Add(nested4);


                var nested5 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                nested5.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.Subject.MappingName");
                nested5.Properties["Value"].SetValue("Subject");
                _item.Properties["NestedSetters"].Collection.Add(nested5);


                var nested6 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                // Here the mapping segment AppointmentProperties and the value Properties differ,
                // unlike the earlier setters, where the segment and the value match.
                nested6.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.AppointmentProperties.MappingName");
                nested6.Properties["Value"].SetValue("Properties");
                _item.Properties["NestedSetters"].Collection.Add(nested6);

                var nested7 = ModelFactory.CreateItem(_item.Context, new TypeIdentifier("BELVIVAN.Core.NestedPropertySetter"));
                // Likewise, IdMapping is given the field name Id, not IdMapping.
                nested7.Properties["PropertyName"].SetValue("DataStorage.AppointmentStorage.Mappings.IdMapping.MappingName");
                nested7.Properties["Value"].SetValue("Id");
                _item.Properties["NestedSetters"].Collection.Add(nested7);
            }

        }
    }
}
