/*
 * Adds smart-tag actions to the C1DataFilter control at design time and carries out the filter
 * changes they ask for. The Generate and Remove actions do not edit the control themselves: they
 * send an object notification with a prompt text, and the matching request handlers later call
 * GenerateFilters or RemoveFilters. Those two methods rebuild or empty the Filters collection
 * inside one designer transaction and report the change through IComponentChangeService with a
 * copy of the old filters. Initialize must run first, since every action reads the control through
 * _dataFilter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using C1.DataFilter;
using C1.Win.DataFilter.Localization.Strings;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;
using C1.Win.Design;
using C1.Win.Design.Protocol.Notifications.DataFilter;

namespace C1.Win.DataFilter.Design.Server.Designers
{
    /// <summary>
    /// A designer for the <see cref="C1DataFilter"/> control.
    /// </summary>
    internal class C1DataFilterDesigner : C1.Win.Design.Server.Designers.Generic.C1ControlDesigner
    {
        /// <summary>
        /// Typed reference to the designed control, set in Initialize; every action below reads
        /// Filters or DataSource through it.
        /// </summary>
        private C1DataFilter _dataFilter;

        /// <inheritdoc/>
        public override void Initialize(IComponent component)
        {
            // The cast throws InvalidCastException if this designer is attached to a component
            // that is not a C1DataFilter.
            _dataFilter = (C1DataFilter)component;
            base.Initialize(component);
        }

        /// <summary>
        /// Builds a fresh collection on every read: the inherited lists are added first, and the
        /// filter action list follows them.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                var actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new DataFilterActionList(this));

                return actionLists;
            }
        }

        /// <summary>
        /// The action items find their methods by name, so EditFilters, GenerateFilters and
        /// RemoveFilters must stay public with the names passed through nameof; each one forwards
        /// to the outer designer.
        /// </summary>
        internal class DataFilterActionList : DesignerActionList
        {
            private C1DataFilterDesigner _designer;

            public DataFilterActionList(C1DataFilterDesigner designer) : base(designer.Component)
            {
                _designer = designer;
            }

            /// <summary>
            /// All three items share the "Filters" category, and the final true also lists each of
            /// them as a designer verb.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionMethodItem(this, nameof(EditFilters), DesignStrings.EditFilters, "Filters", true),
                    new DesignerActionMethodItem(this, nameof(GenerateFilters), DesignStrings.GenerateFilters, "Filters", true),
                    new DesignerActionMethodItem(this, nameof(RemoveFilters), DesignStrings.RemoveFilters, "Filters", true),
                };

                return items;
            }

            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            public void EditFilters()
            {
                // Opens the editor for the Filters property, looked up by the property name.
                _designer.InvokePropertyEditor("Filters");
            }

            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            public void GenerateFilters()
            {
                _designer.GenerateFiltersAction();
            }

            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            public void RemoveFilters()
            {
                _designer.RemoveFiltersAction();
            }
        }

        /// <summary>
        /// Makes no change itself: it sends a "DataFilter/GenerateFilters" notification, and the
        /// change happens in GenerateFilters, which GenerateFiltersHandler calls for the request of
        /// the same name.
        /// </summary>
        public void GenerateFiltersAction()
        {
            // A missing component, site or notification service ends the action with nothing sent.
            if (Component == null)
            {
                return;
            }

            var site = Component.Site;
            if (site == null)
            {
                return;
            }

            var notificationService = site.GetRequiredService<INotificationService>();
            if (notificationService == null)
            {
                return;
            }

            // Without a data source, the message switches to the no-data-source text, and the
            // false flag travels with it in the notification data.
            var hasDataSource = _dataFilter.DataSource != null;
            var message = hasDataSource ? DesignStrings.GenerateFiltersQueryText : DesignStrings.GenerateFiltersHasNoDataSource;
            notificationService.SendObjectNotification("DataFilter/GenerateFilters", Component, new GenerateFiltersNotification.Data(message, DesignStrings.GenerateFilters, hasDataSource));
        }

        /// <summary>
        /// Discards all current filters and regenerates them in one designer transaction; nothing
        /// happens when no IDesignerHost is available.
        /// </summary>
        public void GenerateFilters()
        {
            var host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                var changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                using (var xactn = host.CreateTransaction("GenerateFilters"))
                {
                    // Copies the filters into a new list before Clear, so the old value passed to
                    // OnComponentChanged still holds them.
                    var oldFilters = _dataFilter.Filters.Select(x => x).ToList();
                    var filtersProperty = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
                    // OnComponentChanging must come before the change and OnComponentChanged after
                    // it, so the host sees a single change to the Filters property.
                    changeService.OnComponentChanging(_dataFilter, filtersProperty);
                    // Clearing first means none of the previous filters remain when
                    // GenerateFilters(true) runs.
                    _dataFilter.Filters.Clear();
                    _dataFilter.GenerateFilters(true);
                    changeService.OnComponentChanged(_dataFilter, filtersProperty, oldFilters, _dataFilter.Filters);
                    // If an exception is thrown before Commit, disposing the transaction cancels
                    // it instead.
                    xactn.Commit();
                }
            }
        }

        /// <summary>
        /// Like GenerateFiltersAction, it only sends a notification; RemoveFilters, reached through
        /// RemoveFiltersHandler, does the removal.
        /// </summary>
        public void RemoveFiltersAction()
        {
            if (Component == null)
            {
                return;
            }

            var site = Component.Site;
            if (site == null)
            {
                return;
            }

            var notificationService = site.GetRequiredService<INotificationService>();
            if (notificationService == null)
            {
                return;
            }

            // An empty collection sends nothing, since there is nothing to remove.
            if (!_dataFilter.Filters.Any())
            {
                return;
            }

            notificationService.SendObjectNotification("DataFilter/RemoveFilters", Component, new RemoveFiltersNotification.Data(DesignStrings.RemoveFiltersQueryText, DesignStrings.RemoveFilters));
        }

        /// <summary>
        /// Follows the same transaction and change-notification steps as GenerateFilters but does
        /// not regenerate, so the collection is left empty.
        /// </summary>
        public void RemoveFilters()
        {
            var host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                var changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                using (var xactn = host.CreateTransaction("RemoveFilters"))
                {
                    var oldFilters = _dataFilter.Filters.Select(x => x).ToList();
                    var filtersProperty = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
                    changeService.OnComponentChanging(_dataFilter, filtersProperty);
                    _dataFilter.Filters.Clear();
                    changeService.OnComponentChanged(_dataFilter, filtersProperty, oldFilters, _dataFilter.Filters);
                    xactn.Commit();
                }
            }
        }
    }
}
