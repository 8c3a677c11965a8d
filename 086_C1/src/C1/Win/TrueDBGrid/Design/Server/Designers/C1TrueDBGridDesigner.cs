/*
 * Runs at design time as the grid's designer and adds a smart-tag panel with a data-source picker
 * and layout load and save commands. The parameterless LoadLayout and SaveLayout only send a named
 * notification with localized strings through the site's notification service. The request
 * handlers in this document then call the overloads that take a file name and dialog result.
 * Loading brackets the grid change with change-service calls so the host records an edit. Saving
 * only writes the file.
 */
using C1.Win.Design.Protocol.Notifications.TrueDBGrid;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.TrueDBGrid.Localization;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using Microsoft.DotNet.DesignTools.Services;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.Design.Server.Designers
{
    internal class C1TrueDBGridDesigner : C1ControlDesigner
    {
        /// <summary>
        /// Set by Initialize and used by the file-taking overloads, which read or change the grid.
        /// </summary>
        private C1TrueDBGrid _grid;

        public override void Initialize(IComponent component)
        {
            // A component that is not a C1TrueDBGrid makes this cast throw before base
            // initialization runs.
            _grid = (C1TrueDBGrid)component;
            base.Initialize(component);
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on each read, with the base lists first and the grid's
                // own list last.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new TrueDBGridActionList(this));
                return list;
            }
        }

        #region Load Layout

        public void LoadLayout()
        {
            // With no component or site there is no service to ask, so no notification is sent.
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

            // This notification name is the same string the LoadLayoutHandler endpoint is exported
            // under.
            notificationService.SendObjectNotification("TrueDBGrid/LoadLayout", Component,
                new LoadLayoutNotification.Data(DesignStrings.LayoutFiles, DesignStrings.LoadLayout));
        }

        public void LoadLayout(string fileName, DialogResult dialogResult)
        {
            var ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            // Nothing happens unless the result is OK; a Cancel result, for example, leaves the
            // grid untouched.
            if (ccs != null && dialogResult == DialogResult.OK)
            {
                // If the host rejects the pending change, the file is never loaded and Changed is
                // not raised.
                if (!Changing(ccs))
                {
                    return;
                }

                _grid.LoadLayout(fileName);
                // Raised only after the load finishes; the null member marks the whole component
                // as changed.
                Changed(ccs);
            }
        }

        #endregion

        #region Save Layout

        public void SaveLayout()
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

            notificationService.SendObjectNotification("TrueDBGrid/SaveLayout", Component,
                new SaveLayoutNotification.Data(DesignStrings.LayoutFiles, DesignStrings.SaveLayout));
        }

        /// <summary>
        /// Saving reads the grid without changing it, so no change-service calls wrap it.
        /// </summary>
        public void SaveLayout(string fileName, DialogResult dialogResult)
        {
            if (dialogResult == DialogResult.OK)
            {
                _grid.SaveLayout(fileName, false);
            }
        }

        #endregion

        /// <summary>
        /// Returns false only for InvalidOperationException, which it shows to the user; other
        /// exceptions propagate to the caller.
        /// </summary>
        private bool Changing(IComponentChangeService ccs)
        {
            try
            {
                ccs.OnComponentChanging(Component, null);
                return true;
            }
            catch (InvalidOperationException e)
            {
                DisplayError(e);
                return false;
            }
        }

        private void Changed(IComponentChangeService ccs)
        {
            ccs.OnComponentChanged(Component, null, null, null);
        }

        #region TrueDBGridActionList:

        internal class TrueDBGridActionList : DesignerActionList
        {
            private C1TrueDBGridDesigner _designer;

            public TrueDBGridActionList(C1TrueDBGridDesigner designer) : base(designer.Component)
            {
                _designer = designer;
            }

            /// <summary>
            /// Null when the component is not a C1TrueDBGrid, and DataSource's getter would then
            /// throw.
            /// </summary>
            internal C1TrueDBGrid Grid => Component as C1TrueDBGrid;

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // Items refer to members by name, so the DataSource, LoadLayout and SaveLayout
                // members below must keep those names and stay public. Both layout items share the
                // "Layout" category, and the final true also lists them as designer verbs.
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionPropertyItem(
                        nameof(DataSource),
                        DesignStrings.ChooseDataSource, null, null)
                    {
                        RelatedComponent = Grid
                    },
                    new DesignerActionMethodItem(this, nameof(LoadLayout), DesignStrings.LoadLayout, "Layout", true),
                    new DesignerActionMethodItem(this, nameof(SaveLayout), DesignStrings.SaveLayout, "Layout", true),
                };

                return items;
            }

            /// <summary>
            /// Makes the property editor offer list-source types as data-source choices.
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            [System.Reflection.Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public object DataSource
            {
                get => Grid.DataSource;
                // Goes through the designer instead of setting Grid.DataSource directly and passes
                // "Set DataSource" as the change description.
                set => _designer.SetPropertyValue(value, nameof(DataSource), "Set DataSource");
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void LoadLayout()
            {
                _designer.LoadLayout();
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SaveLayout()
            {
                _designer.SaveLayout();
            }
        }

        #endregion
    }
}
