/*
 * Describes the value and reference state of one theme item, or the combined state of several
 * items. Create inspects an item by its runtime kind (container property, plain property or other
 * item) and records its value, the reference it follows and a ThemeValueType. The list overload
 * folds several items into one result and marks with private flags the parts that differ.
 * ToPropState turns the result into a PropState, and GetValueStateInfo picks the image and text
 * for it. Equals and GetHashCode use all recorded fields, including the flags.
 */
using C1.Win.C1Themes;
using System.Collections.Generic;
using System;
using System.Drawing;
using C1.Win.C1Themes.Utils;
using GardeRel.Utils;


namespace GardeRel.Classes
{
    public enum ThemeValueType
    {
        NoValue,            // item has no value
        Error,              // error, can't get value
        Ref,                // value of referenced item
        Const,              // value of item
        Default,            // default value
        DifferentSources,   // value type is different (for child items).
    }

    public class ThemeValueInfo
    {
        object _value;
        ThemeValueType _valueType;

        ThemeItem _ref;
        RefType _refType;

        /// <summary>
        /// NotSameValue and NotSameRef are set only by Create(List&lt;ThemeItem&gt;) when items
        /// disagree. ThemeItem marks a result built by FromThemeItem, that is, from an item that is
        /// neither kind of property.
        /// </summary>
        [Flags]
        enum Flags
        {
            NotSameValue = 0x01,
            NotSameRef = 0x02,
            ThemeItem = 0x04
        }
        Flags _attrs;

        /// <summary>
        /// Shared instance with no value, no reference and RefType.None. The Create overloads build
        /// new instances, so their changes never reach this one.
        /// </summary>
        public static readonly ThemeValueInfo NoValue = new ThemeValueInfo(null, null, ThemeValueType.NoValue, RefType.None);

        /// <summary>
        /// Used by the From* factories, which set fields directly. Unset fields keep their
        /// defaults: null value and ThemeValueType.NoValue, the enum's first member.
        /// </summary>
        ThemeValueInfo()
        {
        }

        public ThemeValueInfo(object value)
        {
            _value = value;
            _ref = null;
            _refType = RefType.None;
            _valueType = ThemeValueType.Const;
        }

        /// <summary>
        /// This overload records RefType.Reference even when r is null.
        /// </summary>
        public ThemeValueInfo(object value, ThemeItem r, ThemeValueType state)
        {
            _value = value;
            _valueType = state;
            _ref = r;
            _refType = RefType.Reference;
        }

        public ThemeValueInfo(object value, ThemeItem r, ThemeValueType state, RefType refType)
        {
            _value = value;
            _valueType = state;
            _ref = r;
            _refType = refType;
        }

        /// <summary>
        /// Values are compared with Utils.IsEqual, while references are compared by object
        /// identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            ThemeValueInfo vi = obj as ThemeValueInfo;
            if (null == vi)
            {
                return false;
            }
            return _valueType == vi._valueType
                && _ref == vi._ref
                && _refType == vi._refType
                && _attrs == vi._attrs
                && C1.Win.C1Themes.Utils.Utils.IsEqual(_value, vi._value);
        }

