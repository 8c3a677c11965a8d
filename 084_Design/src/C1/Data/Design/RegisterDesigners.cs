/*
 * Supplies design-time metadata for the data source control and the entity view source. An
 * attribute table attaches a task provider, an About context menu and property type converters to
 * these types. When the designer activates the task provider on a selected item, the provider
 * scans the project's assembly references for non-abstract context types. It stores them in a
 * static array that the context-type converter falls back on when no type discovery service is
 * available. It also copies the item's, or its parent's, current ContextType into a static field
 * that the entity-set name converter reads, and refreshes that field on each change to the item's
 * properties until deactivation.
 */
using System;
using C1.Data.DataSource;
using C1.Data.Entities;
using C1.Data.Entity;
using C1.Data.Filtering;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Metadata;
using System.Linq.Expressions;
using System.Linq;
using Microsoft.Windows.Design.AttributeAttachers;
using System.ComponentModel;
using System.Windows;
using C1.Util.Licensing;
using Microsoft.Windows.Design.Model;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using C1.Data.Design;
using BELVIVAN.Data.Entities;
using Microsoft.Windows.Design;

namespace C1.Data.Design
{
    internal class RegisterDesigners : IProvideAttributeTable
    {
        static readonly Type DSControlType = typeof(BELVIVAN.Data.Entities.C1DataSource);
        /// <summary>
        /// These member names are matched as strings, so they must stay equal to the property names
        /// on the control and view source types.
        /// </summary>
        static readonly string ContextTypeMemberName = "ContextType";
        static readonly Type ContextTypeConverterType = typeof(ObjectContextTypeConverter);
        static readonly Type ViewSourceType = typeof(C1.Data.Entities.EntityViewSource);
        static readonly Type QueryNameConverterType = typeof(EntitySetNameTypeConverter);
        static readonly string QueryNameMemberName = "EntitySetName";


		public AttributeTable AttributeTable
		{
			get
			{
                // A new builder and table are built on every read of this property.
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // The feature attribute makes the designer create a TaskProvider for selected
                // items of either type, and that provider fills the static data the converters
                // below depend on.
                builder.AddCustomAttributes(DSControlType, new FeatureAttribute(typeof(TaskProvider)));
                builder.AddCustomAttributes(ViewSourceType, new FeatureAttribute(typeof(TaskProvider)));

                // ContextType gets a dropdown of context types, and EntitySetName gets the DbSet
                // and ObjectSet property names of the current context type.
                builder.AddCustomAttributes(DSControlType, ContextTypeMemberName, new System.ComponentModel.TypeConverterAttribute(ContextTypeConverterType));
                builder.AddCustomAttributes(ViewSourceType, QueryNameMemberName, new System.ComponentModel.TypeConverterAttribute(QueryNameConverterType));

                // Attaching StringConverter lets Value and IgnoredValue be typed as plain text in
                // the property grid.
                builder.AddCustomAttributes(typeof(C1.Data.DataSource.FilterDescriptor), "IgnoredValue", new System.ComponentModel.TypeConverterAttribute(typeof(StringConverter)));
                builder.AddCustomAttributes(typeof(C1.Data.DataSource.FilterDescriptor), "Value", new System.ComponentModel.TypeConverterAttribute(typeof(StringConverter)));

                builder.AddCustomAttributes(DSControlType, new FeatureAttribute(typeof(AboutContextMenuProvider)));

                return builder.CreateTable();
            }
		}   
	}


    internal class AboutContextMenuProvider : PrimarySelectionContextMenuProvider
    {
        public AboutContextMenuProvider()
        {
            var about = new MenuAction(AppStatic.About);
            about.Execute += ShowAboutBox;
            this.Items.Add(about);
            // UpdateItemStatus is raised before the menu is shown, so the display name is set from
            // the selection that is current at that moment.
            this.UpdateItemStatus += (s, e) => {
                var aboutDisplay = AppStatic.AboutText;
                about.DisplayName = string.Format(aboutDisplay, e.Selection.PrimarySelection.ItemType.Name);
            };
        }

