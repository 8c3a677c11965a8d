/*
 * Designer for ribbon groups that reports a group's sited items as associated components and adds
 * two design-only switches to the property grid. ShowInQat and ShowInQatMenu are read and written
 * on this designer, not on the group. Their getters check whether the Items or MenuItems list of
 * the ribbon's QAT contains the group, and their setters either add the group or remove and
 * dispose the matching entry. Initialize must run first, because every member reads _group.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Design;
using System.Collections.Generic;

namespace C1.Win.C1Ribbon.Design
{
    /// <summary>
    /// Designer for RibbonGroup.
    /// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonGroupDesigner : ComponentDesigner
    {
        private RibbonGroup _group;

        public override void Initialize(IComponent c)
        {
            _group = c as RibbonGroup;
            base.Initialize(c);
        }

        /// <summary>
        /// Collects only the items in the group's Items that have a Site; when none is sited, the
        /// base result is returned instead.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get
            {
                ArrayList l = null;
                foreach (RibbonItem i in _group.Items)
                {
                    if (i.Site != null)
                    {
                        if (l == null)
                        {
                            l = new ArrayList();
                        }
                        l.Add(i);
                    }
                }
                if (l == null)
                {
                    return base.AssociatedComponents;
                }
                return l;
            }
        }

        /// <summary>
        /// Adds ShowInQat and ShowInQatMenu, both declared on this designer type. They are
        /// design-only and hidden from serialization, so their state exists only in the ribbon's
        /// QAT lists. Nothing is added when the component is not a RibbonGroup.
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary props)
        {
            base.PreFilterProperties(props);

            if (_group != null)
            {
                props["ShowInQat"] = TypeDescriptor.CreateProperty(typeof(RibbonGroupDesigner),
                        "ShowInQat", typeof(bool), new Attribute[] { CategoryAttribute.Design,
                            new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("RibbonGroup.ShowInQat", "Gets or sets whether the group should appear in the Quick Access Toolbar."),
                            DesignOnlyAttribute.Yes,
                            new DefaultValueAttribute(false),
                            new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });
                props["ShowInQatMenu"] = TypeDescriptor.CreateProperty(typeof(RibbonGroupDesigner),
                        "ShowInQatMenu", typeof(bool), new Attribute[] { CategoryAttribute.Design,
                            new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("RibbonGroup.ShowInQatMenu", "Gets or sets whether the group should appear in the \"Customize QAT\" menu."),
                            DesignOnlyAttribute.Yes,
                            new DefaultValueAttribute(false),
                            new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });
            }
        }

        /// <summary>
        /// The getter returns false when the group has no ribbon, and the setter then does nothing.
        /// Setting true adds the group only if it is absent; setting false removes the QAT entry at
        /// the group's index.
        /// </summary>
        public bool ShowInQat
        {
            get
            {
                C1Ribbon ribbon = _group.Ribbon;
                return ribbon != null && ribbon.Qat.Items.Contains(_group);
            }
            set
            {
                C1Ribbon ribbon = _group.Ribbon;
                if (ribbon != null)
                {
                    RibbonQatItemCollection qisc = ribbon.Qat.Items;
                    int idx = qisc.IndexOf(_group);
                    if (value)
                    {
                        if (idx <0)
                        {
                            qisc.Add(_group);
                        }
                    }
                    else
                    {
                        if (idx >= 0)
                        {
                            // The entry is deselected on the design surface first, then detached,
                            // removed and disposed; the object disposed is the QAT list's entry at
                            // that index.
                            RibbonItem ritemToRemove = qisc[idx];
                            IRibbonClientDesigner rcd = ((IRibbonControl)ribbon).ClientDesigner;
                            if (rcd != null)
                            {
                                rcd.DeselectQatItem(ritemToRemove);
                            }
                            ritemToRemove.Detach();
                            qisc.RemoveAt(idx);
                            ritemToRemove.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like ShowInQat but on the QAT's MenuItems list, and removal skips the
        /// design-surface deselect.
        /// </summary>
        public bool ShowInQatMenu
        {
            get
            {
                C1Ribbon ribbon = _group.Ribbon;
                return ribbon != null && ribbon.Qat.MenuItems.Contains(_group);
            }
            set
            {
                C1Ribbon ribbon = _group.Ribbon;
                if (ribbon != null)
                {
                    RibbonQatItemCollection qisc = ribbon.Qat.MenuItems;
                    int idx = qisc.IndexOf(_group);
                    if (value)
                    {
                        if (idx < 0)
                        {
                            qisc.Add(_group);
                        }
                    }
                    else
                    {
                        if (idx >= 0)
                        {
                            RibbonItem ritemToRemove = qisc[idx];
                            ritemToRemove.Detach();
                            qisc.RemoveAt(idx);
                            ritemToRemove.Dispose();
                        }
                    }
                }
            }
        }
    }
}
