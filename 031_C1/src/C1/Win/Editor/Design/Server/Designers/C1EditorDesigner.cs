/*
 * Designs the editor control by passing through the base control designer's smart-tag action lists
 * unchanged. Each read of ActionLists builds a new collection and copies the base lists into it.
 * Callers therefore get a separate collection object, and the base designer's own collection is
 * left untouched.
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

 namespace C1.Win.Editor.Design.Server.Designers
 {
    class C1EditorDesigner :  C1ControlDesigner
    {
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection actionLists = new DesignerActionListCollection();

                // Nothing is added beyond the base lists, so this designer shows exactly the
                // smart-tag entries the base provides.
                actionLists.AddRange(base.ActionLists);

                return actionLists;
            }
        }
    }
 }