        void ShowAboutBox(object sender, MenuActionEventArgs e)
        {
            // The About box is chosen by the runtime type of the selected object's current value,
            // not by the model item's declared type.
            var type = e.Selection.PrimarySelection.GetCurrentValue().GetType();
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(type, null, true);
        }
    }

    internal class TaskProvider : PrimarySelectionTaskProvider
    {
        /// <summary>
        /// Non-abstract types derived from either EF context base are offered as ContextType
        /// values.
        /// </summary>
        private static readonly Type[] BaseCtxtTypes = new Type[] { typeof(ObjectContext), typeof(DbContext) };

        /// <summary>
        /// Set in Activate and used by the property-change handler and the property lookups.
        /// </summary>
        private ModelItem _item;

        public TaskProvider()
        {
        }

        /// <summary>
        /// The handler is subscribed first, then the derived types and the current ContextType are
        /// stored, so the converters have data before any dropdown opens.
        /// </summary>
        protected override void Activate(ModelItem item)
		{
            _item = item;
            item.PropertyChanged += item_PropertyChanged;

            SaveDerivedTypes(BaseCtxtTypes);
            SaveObjectContextType();

			base.Activate(item);
		}

        protected override void Deactivate()
        {
            // Removing the handler stops the model item from calling this provider after
            // deactivation.
            if (_item != null)
                _item.PropertyChanged -= item_PropertyChanged;
        }

        void  item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveObjectContextType();
        }

        /// <summary>
        /// For each base type and each AssemblyReferences entry, public types outside "System."
        /// namespaces are gathered in two independent ways. Each way swallows its own exceptions,
        /// so a failure in one does not stop the other. The result may hold duplicates and the base
        /// types themselves, and the caller filters both.
        /// </summary>
        IEnumerable<Type> GetDerivedTypes(Type[] baseTypes)
        {
            var result = new List<Type>();

            foreach (var baseType in baseTypes)
            {
                foreach (var context in _item.Context.Items)
                {
                    var refs = context as AssemblyReferences;
                    if (refs != null)
                    {
                        #region Try to resolve using build-time references
                        try
                        {
                            result.AddRange(refs.GetTypes(baseType)
                                .Where(t => t.IsPublic && t.Namespace != null && !t.Namespace.StartsWith("System.")).Distinct());
                        }
                        catch
                        {
                        }
                        #endregion

                        #region Try to resolve using "." as path
                        try
                        {
                            // Loads the project's own output assembly by name and checks
                            // assignability by hand, so context types defined in the project
                            // itself are also found.
                            var assbly = Assembly.Load(refs.LocalAssemblyName);
                            if (assbly != null)
                                result.AddRange(assbly.GetTypes()
                                    .Where(t => t.IsPublic && t.Namespace != null && !t.Namespace.StartsWith("System.")
                                        && baseType.IsAssignableFrom(t))
                                    .Distinct());
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                }
            }

            return result;
        }

        void SaveDerivedTypes(Type[] baseTypes)
        {
            // Except drops ObjectContext and DbContext themselves, and abstract types are removed.
            // The array is stored on the ObjectContext closed generic, so
            // ObjectContextTypeConverter sees it, and DbContext-derived types are included too.
            DerivedTypeTypeConverter<ObjectContext>.DerivedTypes = GetDerivedTypes(baseTypes)
                .Except(baseTypes)
                .Distinct()
                .Where(t => !t.IsAbstract)
                .ToArray();
        }

        void SaveObjectContextType()
        {
            var prop = this.GetPropFromSelfOrParent("ContextType");

            // Null when no property is found or its value is not a Type; the entity-set converter
            // then returns no names.
            QueryNameTypeConverterBase.ContextType = prop == null ? null : prop.ComputedValue as Type;
        }

        /// <summary>
        /// The item's own property wins. Only when it has none is the direct parent checked, one
        /// level up and no further.
        /// </summary>
        ModelProperty GetPropFromSelfOrParent(string propName)
        {
            ModelProperty prop = _item.Properties.Find(propName);

            if (prop == null && _item.Parent != null)
            {
                prop = _item.Parent.Properties.Find(propName);
            }

            return prop;
        }
    }
}
