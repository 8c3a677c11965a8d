/*
 * Designer for ribbon items that reports sited child items as associated components and adds
 * QAT-related properties to the property grid. ShowInQat and ShowInQatMenu live on this designer
 * and act on the Items and MenuItems lists of the QAT on the item's ribbon control, while
 * CanBeAddedToQat passes straight through to the item. These properties are added only for items
 * that already expose a ShowInQat property. Initialize must run first, because every member reads
 * _item.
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
    /// Designer for RibbonItem.
    /// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonItemDesigner : ComponentDesigner
    {
        private RibbonItem _item;

        public override void Initialize(IComponent c)
        {
            // This is a direct cast, so a component that is not a RibbonItem throws here.
            _item = (RibbonItem)c;
            base.Initialize(c);
        }

        /// <summary>
        /// Gathers sited items from the Items, RightPaneItems and ExtraItems lists, skipping Items
        /// for font combo boxes and color pickers. Unsited items are left out; for example, two
        /// sited Items plus one unsited ExtraItem give a list of two. When none is sited, the base
        /// result is returned.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get
            {
                ArrayList l = null;
                IRibbonItem item = _item;
                RibbonItemCollectionBase ritems;
                if (!(item is RibbonFontComboBox || item is RibbonColorPicker)) {
                    ritems = item.GetItems(ItemListType.Items);
                    if (ritems != null)
                    {
                        foreach (RibbonItem i2 in ritems)
                        {
                            if (i2.Site != null)
                            {
                                if (l == null)
                                {
                                    l = new ArrayList();
                                }
                                l.Add(i2);
                            }
                        }
                    }
                }
                ritems = item.GetItems(ItemListType.RightPaneItems);
                if (ritems != null)
                {
                    foreach (RibbonItem i2 in ritems)
                    {
                        if (i2.Site != null)
                        {
                            if (l == null)
                            {
                                l = new ArrayList();
                            }
                            l.Add(i2);
                        }
                    }
                }
                ritems = item.GetItems(ItemListType.ExtraItems);
                if (ritems != null)
                {
                    foreach (RibbonItem i2 in ritems)
                    {
                        if (i2.Site != null)
                        {
                            if (l == null)
                            {
                                l = new ArrayList();
                            }
                            l.Add(i2);
                        }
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
        /// Runs only when ShowInQat is already among the item's properties. It then replaces
        /// ShowInQat with this designer's version and adds CanBeAddedToQat, plus ShowInQatMenu for
        /// every item that is not a separator.
        /// </summary>
        protected override void PostFilterProperties(System.Collections.IDictionary props)
        {
            base.PostFilterProperties(props);
            if (props["ShowInQat"] != null)
            {
                // Unlike the QAT switches, CanBeAddedToQat is neither design-only nor hidden from
                // serialization, because its getter and setter go to the item itself.
                props["CanBeAddedToQat"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner),
                        "CanBeAddedToQat", typeof(bool), new Attribute[] { CategoryAttribute.Behavior,
                            new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("RibbonItem.CanBeAddedToQat", "Indicates whether the user can add this RibbonItem to the Quick Access Toolbar at runtime."),
                            DesignOnlyAttribute.No,
                            new DefaultValueAttribute(true) });
                props["ShowInQat"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner),
                        "ShowInQat", typeof(bool), new Attribute[] { CategoryAttribute.Design,
                            new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("RibbonItem.ShowInQat", "Gets or sets whether the item should appear in the Quick Access Toolbar."),
                            DesignOnlyAttribute.Yes,
                            new DefaultValueAttribute(false),
                            new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });
                if (!(_item is RibbonSeparator))
                {
                    props["ShowInQatMenu"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner),
                            "ShowInQatMenu", typeof(bool), new Attribute[] { CategoryAttribute.Design,
                                new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("RibbonItem.ShowInQatMenu", "Gets or sets whether the item should appear in the \"Customize QAT\" menu."),
                                DesignOnlyAttribute.Yes,
                                new DefaultValueAttribute(false),
                                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });
                }
            }
        }

        public bool CanBeAddedToQat
        {
            get { return _item.CanBeAddedToQat; }
            set { _item.CanBeAddedToQat = value; }
        }

        /// <summary>
        /// Works only when the item's ribbon control is a C1Ribbon; otherwise the getter returns
        /// false and the setter does nothing. Setting true adds the item if it is absent. Setting
        /// false deselects, detaches, removes and disposes the QAT entry at the item's index.
        /// </summary>
        public bool ShowInQat
        {
            get
            {
                C1Ribbon ribbon = _item._ribbonControl as C1Ribbon;
                return ribbon != null && ribbon.Qat.Items.Contains(_item);
            }
            set
            {
                C1Ribbon ribbon = _item._ribbonControl as C1Ribbon;
                if (ribbon == null)
                    return;
                RibbonQatItemCollection qisc = ribbon.Qat.Items;
                int idx = qisc.IndexOf(_item);
                if (value)
                {
                    if (idx <0)
                    {
                        qisc.Add(_item);
                    }
                }
                else
                {
                    if (idx >= 0)
                    {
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

        /// <summary>
        /// Works like ShowInQat on the QAT's MenuItems list, but without the design-surface
        /// deselect.
        /// </summary>
        public bool ShowInQatMenu
        {
            get
            {
                C1Ribbon ribbon = _item._ribbonControl as C1Ribbon;
                return ribbon != null && ribbon.Qat.MenuItems.Contains(_item);
            }
            set
            {
                C1Ribbon ribbon = _item._ribbonControl as C1Ribbon;
                if (ribbon == null)
                    return;
                RibbonQatItemCollection qisc = ribbon.Qat.MenuItems;
                int idx = qisc.IndexOf(_item);
                if (value)
                {
                    if (idx < 0)
                    {
                        qisc.Add(_item);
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
