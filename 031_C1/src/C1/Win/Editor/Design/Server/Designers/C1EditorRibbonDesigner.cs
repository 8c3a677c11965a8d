/*
 * Designs the ribbon control by adding an "EditToolOptions" verb and an "Appearance" smart-tag
 * action, both of which open the ToolOptions property editor. It also brackets an options-editing
 * session. StartEditingOptions snapshots ToolInfo and suspends updates on the control.
 * EndEditingOptions then either restores that snapshot or keeps the current value, resumes
 * updates, and reports the change through IComponentChangeService. Start must run before End, or
 * the snapshot is null. Verbs and action lists are each built once and cached in fields.
 */
using C1.Util.Licensing;
using C1.Win.Design;
using C1.Win.Design.Server;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Editor;
using C1.Win.Editor.Design;
using C1.Win.Editor.Design.Server;
using C1.Win.Editor.Design.Server.TypeRouting;
using C1.Win.Editor.Design.Server.Editors;
using C1.Win.Editor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Win.Editor.Localization;
using System.ComponentModel.Design;
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

 namespace C1.Win.Editor.Design.Server.Designers
 {
    class C1EditorRibbonDesigner :  C1ControlDesigner
    {
        /// <summary>
        /// Snapshot taken by StartEditingOptions; it is restored on cancel and reported as the old
        /// value when the change is announced.
        /// </summary>
        string _toolInfo;
        DesignerVerbCollection _verbs;
        DesignerActionListCollection _actionLists;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built on first access; the custom verb is added before the base verbs so it is
                // listed first.
                if (_verbs == null)
                {
                    _verbs = new DesignerVerbCollection()
                    {
                        new DesignerVerb(
                            "EditToolOptions",
                            EditToolOptions)
                    };

                    _verbs.AddRange(base.Verbs);
                }

                return _verbs;
            }
        }


        internal class EditorRibbonActionList : DesignerActionList
        {
            #region Fields

            private C1EditorRibbonDesigner _designer;
            private DesignerActionItemCollection _actions;

            #endregion fields

            #region Constructors

            /// <summary>
            /// Passing designer.Component binds the action list to the component being designed,
            /// and the designer is kept so the action can call back into it.
            /// </summary>
            public EditorRibbonActionList(C1EditorRibbonDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            #endregion Constructors

            #region DesignerActionList

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionItemCollection()
                    {
                        new DesignerActionMethodItem(this,
                            nameof(EditTools),
                            DesignStrings.Action.EditTools,
                            "Appearance")
                    };
                }

                return _actions;
            }

            #endregion DesignerActionList

            #region Action methods

            /// <summary>
            /// DesignerActionMethodItem locates this method by the name string from nameof, so it
            /// must stay public and keep that name; the attributes mark it to be left as is.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void EditTools()
            {
                _designer.InvokePropertyEditor(nameof(C1EditorRibbon.ToolOptions));
            }

            #endregion Action methods
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actionLists == null)
                {
                    // The ribbon action list is appended to the collection returned by the base,
                    // and caching ensures it is appended only once.
                    _actionLists = base.ActionLists;

                    _actionLists.Add(new EditorRibbonActionList(this));
                }

                return _actionLists;
            }
        }


        #region Editing Options

        public void StartEditingOptions()
        {
            C1EditorRibbon control = Control as C1EditorRibbon;

            // If the designed control is not a C1EditorRibbon, no snapshot is taken and no update
            // is begun.
            if (control == null)
                return;

            _toolInfo = control.ToolInfo;
            // This update must be closed by the EndUpdate in EndEditingOptions.
            control.BeginUpdate();
        }

        public void EndEditingOptions(bool cancel)
        {
            C1EditorRibbon control = Control as C1EditorRibbon;

            if (control == null)
                return;

            // The descriptor is looked up on this designer object, and the same descriptor is
            // passed to both change notifications.
            var prop = TypeDescriptor.GetProperties(this)[nameof(C1EditorRibbon.ToolInfo)];
            var service = GetRequiredService<IComponentChangeService>();
            // Changing is raised before ToolInfo is reassigned, so listeners such as undo can
            // capture the state beforehand.
            service?.OnComponentChanging(control, prop);

            // With cancel true, the snapshot from the start is written back; with cancel false,
            // the current value is reassigned to itself, so both paths go through the same setter.
            string value = cancel ? _toolInfo : control.ToolInfo;
            control.ToolInfo = value;
            control.EndUpdate();

            if (service == null)
                return;

            // Old value is the snapshot and new value is what was just assigned; on cancel the two
            // are equal.
            service.OnComponentChanged(control, prop, _toolInfo, value);
        }

        #endregion Editing Options

        #region Events

        /// <summary>
        /// The verb handler opens the same ToolOptions editor as the EditTools smart-tag action.
        /// </summary>
        private void EditToolOptions(object sender, EventArgs e)
        {
            InvokePropertyEditor(nameof(C1EditorRibbon.ToolOptions));
        }

        #endregion Events
    }
 }
