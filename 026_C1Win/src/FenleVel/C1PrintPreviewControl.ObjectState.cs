/*
 * Takes a snapshot of an object's public properties by reflection, and later reports whether the
 * live object still matches it or writes the snapshot back. ObjectState walks the properties once,
 * during construction. The overridable StoreProperty filter decides which names to keep, and
 * PropValueBase.Create turns each kept property into a holder suited to it: a plain value, an
 * image, a collection or a nested object. IsEqual and Reset then loop over those holders. The
 * ToolStrip state classes narrow the filter for each item kind, and ObjectState.Create picks the
 * class from the object's runtime type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

using C1.Util.Win;
using System.Collections;
using System.Reflection;
using System.IO;
using SysMath = System.Math;
using DependencyObject = System.Object;

namespace C1.Win.FenleVel
{
    public partial class C1PrintPreviewControl
    {
        /// <summary>
        /// Snapshot of one object's properties, taken in the constructor. The object is never
        /// scanned again for new properties, so the set of tracked names is fixed from that point
        /// on.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ObjectState
        {
            #region ** fields
            /// <summary>
            /// Object whose properties were captured; it is held for the whole life of the state.
            /// </summary>
            private object _obj;
            /// <summary>
            /// One holder for each tracked property, in the order reflection returned the
            /// properties; Init fills it once.
            /// </summary>
            private ArrayList _propValues;
            #endregion

            #region ** ctors

            public ObjectState(object obj)
            {
                _obj = obj;
                _propValues = new ArrayList();

                // Init is a virtual call made from the base constructor. A derived StoreProperty
                // override therefore runs before the derived constructor body, and it can rely
                // only on the name passed in, not on fields that constructor sets.
                Init();
            }

            #endregion

            #region ** fill state / unfill state

            /// <summary>
            /// Filter deciding which property names Init keeps. The base keeps every name; derived
            /// states return false for names that must neither count toward equality nor be
            /// restored. The design-time type converters call it too, to hide the same names from
            /// the property grid.
            /// </summary>
            protected internal virtual bool StoreProperty(string propName)
            {
                return true;
            }

            protected virtual void Init()
            {
                // Only public instance properties are considered. Each kept name still passes
                // through PropValueBase.Create, which may return null and drop it.
                foreach (PropertyInfo pi in _obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (StoreProperty(pi.Name))
                    {
                        PropValueBase pp = PropValueBase.Create(pi, this);
                        if (pp != null)
                            _propValues.Add(pp);
                    }
                }
            }

            #endregion

            #region ** util

            /// <summary>
            /// True only if every holder matches; an object with no tracked properties counts as
            /// equal.
            /// </summary>
            protected bool IsPropValuesEqual()
            {
                foreach (PropValueBase pvb in _propValues)
                {
                    if (!pvb.IsEqual())
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Restores every holder in list order. designerHost is passed on so that collection
            /// holders can destroy the components they remove.
            /// </summary>
            protected void ResetPropValues(IDesignerHost designerHost)
            {
                foreach (PropValueBase pvb in _propValues)
                    pvb.Reset(designerHost);
            }

            /// <summary>
            /// Virtual so that derived states can add a condition before the property comparison,
            /// as ToolStripItemState does.
            /// </summary>
            public virtual bool IsEqual()
            {
                return IsPropValuesEqual();
            }

            public void Reset(IDesignerHost designerHost)
            {
                ResetPropValues(designerHost);
            }

            /// <summary>
            /// Compares one tracked property by name. A name that is not tracked yields false, the
            /// same result as a changed value.
            /// </summary>
            public bool IsPropertyEqual(string propName)
            {
                foreach (PropValueBase pvb in _propValues)
                {
                    if (pvb.Info.Name == propName)
                        return pvb.IsEqual();
                }
                return false;
            }

            /// <summary>
            /// Restores only the first holder with the given name, and does nothing if the name is
            /// not tracked.
            /// </summary>
            public void ResetProperty(IDesignerHost designerHost, string propName)
            {
                foreach (PropValueBase pvb in _propValues)
                {
                    if (pvb.Info.Name == propName)
                    {
                        pvb.Reset(designerHost);
                        return;
                    }
                }
            }

            #region ** property value classes

            /// <summary>
            /// Holder for one property. Info identifies the property, Value is what the getter
            /// returned when the holder was made, and Owner is the state that holds the captured
            /// object.
            /// </summary>
            internal abstract class PropValueBase
            {
                public PropertyInfo Info;
                /// <summary>
                /// Baseline returned by the getter at capture. A reference-type value is kept as
                /// the same reference, not as a copy.
                /// </summary>
                public object Value;
                public ObjectState Owner;

                public abstract bool IsEqual();
                public abstract void Reset(IDesignerHost designerHost);

                /// <summary>
                /// Hook run at the end of the base constructor, after Owner, Info and Value are
                /// set, so an override may build further state from Value.
                /// </summary>
                protected virtual void Init()
                {
                }

                public PropValueBase(ObjectState owner, PropertyInfo info, object value)
                {
                    Owner = owner;
                    Info = info;
                    Value = value;

                    Init();
                }

                /// <summary>
                /// Chooses the holder kind for a property, or returns null to skip it. It skips
                /// properties that cannot be read, indexers, and those marked Browsable(false).
                /// Read-only properties are skipped too, unless marked for Content serialization. A
                /// read-write property becomes an image holder when its current value is an Image,
                /// and a simple holder otherwise. A read-only Content property becomes a collection
                /// holder when its value is enumerable, and a nested holder otherwise.
                /// </summary>
                public static PropValueBase Create(PropertyInfo propertyInfo, ObjectState owner)
                {
                    if (!propertyInfo.CanRead)
                        return null;

                    ParameterInfo[] ps = propertyInfo.GetIndexParameters();
                    if (ps != null && ps.Length > 0)
                        return null;

                    bool browsable = true;
                    DesignerSerializationVisibility visibility = DesignerSerializationVisibility.Visible;

                    // Inherited attributes are included; when several of one kind appear, the last
                    // one seen wins.
                    object[] atrs = propertyInfo.GetCustomAttributes(true) as object[];
                    foreach (Attribute atr in atrs)
                    {
                        DesignerSerializationVisibilityAttribute dsv = atr as DesignerSerializationVisibilityAttribute;
                        if (dsv != null)
                            visibility = dsv.Visibility;
                        BrowsableAttribute ba = atr as BrowsableAttribute;
                        if (ba != null)
                            browsable = ba.Browsable;
                    }

                    if (!browsable)
                        return null;

                    if (!propertyInfo.CanWrite && visibility != DesignerSerializationVisibility.Content)
                        return null;

                    // The getter runs here at capture time; any exception it throws propagates out
                    // of the ObjectState constructor.
                    object val = propertyInfo.GetValue(owner.Obj, null);

                    if (propertyInfo.CanRead && propertyInfo.CanWrite)
                    {
                        if (val is Image)
                            return new ImagePropValue(owner, propertyInfo, val);
                        return new SimplePropValue(owner, propertyInfo, val);
                    }
                    if (val is System.Collections.IEnumerable)
                        return new EnumerablePropValue(owner, propertyInfo, val);
                    if (visibility == DesignerSerializationVisibility.Content)
                        return new ContentPropValue(owner, propertyInfo, val);
                    return null;
                }

                /// <summary>
                /// Null-safe equality: two nulls are equal, one null is not, and otherwise the
                /// first object's Equals decides. For example (null, null) gives true, ("a", null)
                /// gives false, and two boxed 5s give true through Int32.Equals.
                /// </summary>
                public static bool IsObjectsEqual(object o1, object o2)
                {
                    if (o1 != null && o2 == null)
                        return false;
                    if (o1 == null && o2 != null)
                        return false;
                    if (o1 == null)
                        return true;
                    return o1.Equals(o2);
                }

                public object OwnerObj
                {
                    get
                    {
                        return Owner.Obj;
                    }
                }
            }

            /// <summary>
            /// Holder for read-write properties. Equality reads the getter again and compares the
            /// result with the baseline; reset writes the baseline back through the setter.
            /// </summary>
            private class SimplePropValue : PropValueBase
            {
                public SimplePropValue(ObjectState owner, PropertyInfo info, object value)
                    : base(owner, info, value)
                {
                }

                public override bool IsEqual()
                {
                    return PropValueBase.IsObjectsEqual(Info.GetValue(OwnerObj, null), Value);
                }

                public override void Reset(IDesignerHost designerHost)
                {
                    Info.SetValue(OwnerObj, Value, null);
                }
            }

            /// <summary>
            /// Holder for a read-only property whose value is an object with settable properties of
            /// its own. It keeps a nested ObjectState over that object, so comparison and reset
            /// work on the object's properties rather than on its identity.
            /// </summary>
            private class ContentPropValue : PropValueBase
            {
                public ObjectState Properties;

                public ContentPropValue(ObjectState owner, PropertyInfo info, object value)
                    : base(owner, info, value)
                {
                }

                protected override void Init()
                {
                    // The nested state is a plain ObjectState over the captured child, so its
                    // filter keeps every name.
                    Properties = new ObjectState(Value);
                }

                public override bool IsEqual()
                {
                    return Properties.IsEqual();
                }

                public override void Reset(IDesignerHost designerHost)
                {
                    Properties.Reset(designerHost);
                }
            }

            /// <summary>
            /// Holder for read-only collection properties; Items keeps the sequence of elements
            /// seen at capture.
            /// </summary>
            private class EnumerablePropValue : PropValueBase
            {
                public ArrayList Items;

                public EnumerablePropValue(ObjectState owner, PropertyInfo info, object value)
                    : base(owner, info, value)
                {
                }

                protected override void Init()
                {
                    Items = new ArrayList();
                    // Copies the elements, not the collection, so later additions to or removals
                    // from the live collection show up against this list.
                    foreach (object item in (System.Collections.IEnumerable)Value)
                        Items.Add(item);
                }

                /// <summary>
                /// Walks the captured collection object, not a fresh getter result, twice: first to
                /// count it, then to compare elements by reference, position by position. For
                /// example, with a snapshot of [a, b], a live [a, b, c] fails on the count (3
                /// against 2), and a live [b, a] fails at position 0.
                /// </summary>
                public override bool IsEqual()
                {
                    int i = 0;
                    foreach (object item in (System.Collections.IEnumerable)Value)
                        i++;
                    if (i != Items.Count)
                        return false;

                    i = 0;
                    foreach (object item in (System.Collections.IEnumerable)Value)
                    {
                        if (item != Items[i])
                            return false;
                        i++;
                    }
                    return true;
                }

                public override void Reset(IDesignerHost designerHost)
                {
                    // Only IList collections can be restored; any other enumerable is left as it
                    // is.
                    System.Collections.IList list = Value as System.Collections.IList;
                    if (list == null)
                        return;
                    // Elements that are present now but absent from the snapshot are gathered
                    // first, so the list is not changed while it is being enumerated.
                    ArrayList objToDestroy = new ArrayList();
                    foreach (object item in list)
                    {
                        if (!Items.Contains(item))
                            objToDestroy.Add(item);
                    }
                    foreach (object item in objToDestroy)
                    {
                        list.Remove(item);
                        IComponent comp = item as IComponent;
                        // A removed element that is a component is destroyed through the designer
                        // host when one is available; without a host it is only removed from the
                        // list.
                        if (designerHost != null && comp != null)
                        {
                            designerHost.DestroyComponent(comp);
                        }
                    }
                    // Clearing and re-adding restores the snapshot's elements in their original
                    // order, including any that had been removed.
                    list.Clear();
                    for (int i = 0; i < Items.Count; i++)
                    {
                        list.Add(Items[i]);
                    }
                }
            }

            /// <summary>
            /// Holder for read-write Image properties; the images are compared by GraphicsUtils
            /// helpers rather than by reference.
            /// </summary>
            private class ImagePropValue : PropValueBase
            {
                public ImagePropValue(ObjectState owner, PropertyInfo info, object value)
                    : base(owner, info, value)
                {
                }

                public override bool IsEqual()
                {
                    object v = Info.GetValue(OwnerObj, null);
                    // The null cases are settled before any helper is called: both null is equal,
                    // one null is not.
                    if (v == null && Value == null)
                        return true;
                    if (v == null && Value != null)
                        return false;
                    if (v != null && Value == null)
                        return false;
                    // A ToolStripItem owner is compared through the helper that takes the item
                    // itself; any other owner compares the two images directly.
                    ToolStripItem tsi = OwnerObj as ToolStripItem;
                    if (tsi == null)
                        return C1.FenleVel.GraphicsUtils.IsImagesContentEqual((Image)v, (Image)Value, true);
                    return C1.FenleVel.GraphicsUtils.IsImageEqualToolStripItemImage((Image)Value, tsi);
                }

                public override void Reset(IDesignerHost designerHost)
                {
                    Info.SetValue(OwnerObj, Value, null);
                }
            }

            #endregion //** property value classes

            #endregion //** util

            #region ** properties

            public object Obj
            {
                get
                {
                    return _obj;
                }
            }

            /// <summary>
            /// Exposed so that a caller can adjust a holder's baseline Value after capture, as the
            /// PreviewToolBar constructor does.
            /// </summary>
            public ArrayList PropValues
            {
                get
                {
                    return _propValues;
                }
            }

            #endregion

            #region ** Static members
            /// <summary>
            /// Picks a state class from the object's runtime type. The ToolStripItem test comes
            /// last because every class tested before it derives from ToolStripItem. A ToolStrip
            /// gets ToolStripState without item info, and any other object gets a plain ObjectState
            /// that tracks every eligible property.
            /// </summary>
            public static ObjectState Create(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
            {
                if (obj is ToolStrip)
                    return new ToolStripState(obj);
                if (obj is ToolStripMenuItem)
                    return new ToolStripMenuItemState(obj, itemInfo);
                if (obj is ToolStripLabel)
                    return new ToolStripLabelState(obj, itemInfo);
                if (obj is ToolStripTextBox)
                    return new ToolStripTextBoxState(obj, itemInfo);
                if (obj is ToolStripDropDownButton)
                    return new ToolStripDropDownButtonState(obj, itemInfo);
                if (obj is ToolStripSplitButton)
                    return new ToolStripSplitButtonState(obj, itemInfo);
                if (obj is ToolStripButton)
                    return new ToolStripButtonState(obj, itemInfo);
                if (obj is ToolStripItem)
                    return new ToolStripItemState(obj, itemInfo);
                return new ObjectState(obj);
            }
            #endregion
        }
         /// <summary>
         /// State for a ToolStrip that tracks only its Items property, so comparing or resetting a
         /// strip concerns its item list alone.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripState : ObjectState
        {
            #region ** ctors

            public ToolStripState(object obj)
                : base(obj)
            {
            }

            #endregion

            #region ** fill state / unfill state

            protected internal override bool StoreProperty(string propName)
            {
                return propName == "Items";
            }

            #endregion
        }
         /// <summary>
         /// Base state for toolbar items. It leaves Enabled, CheckState, Size, Margin, Tag and
         /// Visible out of tracking, and it also ties equality to whether the item's action is
         /// enabled on the preview control.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripItemState : ObjectState
        {
            #region ** fields
            /// <summary>
            /// Link back to the item's toolbar entry, used by IsEqual to reach the preview control
            /// and the item's action flags.
            /// </summary>
            private PreviewToolBar.ToolStripItemInfo _itemInfo;
            #endregion //** fields

            #region ** ctors

            public ToolStripItemState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj)
            {
                _itemInfo = itemInfo;
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return (propName != "Enabled" &&
                    propName != "CheckState" &&
                    propName != "Size" &&
                    propName != "Margin" &&
                    propName != "Tag" &&
                    propName != "Visible");
            }
            #endregion

            #region ** comparison
            /// <summary>
            /// An item whose action flags share no bit with the control's AvailablePreviewActions
            /// always reports a difference, so it is serialized even when no tracked property
            /// changed. For example, if the item carries the Print flags and
            /// AvailablePreviewActions lacks them, the result is false before any property is
            /// compared.
            /// </summary>
            public override bool IsEqual()
            {
                if ((_itemInfo.ToolBar.PreviewControl.AvailablePreviewActions & _itemInfo.PreviewAction) == 0)
                    return false;
                return base.IsEqual();
            }
            #endregion
        }
         /// <summary>
         /// Menu item state that also leaves out DropDownItems.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripMenuItemState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripMenuItemState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return base.StoreProperty(propName) && propName != "DropDownItems";
            }
            #endregion
        }
         /// <summary>
         /// Button state that also leaves out Checked; the base already excludes CheckState.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripButtonState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripButtonState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return base.StoreProperty(propName) && propName != "CheckState" && propName != "Checked";
            }
            #endregion
        }
         /// <summary>
         /// Split button state that leaves out DropDownItems; the toolbar records the drop-down
         /// items as separate entries.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripSplitButtonState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripSplitButtonState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return base.StoreProperty(propName) && propName != "DropDownItems";
            }
            #endregion
        }
         /// <summary>
         /// Drop-down button state that also leaves out DropDownItems.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripDropDownButtonState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripDropDownButtonState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return base.StoreProperty(propName) && propName != "DropDownItems";
            }
            #endregion
        }
         /// <summary>
         /// Label state that uses the base item filter unchanged, so a label's Text and other
         /// settable properties are tracked.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripLabelState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripLabelState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion
        }
         /// <summary>
         /// Text box state that also leaves out Text and Lines, so typed content never counts as a
         /// change.
         /// </summary>
         [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        internal class ToolStripTextBoxState : ToolStripItemState
        {
            #region ** ctors

            public ToolStripTextBoxState(object obj, PreviewToolBar.ToolStripItemInfo itemInfo)
                : base(obj, itemInfo)
            {
            }

            #endregion

            #region ** fill state / unfill state
            protected internal override bool StoreProperty(string propName)
            {
                return base.StoreProperty(propName) && propName != "Text" && propName != "Lines";
            }

            #endregion
        }
    }
}
