/*
 * Summarizes the value state of one theme item, or of several selected items together, for display
 * in the designer. The state covers the value, its source kind (ThemeValueType), the referenced
 * item and the kind of reference (RefType), plus flags for mixed selections. Create picks a
 * builder by runtime type: container props, other props, or plain items. The list overload folds
 * many items into one result and clears the value or the reference where the items disagree.
 * ToPropState and GetValueStateInfo then map the state to a PropState and to an icon and text from
 * DesignerData and Strings.
 */
using System;
using C1.Win.Themes;
using System.Drawing;
using C1.Win.Themes.Utils;
using System.Collections.Generic;

namespace GardeRel.Classes
{
  public class ThemeValueInfo
  {
    #region Construction
    /// <summary>
    /// Shared instance with no value and no reference. Its private fields are set only by
    /// constructors and the private builders, so it cannot change after creation.
    /// </summary>
    public static readonly ThemeValueInfo NoValue = new ThemeValueInfo(null, null, ThemeValueType.NoValue, RefType.None);

    private ThemeValueInfo()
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
    /// Always records RefType.Inherited; the four-argument constructor takes another kind.
    /// </summary>
    public ThemeValueInfo(object value, ThemeItem r, ThemeValueType state)
    {
      _value = value;
      _valueType = state;
      _ref = r;
      _refType = RefType.Inherited;
    }

    public ThemeValueInfo(object value, ThemeItem r, ThemeValueType state, RefType refType)
    {
      _value = value;
      _valueType = state;
      _ref = r;
      _refType = refType;
    }
    #endregion

    #region Flags
    /// <summary>
    /// Bits kept in _attrs: Create(List) sets NotSameValue or NotSameRef when selected items
    /// disagree, and FromThemeItem sets ThemeItem for items that are not props.
    /// </summary>
    [Flags]
    private enum Flags
    {
      NotSameValue = 0x01,
      NotSameRef = 0x02,
      ThemeItem = 0x04
    }
    #endregion

    #region Equals and GetHashCode
    public override bool Equals(object obj)
    {
      ThemeValueInfo other = obj as ThemeValueInfo;
      if (other == null)
        return false;
      return
        _valueType == other._valueType &&
        _ref == other._ref &&
        _refType == other._refType &&
        _attrs == other._attrs &&
        C1.Win.Themes.Utils.Utils.IsEqual(_value, other._value);
    }

    /// <summary>
    /// Combines the same fields that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
      return (int)_valueType ^ (int)_refType ^ (int)_attrs ^
        (_value == null ? 0 : _value.GetHashCode()) ^
        (_ref == null ? 0 : _ref.GetHashCode());
    }
    #endregion

    #region Methods
    /// <summary>
    /// DifferentSources is reported as Const, and NoValue and Error are both reported as None; Ref
    /// carries the referenced item's FullName.
    /// </summary>
    public PropState ToPropState()
    {
      PropState res = new PropState();
      res.Value = _value;
      res.Ref = (_ref == null) ? null : _ref.FullName;
      
      switch (_valueType)
      {
        case ThemeValueType.Const:
        case ThemeValueType.DifferentSources:
          res.ValueSource = ValueSource.Const;
          break;
        case ThemeValueType.Default:
          res.ValueSource = ValueSource.Default;
          break;
        case ThemeValueType.NoValue:
        case ThemeValueType.Error:
          res.ValueSource = ValueSource.None;
          break;
        case ThemeValueType.Ref:
          res.ValueSource = ValueSource.Ref;
          break;
      }
      return res;
    }

