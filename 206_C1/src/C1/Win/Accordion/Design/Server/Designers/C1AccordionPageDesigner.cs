/*
 * Designer for a single accordion page. The page shows no grab handles, may only be parented by
 * the accordion designer, and its smart tag lists HeaderText, ContentWidth and ContentHeight ahead
 * of the base actions. Reads in the action list come straight from the page; writes go through the
 * designer's SetPropertyValue with a named change description.
 */
using C1.Win.Accordion.Design.Server.Designers;
using C1.Win.Accordion.Localization;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.Accordion.Design.Server.Designers
{
    internal class C1AccordionPageDesigner : C1ScrollableControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            AccordionPage = (C1AccordionPage)component;
            base.Initialize(component);
        }

        #region overrides

        /// <summary>
        /// SelectionRules.None gives the page no grab handles, so it can't be dragged or resized on
        /// its own.
        /// </summary>
        public override SelectionRules SelectionRules => SelectionRules.None;

        public override bool CanBeParentedTo(IDesigner parentDesigner) => (parentDesigner is C1AccordionDesigner);

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The page actions are added before the base lists so that they appear first.
                var lists = new DesignerActionListCollection();
                lists.Add(new AccordionPageActionList(this));
                lists.AddRange(base.ActionLists);
                return lists;
            }
        }

        #endregion

        public C1AccordionPage AccordionPage { get; private set; }

        /// <summary>
        /// Each DesignerActionPropertyItem names a property of this list, so the strings
        /// "HeaderText", "ContentWidth" and "ContentHeight" must match the property names below.
        /// </summary>
        internal class AccordionPageActionList : DesignerActionList
        {
            private C1AccordionPageDesigner _designer;
            private readonly C1AccordionPage _page;

            public AccordionPageActionList(C1AccordionPageDesigner designer) : base(designer.Component)
            {
                _designer = designer;
                _page = designer.AccordionPage;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection
                {
                    new DesignerActionPropertyItem("HeaderText", DesignStrings.Action.HeaderText, "Appearance"),
                    new DesignerActionPropertyItem("ContentWidth", DesignStrings.Action.ContentWidth, "Appearance"),
                    new DesignerActionPropertyItem("ContentHeight", DesignStrings.Action.ContentHeight, "Appearance")
                };
                return items;
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public string HeaderText
            {
                get { return _page.HeaderText; }
                // Unlike the getter, which reads _page directly, the setter routes through
                // SetPropertyValue with a descriptive change name.
                set { _designer.SetPropertyValue(value, "HeaderText", "Set HeaderText"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public int ContentWidth
            {
                get { return _page.ContentWidth; }
                set { _designer.SetPropertyValue(value, "ContentWidth", "Set ContentWidth"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public int ContentHeight
            {
                get { return _page.ContentHeight; }
                set { _designer.SetPropertyValue(value, "ContentHeight", "Set ContentHeight"); }
            }
        }
    }
}