        /// <summary>
        /// Combines with XOR the same fields that Equals compares; null value or reference
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ((int)_valueType)
                ^ ((int)_refType)
                ^ ((int)_attrs)
                ^ ((null == _value) ? 0 : _value.GetHashCode())
                ^ ((null == _ref) ? 0 : _ref.GetHashCode());
        }

        /// <summary>
        /// DifferentSources is reported as Const, and Error and NoValue both become
        /// ValueSource.NoValue. The reference is stored by its FullName, or null when there is
        /// none.
        /// </summary>
        public PropState ToPropState()
        {
            PropState ps = new PropState();
            ps.Value = _value;
            ps.Ref = null == _ref ? null : _ref.FullName;
            switch (_valueType)
            {
                case ThemeValueType.Const:
                    ps.ValueSource = ValueSource.Const;
                    break;
                case ThemeValueType.Default:
                    ps.ValueSource = ValueSource.Default;
                    break;
                case ThemeValueType.DifferentSources:
                    ps.ValueSource = ValueSource.Const;
                    break;
                case ThemeValueType.NoValue:
                case ThemeValueType.Error:
                    ps.ValueSource = ValueSource.NoValue;
                    break;
                case ThemeValueType.Ref:
                    ps.ValueSource = ValueSource.Ref;
                    break;
            }
            return ps;
        }

        /// <summary>
        /// Both outputs start as null, and Error leaves them that way. For Ref, only Reference and
        /// ParentReference produce output.
        /// </summary>
        public void GetValueStateInfo(out Image img, out string text)
        {
            img = null;
            text = null;

            switch (_valueType)
            {
                case ThemeValueType.Const:
                    img = DesignerData.VSIConst;
                    text = Strings.ThemeValueTypeDesc.Const;
                    break;
                case ThemeValueType.Default:
                    img = DesignerData.VSIDefault;
                    text = Strings.ThemeValueTypeDesc.Default;
                    break;

                case ThemeValueType.DifferentSources:
                    img = DesignerData.VSIDifferentSources;
                    text = Strings.ThemeValueTypeDesc.DifferentSources;
                    break;
                case ThemeValueType.NoValue:
                    // A plain theme item never holds a value itself, so a reference on it is shown
                    // with the ordinary reference image. A property that has a reference but no
                    // value gets the NoValue variants instead. A plain item with RefType.None gets
                    // no image or text.
                    if (ThemeItem)
                    {
                        switch (_refType)
                        {
                            case RefType.Reference:
                                img = DesignerData.VSIReference;
                                text = Strings.ThemeValueTypeDesc.Reference;
                                break;
                            case RefType.ParentReference:
                                img = DesignerData.VSIParentReference;
                                text = Strings.ThemeValueTypeDesc.ParentReference;
                                break;
                        }
                    }
                    else
                    {
                        switch (_refType)
                        {
                            case RefType.Reference:
                                img = DesignerData.VSIReferenceNoValue;
                                text = Strings.ThemeValueTypeDesc.ReferenceNoValue;
                                break;
                            case RefType.ParentReference:
                                img = DesignerData.VSIParentReferenceNoValue;
                                text = Strings.ThemeValueTypeDesc.ParentReferenceNoValue;
                                break;
                            default:
                                img = DesignerData.VSINoValue;
                                text = Strings.ThemeValueTypeDesc.NoValue;
                                break;
                        }
                    }
                    break;
                case ThemeValueType.Ref:
                    switch (_refType)
                    {
                        case RefType.Reference:
                            img = DesignerData.VSIReference;
                            text = Strings.ThemeValueTypeDesc.Reference;
                            break;
                        case RefType.ParentReference:
                            img = DesignerData.VSIParentReference;
                            text = Strings.ThemeValueTypeDesc.ParentReference;
                            break;
                    }
                    break;
                case ThemeValueType.Error:
                    break;
            }
        }

        /// <summary>
        /// Gets whether a value is specified for the item. 
        /// For multiple items returns false if the value is different for at least one item.
        /// </summary>
        public bool HasValue
        {
            get { return SameValue && _valueType != ThemeValueType.NoValue && _valueType != ThemeValueType.Error; }
        }

        /// <summary>
        /// Gets value.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        public ThemeValueType ValueType
        {
            get { return _valueType; }
        }

        /// <summary>
        /// Gets whether a reference is specified for the item. 
        /// For multiple items returns false if the reference is different for at least one item.
        /// </summary>
        public bool HasRef
        {
            get { return SameRef && _refType != RefType.None; }
        }

        /// <summary>
        /// Gets reference specified for the item. 
        /// </summary>
        public ThemeItem Ref
        {
            get { return _ref; }
        }

        /// <summary>
        /// Gets reference type specified for the item. 
        /// </summary>
        public RefType RefType
        {
            get { return _refType; }
        }

        /// <summary>
        /// Gets whether information is the same for all selected items.
        /// </summary>
        public bool SameValue
        {
            get { return 0 == (_attrs & Flags.NotSameValue); }
        }

        /// <summary>
        /// Gets whether information about reference is the same for all selected items.
        /// </summary>
        public bool SameRef
        {
            get { return 0 == (_attrs & Flags.NotSameRef); }
        }

        /// <summary>
        /// The flag comes from the first item passed to Create, because
        /// Create(List&lt;ThemeItem&gt;) builds its result from items[0] and only ever adds the two
        /// NotSame flags.
        /// </summary>
        public bool ThemeItem
        {
            get { return 0 != (_attrs & Flags.ThemeItem); }
        }

        /// <summary>
        /// A plain item carries no value, only its Ref. RefType is Reference when Ref is set and
        /// None otherwise.
        /// </summary>
        static ThemeValueInfo FromThemeItem(ThemeItem themeItem)
        {
            ThemeValueInfo vi = new ThemeValueInfo();
            vi._attrs |= Flags.ThemeItem;
            vi._value = null;
            vi._valueType = ThemeValueType.NoValue;

            vi._ref = themeItem.Ref;

            vi._refType = null == vi._ref ? RefType.None : RefType.Reference;
            return vi;
        }

        /// <summary>
        /// The reference is recorded even when the property has no value. A value set on the
        /// property gives Const. Without its own value, the property gives Ref when a reference
        /// exists and Default otherwise; for example, a property that takes its value from a
        /// referenced item is Ref.
        /// </summary>
        static ThemeValueInfo FromThemeProp(ThemePropBase tp)
        {
            ThemeValueInfo vi = new ThemeValueInfo();
            RefInfo refInfo = tp.GetReference();
            vi._ref = refInfo.Reference;
            vi._refType = refInfo.Type;

            if (!tp.HasValue)
            {
                vi._valueType = ThemeValueType.NoValue;
                return vi;
            }

            vi._value = tp.Value;

            if (tp.IsValueConst)
            {
                vi._valueType = ThemeValueType.Const;
            }
            else
            {
                if (null != refInfo.Reference)
                {
                    vi._valueType = ThemeValueType.Ref;
                }
                else
                {
                    vi._valueType = ThemeValueType.Default;
                }
            }
            return vi;
        }

        /// <summary>
        /// The value type comes from the children, each evaluated through Create, so nested
        /// containers recurse. If all children agree, that shared type is used; the first mismatch
        /// gives DifferentSources and stops the scan. For example, children Const, Const, Ref give
        /// DifferentSources. A container without children is Const.
        /// </summary>
        static ThemeValueInfo FromThemeContainerProp(ThemeContainerProp cp)
        {
            ThemeValueInfo vi = new ThemeValueInfo();
            RefInfo refInfo = cp.GetReference();
            vi._ref = refInfo.Reference;
            vi._refType = refInfo.Type;

            if (!cp.HasValue)
            {
                vi._valueType = ThemeValueType.NoValue;
                return vi; 
            }
            vi._value = cp.Value;

            if (cp.HasChildren)
            {
                vi._valueType = Create(cp.Children[0])._valueType;

                for (int i = 1; i < cp.Children.Count; ++i)
                {
                    ThemeValueInfo v = Create(cp.Children[i]);
                    if (vi._valueType != v._valueType)
                    {
                        vi._valueType = ThemeValueType.DifferentSources;
                        break;
                    }
                }
            }
            else
            {
                vi._valueType = ThemeValueType.Const;
            }
            return vi;
        }

        public static ThemeValueInfo Create(ThemeItem themeItem)
        {
            // ThemeContainerProp is tested before ThemePropBase, so an item matching both is
            // handled as a container.
            if (themeItem is ThemeContainerProp)
            {
                return FromThemeContainerProp((ThemeContainerProp)themeItem);
            }
            if (themeItem is ThemePropBase)
            {
                return FromThemeProp((ThemePropBase)themeItem);
            }
            return FromThemeItem(themeItem);
        }

        /// <summary>
        /// Needs at least one item, since items[0] is read first. Each further item is compared
        /// with the result, for value and for reference separately. Once a part differs, it is
        /// cleared, flagged and no longer compared. Example: three items with value 5 and
        /// references A, A, B keep value 5 but end with no reference and NotSameRef set, so
        /// HasValue is true and HasRef is false.
        /// </summary>
        public static ThemeValueInfo Create(List<ThemeItem> items)
        {
            ThemeValueInfo res = Create(items[0]);
            if (items.Count == 1)
            {
                return res;
            }
            for (int i = 1; i < items.Count; ++i)
            {
                ThemeValueInfo newVI = Create(items[i]);
                if (res.SameValue)
                {
                    if (res._valueType != newVI._valueType
                        || !C1.Win.C1Themes.Utils.Utils.IsEqual(res._value, newVI._value))
                    {
                        // With the value cleared and the type set to NoValue, HasValue becomes
                        // false and ToPropState reports NoValue.
                        res._attrs |= Flags.NotSameValue;
                        res._value = null;
                        res._valueType = ThemeValueType.NoValue;
                    }
                }
                if (res.SameRef)
                {
                    if (res._refType != newVI._refType || res.Ref != newVI.Ref)
                    {
                        res._attrs |= Flags.NotSameRef;
                        res._ref = null;
                        res._refType = RefType.None;
                    }
                }
            }
            return res;
        }
    } 
}