    /// <summary>
    /// Both outputs stay null for Error and for reference kinds that no case lists, so callers must
    /// accept null.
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
          // A plain item never has a value, so it is shown only by its reference. For a prop,
          // NoValue means its value is missing, and it is shown with or without the reference.
          if (ThemeItem)
          {
            switch(_refType)
            {
              case RefType.Inherited:
                img = DesignerData.VSIReference;
                text = Strings.ThemeValueTypeDesc.Reference;
                break;
              case RefType.ParentItem:
                img = DesignerData.VSIParentReference;
                text = Strings.ThemeValueTypeDesc.ParentReference;
                break;
            }
          }
          else
          {
            switch (_refType)
            {
              case RefType.Inherited:
                img = DesignerData.VSIReferenceNoValue;
                text = Strings.ThemeValueTypeDesc.ReferenceNoValue;
                break;
              case RefType.ParentItem:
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
            case RefType.Inherited:
              img = DesignerData.VSIReference;
              text = Strings.ThemeValueTypeDesc.Reference;
              break;
            case RefType.ParentItem:
              img = DesignerData.VSIParentReference;
              text = Strings.ThemeValueTypeDesc.ParentReference;
              break;
          }
          break;
        case ThemeValueType.Error:
          break;
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// False for a mixed selection, whose value Create(List) has cleared.
    /// </summary>
    public bool HasValue
    {
      get { return SameValue && (_valueType != ThemeValueType.NoValue) && (_valueType != ThemeValueType.Error); }
    }

    public object Value
    {
      get { return _value; }
    }

    public ThemeValueType ValueType
    {
      get { return _valueType; }
    }

    public bool HasRef
    {
      // Likewise false when the selected items have differing references or none.
      get { return SameRef && (_refType != RefType.None); }
    }

    public ThemeItem Ref
    {
      get { return _ref; }
    }

    public RefType RefType
    {
      get { return _refType; }
    }

    public bool SameValue
    {
      get { return (_attrs & Flags.NotSameValue) == 0; }
    }

    public bool SameRef
    {
      get { return (_attrs & Flags.NotSameRef) == 0; }
    }

    public bool ThemeItem
    {
      get { return (_attrs & Flags.ThemeItem) != 0; }
    }
    #endregion

    #region Static members
    /// <summary>
    /// Plain items carry no value; the reference is the item's Ref and counts as Inherited when
    /// present.
    /// </summary>
    private static ThemeValueInfo FromThemeItem(ThemeItem themeItem)
    {
      ThemeValueInfo res = new ThemeValueInfo();
      res._attrs |= Flags.ThemeItem;
      res._value = null;
      res._valueType = ThemeValueType.NoValue;
      res._ref = themeItem.Ref;
      res._refType = (res._ref == null) ? RefType.None : RefType.Inherited;
      return res;
    }

    /// <summary>
    /// Example: a prop with a const value gives Const whatever its reference. A non-const value
    /// gives Ref when a reference exists, else Default. No value gives NoValue but keeps the
    /// reference.
    /// </summary>
    private static ThemeValueInfo FromThemeProp(ThemePropBase tp)
    {
      ThemeValueInfo res = new ThemeValueInfo();
      var r = tp.GetReference();
      res._ref = r.Reference;
      res._refType = r.Type;
      if (!tp.HasValue)
      {
        res._valueType = ThemeValueType.NoValue;
        return res;
      }
      res._value = tp.Value;
      if (tp.IsValueConst)
        res._valueType = ThemeValueType.Const;
      else
      {
        if (r.Reference != null)
          res._valueType = ThemeValueType.Ref;
        else
          res._valueType = ThemeValueType.Default;
      }
      return res;
    }

    /// <summary>
    /// A container with children takes the children's common ValueType, or DifferentSources at the
    /// first mismatch. Example: children Const, Ref, Const stop at the second child with
    /// DifferentSources. Without children the container is Const.
    /// </summary>
    private static ThemeValueInfo FromThemeContainerProp(ThemeContainerProp cp)
    { 
      ThemeValueInfo res = new ThemeValueInfo();
      var r = cp.GetReference();
      res._ref = r.Reference;
      res._refType = r.Type;
      if (!cp.HasValue)
      {
        res._valueType = ThemeValueType.NoValue;
        return res;
      }
      res._value = cp.Value;
      if (cp.HasChildren)
      {
        res._valueType = Create(cp.Children[0])._valueType;
        for (int i = 1; i < cp.Children.Count; i++)
        {
          ThemeValueInfo tvi_item = Create(cp.Children[i]);
          if (res._valueType != tvi_item._valueType)
          {
            res._valueType = ThemeValueType.DifferentSources;
            break;
          }
        }
      }
      else
        res._valueType = ThemeValueType.Const;
      return res;
    }

    /// <summary>
    /// ThemeContainerProp is tested first, so it takes the children path even if it is also a
    /// ThemePropBase.
    /// </summary>
    public static ThemeValueInfo Create(ThemeItem themeItem)
    {
      if (themeItem is ThemeContainerProp)
        return FromThemeContainerProp(themeItem as ThemeContainerProp);
      if (themeItem is ThemePropBase)
        return FromThemeProp(themeItem as ThemePropBase);

      return FromThemeItem(themeItem);
    }

    /// <summary>
    /// items must not be empty, since items[0] is read first. Each further item is compared with
    /// the running result. The first mismatch in value clears and flags the value, and later items
    /// are no longer compared for that part; references are handled the same way. Example: Const 5
    /// and Const 7 give NoValue with NotSameValue, while a shared reference stays.
    /// </summary>
    public static ThemeValueInfo Create(List<ThemeItem> items)
    {
      ThemeValueInfo res = Create(items[0]);
      if (items.Count == 1)
        return res;
      
      for (int i = 1; i < items.Count; i++)
      {
        ThemeValueInfo item = Create(items[i]);
        if (res.SameValue)
        {
          if (res._valueType != item._valueType || !C1.Win.Themes.Utils.Utils.IsEqual(res._value, item._value))
          {
            res._attrs |= Flags.NotSameValue;
            res._value = null;
            res._valueType = ThemeValueType.NoValue;
          }
        }
        if (res.SameRef)
        {
          if (res._refType != item._refType || res.Ref != item.Ref)
          {
            res._attrs |= Flags.NotSameRef;
            res._ref = null;
            res._refType = RefType.None;
          }
        }
      }
      return res;
    }
    #endregion

    #region Fields
    private object _value;
    private ThemeValueType _valueType;
    private ThemeItem _ref;
    private RefType _refType;
    private Flags _attrs;
    #endregion
  }
}
