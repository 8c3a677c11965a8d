/*
 * Design-time support for C1FlexGridGroupPanel. GroupPanelDesigner adds an About verb to the
 * context menu and supplies a smart-tag action list, and both paths end in the panel's
 * ShowAboutBox. The designer attaches to its component in Initialize, and the action list is built
 * from the designer's control, so the list works only after Initialize has run.
 */
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using System;

namespace C1.Win.C1FlexGrid.Design
{
    public class GroupPanelDesigner : ControlDesigner
    {
        DesignerActionListCollection _actions;
        private C1FlexGridGroupPanel _gp;

        /// <summary>
        /// Built on first access and then cached, so the designer host gets the same collection on
        /// every call.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (null == _actions)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new GroupPanelDesignerActionList(this));
                }
                return _actions;
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            _gp = component as C1FlexGridGroupPanel;
            if (_gp != null)
            {
                // The verb is added only when the component really is a group panel; any other
                // component gets no About verb.
                Verbs.Add(new DesignerVerb(GroupPanelDesignStrings.AboutGroupPanel, ShowAboutBox));
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ShowAboutBox(object sender, EventArgs e)
        {
            if (_gp != null)
            {
                _gp.ShowAboutBox();
            }
        }

    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class GroupPanelDesignerActionList : DesignerActionList
    {
        private C1FlexGridGroupPanel _sp;
        private DesignerActionItemCollection _actions;

        /// <summary>
        /// The list is tied to the designer's control. If that control is not a group panel, the
        /// cast yields null and the About item does nothing.
        /// </summary>
        public GroupPanelDesignerActionList(GroupPanelDesigner owner) : base(owner.Control)
        {
            _sp = Component as C1FlexGridGroupPanel;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                // DesignerActionMethodItem finds the method by the name "ShowAboutBox", so
                // renaming the method below breaks this smart-tag item.
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", GroupPanelDesignStrings.AboutGroupPanel, "Information"));
            }
            return _actions;
        }

        private void ShowAboutBox()
        {
            if (_sp != null)
            {
                _sp.ShowAboutBox();
            }
        }
    }
}
