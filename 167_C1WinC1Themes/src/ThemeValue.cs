/*
 * Holds typed theme property values and standalone theme values that carry either a constant or a
 * reference to another property. ThemeProp<T> resolves its value from its own constant first, then
 * from its reference, then from a default. ThemeContainerProp reports value state by combining the
 * states of all its children. ThemeValue<T> keeps one of three states (empty, reference or
 * constant); its ReplaceReference returns new instances rather than editing the receiver. When a
 * reference is followed, a ValueConverter turns the referenced property's value into the target
 * type, for example a background into a color.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;
using System.Drawing.Design;

namespace C1.Win.C1Themes
{
	#region class ThemeProp
	/// <summary>
	/// The ThemeProp{T} class is the base class for all property classes that are used in the theming infrastructure.
	/// </summary>
	/// <typeparam name="T">Parametr.</typeparam>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeProp<T> : ThemePropBase
	{
		///////////////////////////////////////////////////////////////////////

		#region internal / protected

		/// <summary>
		/// Flag which indicates that the property holds its own value.
		/// </summary>
		private const byte c_flgHasValue = 2;
		/// <summary>
		/// Meaningful only while c_flgHasValue is set; when the flag is clear, reads fall through
		/// to the reference and then to the default value.
		/// </summary>
		protected T m_Value;

		#endregion

		#region internal / protected - override methods

		/// <summary>
		/// Clears the own constant before the base reset, so after deserialization the property
		/// reads through its reference or default until a value is read in.
		/// </summary>
		protected override void SerializeReset()
		{
			SetFlag(c_flgHasValue, false);
			m_Value = default(T);

			base.SerializeReset();
		}

		/// <summary>
		/// Goes through TryGetValue, so the untyped value uses the same fallback chain as the typed
		/// one and throws when no source yields a value.
		/// </summary>
		protected override object GetValue()
		{
			T value;
			if (!TryGetValue(out value))
				throw new ThemePropValueNotSpecifiedException(this);
			return value;
		}

		/// <summary>
		/// A null value (as Utils.IsNull judges it) is stored as default(T), but the flag is still
		/// set. An assignment of null therefore counts as an own constant, and IsValueConst becomes
		/// true. A value of another type fails the cast with InvalidCastException.
		/// </summary>
		protected override void SetValue(object value)
		{
			if (Utils.Utils.IsNull(value))
				m_Value = default(T);
			else
				m_Value = (T)value;
			SetFlag(c_flgHasValue, true);
		}

		/// <summary>
		/// Hook used by AssignValueFrom; the base returns the same instance, so a reference-type
		/// value is shared between source and copy unless a subclass overrides this.
		/// </summary>
		protected virtual T CloneValue(T value)
		{
			return value;
		}

		#endregion

		///////////////////////////////////////////////////////////////////////

		#region public - methods

		public override void MakeEmpty()
		{
			// Drops the own constant so that, after the base reset, the property no longer reports
			// IsValueConst.
			SetFlag(c_flgHasValue, false);
			m_Value = default(T);

			base.MakeEmpty();
		}

		/// <summary>
		/// Resolution order: own constant, then the reference's value if the reference exists and
		/// has one, then the default. Example: with no own value and a reference to a property
		/// holding a value, the result is that value passed through ConvertReferenceValue. If none
		/// applies, value is default(T) and the result is false.
		/// </summary>
		public bool TryGetValue(out T value)
		{
			if (GetFlag(c_flgHasValue))
			{
				value = m_Value;
				return true;
			}
			RefInfo info = GetReference();
			if (info.Reference != null && info.Reference.HasValue)
			{
				value = (T)ConvertReferenceValue(info.Reference.Value);
				return true;
			}
			DefaultValue defaultValue = GetDefaultValue();
			if (defaultValue.HasValue)
			{
				value = (T)defaultValue.Value;
				return true;
			}
			value = default(T);
			return false;
		}

		/// <summary>
		/// Copy property values from source property.
		/// Properties must have the same type.
		/// </summary>
		/// <param name="source">The source theme item.</param>
		public override void AssignValueFrom(ThemeItem source)
		{
			// The base part is copied first; the typed part is copied only from a ThemeProp of the
			// same T. The flag is copied even when false, and the stored value comes along through
			// CloneValue in either case.
			base.AssignValueFrom(source);
			ThemeProp<T> sp = source as ThemeProp<T>;
			if (sp == null)
				return;
			SetFlag(c_flgHasValue, sp.GetFlag(c_flgHasValue));
			m_Value = CloneValue(sp.m_Value);
		}

		/// <summary>
		/// Return reference from property value (if property value is reference). This methods also checks the subitems for references.
		/// </summary>
		/// <param name="directReferencesOnly">Return only direct references, not the referenced by child items.
		/// Directs reference is one which directly setups item's properties or its subitem properties value.</param>
		/// <returns>Reference or null.</returns>
		public override IList<ThemeItem> GetReferences(bool directReferencesOnly)
		{
			// When the value comes from a reference, the base handles it. When it is a constant,
			// only a value implementing IThemeItemRefOwner can yield references. Any other
			// constant gives null rather than an empty list, and directReferencesOnly plays no
			// part in that branch.
			if (!IsValueConst)
				return base.GetReferences(directReferencesOnly);
			IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
			if (owner == null)
				return null;
			List<ThemeItem> refs = new List<ThemeItem>();
			owner.GetReferences(refs);
			return refs;
		}

		/// <summary>
		/// Replace reference.
		/// </summary>
		/// <param name="oldRef">Old reference.</param>
		/// <param name="newRef">New reference.</param>
		public override void ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			// if Ref references oldRef
			if (Ref == oldRef)
			{
				// When the reference is removed, the value it supplied is frozen into an own
				// constant, so the resolved value does not change. References nested in that value
				// are replaced as well, and assigning Value sets the own-value flag. If the old
				// property had no value, the property only loses its reference.
				if (newRef == null)
				{
					Ref = null;
					if (((ThemePropBase)oldRef).HasValue)
					{
						T value = (T)ConvertReferenceValue(((ThemePropBase)oldRef).Value);
						// if this ref value is ThemeItem object, replace ref to that item too
						IThemeItemRefOwner owner = value as IThemeItemRefOwner;
						if (owner != null)
							value = (T)owner.ReplaceReference(oldRef, newRef);
						Value = value;
					}
				}
				else
					Ref = (ThemePropBase)newRef;
			}
			// if Value references oldRef
			else if (IsValueConst)
			{
				// The property holds a constant, so only references nested inside that constant
				// can match oldRef; they are replaced in place.
				IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
				if (owner != null)
					m_Value = (T)owner.ReplaceReference(oldRef, newRef);
			}
		}

		/// <summary>
		/// Return is the state of this item equal to state of other item.
		/// </summary>
		/// <param name="ti"></param>
		/// <returns></returns>
		public override bool IsStateEqual(ThemeItem ti)
		{
			// Both must be ThemeProp of the same T. Two constants compare by value (nested owners
			// by their own state). A constant against a non-constant is unequal. Two non-constants
			// compare by reference path.
			ThemeProp<T> v = ti as ThemeProp<T>;
			// if ThemeProp<T> instance
			if (v == null)
				return false;
			// if both has only const values
			if (IsValueConst && v.IsValueConst)
			{
				IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
				if (owner != null)
					return owner.IsStateEqual(v.m_Value);
				return Utils.Utils.IsEqual(m_Value, v.m_Value);
			}
			// if one of them has const value
			else if (IsValueConst || v.IsValueConst)
			{
				return false;
			}
			// if has values with path
			else
			{
				// Also covers properties with no reference at all, which IsRefPathEqual receives
				// as null.
				return Utils.Utils.IsRefPathEqual(Ref, v.Ref);
			}
		}

		#endregion

		#region public - properties

		/// <summary>
		/// Gets or sets the value of this theme item.
		/// </summary>
		public T Value
		{
			get
			{
				return (T)GetValue();
			}
			set
			{
				SetValue(value);
			}
		}

		#endregion

		#region public - public - override properties

		public override bool IsValueConst
		{
			get
			{
				// True whenever the own-value flag is set, even if the stored value is default(T)
				// because null was assigned.
				return GetFlag(c_flgHasValue);
			}
		}

		#endregion
	}

	#endregion

	#region class ThemeContainerProp

	/// <summary>
	/// State of the ThemeContainerProp (or ThemeItem) object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ContainerPropState : ItemState
	{
		/// <summary>
		/// Children states.
		/// </summary>
		public List<ItemState> Children = new List<ItemState>();

		#region overriden methods

		/// <summary>
		/// Do instances equal.
		/// </summary>
		/// <param name="value">Instance to which need to compare.</param>
		/// <returns>true if instances equal.</returns>
		public override bool Compare(ItemState value)
		{
			// Child states are compared pairwise by position, so the same children in another
			// order compare unequal.
			ContainerPropState o = value as ContainerPropState;
			if (null == o)
				return false;

			//compare base info
			if (Ref != o.Ref || Children.Count != o.Children.Count)
				return false;

			//compare children
			for (int i = 0; i < Children.Count; i++)
				if (!Children[i].Compare(o.Children[i]))
					return false;

			return true;
		}

		#endregion
	}

	/// <summary>
	/// Class of the ThemeContainerProp property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeContainerProp : ThemePropBase
	{
		#region classes overrides

		/// <summary>
		/// Copy property values from source property.
		/// Properties must have the same type.
		/// </summary>
		/// <param name="source">The source theme item.</param>
		public override void AssignValueFrom(ThemeItem source)
		{
			base.AssignValueFrom(source);
			ThemeContainerProp ssp = source as ThemeContainerProp;
			if (ssp == null)
				return;

			// Children are copied by index only when both sides have the same number of children;
			// otherwise only the base part is copied.
			if (HasChildren && ssp.HasChildren && Children.Count == ssp.Children.Count)
				for (int i = 0; i < Children.Count; i++)
					Children[i].AssignValueFrom(ssp.Children[i]);
		}

		public override void MakeEmpty()
		{
			// Children are emptied before the base reset, so the container's own state is cleared
			// last.
			if (HasChildren)
				foreach (ThemeItem ti in Children)
					((ThemePropBase)ti).MakeEmpty();
			base.MakeEmpty();
		}

		public override bool IsStateEqual(ThemeItem ti)
		{
			ThemeContainerProp tcp = ti as ThemeContainerProp;
			if (tcp == null)
				return false;
			// The base state must match before the children are compared, pairwise by index.
			if (!base.IsStateEqual(ti))
				return false;
			if (!HasChildren)
				return true;
			for (int i = 0; i < Children.Count; i++)
			{
				if (!Children[i].IsStateEqual(tcp.Children[i]))
					return false;
			}
			return true;
		}

		public override ThemeItemAttrs Attrs
		{
			get
			{
				// Container properties report InitChildren as their only attribute.
				return ThemeItemAttrs.InitChildren;
			}
		}

		#endregion

		#region public - override properties

		public override bool HasValue
		{
			get
			{
				// A container without children counts as having no value; otherwise every child
				// must have one. Example: with three children, one of them unset, the result is
				// false.
				if (!HasChildren)
					return false;
				foreach (ThemeItem pb in Children)
					if (!((ThemePropBase)pb).HasValue)
						return false;
				return true;
			}
		}

		public override bool IsValueConst
		{
			get
			{
				// True only when every child holds an own constant; a childless container is not
				// constant.
				if (!HasChildren)
					return false;
				foreach (ThemeItem pb in Children)
					if (!((ThemePropBase)pb).IsValueConst)
						return false;
				return true;
			}
		}

		public override bool IsValueDefault
		{
			get
			{
				// Same all-children rule as IsValueConst, applied to each child's IsValueDefault.
				if (!HasChildren)
					return false;
				foreach (ThemeItem pb in Children)
					if (!((ThemePropBase)pb).IsValueDefault)
						return false;
				return true;
			}
		}

		public override bool IsEmpty
		{
			get
			{
				// A reference makes the container non-empty whatever its children hold; without
				// one, every child must be empty.
				if (Ref != null)
					return false;
				if (!HasChildren)
					return false;
				foreach (ThemeItem pb in Children)
					if (!((ThemePropBase)pb).IsEmpty)
						return false;
				return true;
			}
		}

		#endregion
	}
	#endregion

	#region ThemeValues

	#region exceptions

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeValueNotSpecifiedException : Exception
	{
		/// <summary>
		/// The theme value whose Value getter found neither a constant nor a resolvable reference.
		/// </summary>
		private object _themeValue;
		public ThemeValueNotSpecifiedException(object themeValue)
			: base(Strings.C1Theme.ThemeValueNotSpecified)
		{
			_themeValue = themeValue;
		}

		public object ThemeValue
		{
			get
			{
				return _themeValue;
			}
		}
	}

	#endregion

	#region ThemeValueBase
	/// <summary>
	/// The ThemeValueBase class is the base class for all theme value classes that are used in the theming infrastructure.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeValueBase : C1.Win.C1Themes.Serialization.ISerializable, C1.Win.C1Themes.Serialization.ISerializableAsString
	{
		///////////////////////////////////////////////////////////////////////

		#region public - methods

		protected ThemeValueBase()
		{
		}

		/// <summary>
		/// Two nulls count as equal and one null as unequal; otherwise the comparison defers to the
		/// instance's Equals.
		/// </summary>
		public static bool IsEqual(ThemeValueBase v1, ThemeValueBase v2)
		{
			if (v1 == null && v2 == null)
				return true;
			if (v1 == null || v2 == null)
				return false;
			return v1.Equals(v2);
		}

		#endregion

		#region serialization

		/// <summary>
		/// The serialization hooks below are reached through the explicit ISerializable and
		/// ISerializableAsString implementations further down.
		/// </summary>
		protected abstract void SerializeReset();

		protected virtual void SerializeAfterDeserialization(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
		}

		protected abstract void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName);

		protected abstract void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer);

		public abstract string SerializeToString(C1.Win.C1Themes.Serialization.Serializer serializer);

		public abstract void SerializeFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value);

		#endregion

		#region abstracts, virtuals, overrides

		protected abstract object GetValue();

		/// <summary>
		/// CreateInstance must return an instance in the empty state; ReplaceReference fills its
		/// fields directly.
		/// </summary>
		protected abstract ThemeValueBase CreateInstance();
		protected abstract ThemeValueBase EmptyInstance { get; }

		public abstract bool ContainsReference(ThemeItem r);
		public abstract void GetReferences(List<ThemeItem> references);
		/// <summary>
		/// Implementations return a replacement instance, or the receiver itself when nothing
		/// changes, instead of modifying the receiver.
		/// </summary>
		public abstract ThemeValueBase ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

		public abstract bool IsStateEqual(ThemeValueBase obj);

		#endregion

		///////////////////////////////////////////////////////////////////////

		#region public properties

		public object Value
		{
			get
			{
				return GetValue();
			}
		}

		public abstract ValueConverter Converter { get; }
		public abstract bool HasValue { get; }
		public abstract bool IsValueConst { get; }
		public abstract bool IsEmpty { get; }
		public abstract ThemePropBase Ref { get; }

		#endregion

		#region ISerializable Members

		void C1.Win.C1Themes.Serialization.ISerializable.Reset()
		{
			SerializeReset();
		}

		void C1.Win.C1Themes.Serialization.ISerializable.ReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void C1.Win.C1Themes.Serialization.ISerializable.Write(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		void C1.Win.C1Themes.Serialization.ISerializable.AfterDeserialization(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			SerializeAfterDeserialization(serializer);
		}

		#endregion

		#region ISerializableAsString members

		string C1Themes.Serialization.ISerializableAsString.ToString(C1Themes.Serialization.Serializer serializer)
		{
			return SerializeToString(serializer);
		}

		void C1Themes.Serialization.ISerializableAsString.FromString(C1Themes.Serialization.Serializer serializer, string value)
		{
			SerializeFromString(serializer, value);
		}

		#endregion
	}

	#endregion

	#region generic ThemeValue<T>
	/// <summary>
	/// The ThemeValue{T} class is an generic theme value class that are used in the theming infrastructure.
	/// </summary>
	/// <typeparam name="T">Generic type.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeValue<T> : ThemeValueBase
	{
		#region private/protected fields

		/// <summary>
		/// State triple: _ref set means a reference, _isValueConst set means a constant in m_Value,
		/// and neither means empty. The code in this class that sets one of them clears the other.
		/// </summary>
		private ThemePropBase _ref;
		private bool _isValueConst;
		protected T m_Value;

		/// <summary>
		/// Element names used in the serialized form; the value name is protected because
		/// subclasses write it in SerializeWriteValue.
		/// </summary>
		private const string c_propRef = "Ref";
		protected const string c_propValue = "Value";

		#endregion

		///////////////////////////////////////////////////////////////////////

		#region protected methods

		public abstract T SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer);
		public abstract void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer);

		protected ThemeValue()
		{
		}

		/// <summary>
		/// Creates a constant; a null or default value still counts as constant.
		/// </summary>
		public ThemeValue(T value)
		{
			_isValueConst = true;
			m_Value = value;
		}

		/// <summary>
		/// Creates a reference-based value; passing null gives the empty state.
		/// </summary>
		public ThemeValue(ThemePropBase r)
		{
			_ref = r;
		}
		#endregion

		#region protected overrides

		protected override void SerializeReset()
		{
			_ref = null;
			_isValueConst = false;
			m_Value = default(T);
		}

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propRef:
					// The reference arrives through the callback rather than as a return value;
					// the callback also discards any constant read earlier, so the last element
					// read wins.
					serializer.ReadRef(delegate(C1.Win.C1Themes.Serialization.Serializer s, object r)
					{
						_ref = (ThemePropBase)r;
						_isValueConst = false;
						m_Value = default(T);
					});
					break;
				case c_propValue:
					// Reading a constant drops any reference read earlier in the same element.
					m_Value = SerializeReadValue(serializer);
					_isValueConst = true;
					_ref = null;
					break;
				default:
					// Unknown elements are skipped so the reader stays positioned on the next
					// element.
					serializer.SkipCurrentElement();
					break;
			}
		}

		/// <summary>
		/// A reference takes priority over a constant; an empty value writes nothing at all.
		/// </summary>
		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (_ref != null)
			{
				serializer.WriteRefProp(c_propRef, _ref);
			}
			else if (_isValueConst)
			{
				SerializeWriteValue(serializer);
			}
		}

		/// <summary>
		/// Only constants have a string form; references and empty values give null. Types that do
		/// not override SerializeValueToString, such as the blend values, also give null.
		/// </summary>
		public override string SerializeToString(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (_isValueConst)
				return SerializeValueToString(serializer, m_Value);
			return null;
		}

		/// <summary>
		/// Parsing a string always produces a constant and drops any reference.
		/// </summary>
		public override void SerializeFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			_ref = null;
			_isValueConst = true;
			m_Value = SerializeValueFromString(serializer, value);
		}


		public virtual T SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			return default(T);
		}

		public virtual string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, T value)
		{
			return null;
		}

		/// <summary>
		/// Example: a ThemeColorValue referring to a background property receives a
		/// ThemeBackground, which VcColor turns into its solid color or Transparent.
		/// </summary>
		protected virtual T ConvertReferenceValue(object value)
		{
			return (T)Converter.ConvertFrom(value);
		}

		protected override object GetValue()
		{
			return Value;
		}

		/// <summary>
		/// Matches the direct reference, or a reference nested inside a constant that implements
		/// IThemeItemRefOwner.
		/// </summary>
		public override bool ContainsReference(ThemeItem r)
		{
			if (_ref == r)
				return true;
			if (IsValueConst)
			{
				IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
				if (owner != null)
					return owner.ContainsReference(r);
			}
			return false;
		}

		/// <summary>
		/// Appends to the caller's list. A direct reference is added alone; nested references are
		/// collected only from a constant owner.
		/// </summary>
		public override void GetReferences(List<ThemeItem> references)
		{
			if (_ref != null)
			{
				references.Add(_ref);
				return;
			}
			if (!IsValueConst)
				return;
			IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
			if (owner == null)
				return;
			owner.GetReferences(references);
		}

		/// <summary>
		/// Leaves the receiver unchanged and returns the value that should replace it, or this when
		/// oldRef is not involved.
		/// </summary>
		public override ThemeValueBase ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (_ref == oldRef)
			{
				if (newRef == null)
				{
					// With no value to freeze, the shared Empty instance is returned; otherwise
					// the old reference's value is converted and turned into a constant copy.
					if (!((ThemePropBase)oldRef).HasValue)
						return EmptyInstance;
					T value = ConvertReferenceValue(((ThemePropBase)oldRef).Value);
					// if value is ThemeItem set referenece to that item too
					IThemeItemRefOwner owner = value as IThemeItemRefOwner;
					if (owner != null)
						value = (T)owner.ReplaceReference(oldRef, newRef);
					ThemeValue<T> res = (ThemeValue<T>)CreateInstance();
					res.m_Value = value;
					res._isValueConst = true;
					return res;
				}
				else
				{
					ThemeValue<T> res = (ThemeValue<T>)CreateInstance();
					res._ref = (ThemePropBase)newRef;
					return res;
				}
			}
			// else if value references to oldRef
			else if (IsValueConst)
			{
				IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
				// ContainsReference is checked first so that a new instance is created only when
				// the nested value really refers to oldRef.
				if (owner != null && owner.ContainsReference(oldRef))
				{
					ThemeValue<T> res = (ThemeValue<T>)CreateInstance();
					res.m_Value = (T)owner.ReplaceReference(oldRef, newRef);
					res._isValueConst = true;
					return res;
				}
			}
			return this;
		}

		/// <summary>
		/// Structural equality over all three state fields. It agrees with GetHashCode, which
		/// hashes the constant or the reference; two empty values are equal and both hash to 0.
		/// </summary>
		public override bool Equals(object obj)
		{
			ThemeValue<T> tv = obj as ThemeValue<T>;
			return (tv != null && _ref == tv._ref && _isValueConst == tv._isValueConst && Utils.Utils.IsEqual(m_Value, tv.m_Value));
		}

		public override int GetHashCode()
		{
			if (_isValueConst)
			{
				if (m_Value != null)
					return m_Value.GetHashCode();
				else
					return 0;
			}
			else if (_ref != null)
				return _ref.GetHashCode();
			else
				return 0;
		}

		/// <summary>
		/// A constant is returned even when it is default(T). A missing reference, or one without a
		/// value, gives false; otherwise the referenced value is converted.
		/// </summary>
		public bool TryGetValue(out T value)
		{
			if (_isValueConst)
			{
				value = m_Value;
				return true;
			}
			if (_ref == null || !_ref.HasValue)
			{
				value = default(T);
				return false;
			}
			value = ConvertReferenceValue(_ref.Value);
			return true;
		}

		public override bool IsStateEqual(ThemeValueBase obj)
		{
			ThemeValue<T> tv = obj as ThemeValue<T>;
			if (tv == null)
				return false;
			if (IsValueConst && tv.IsValueConst)
			{
				IThemeItemRefOwner owner = m_Value as IThemeItemRefOwner;
				if (owner != null)
					return owner.IsStateEqual(tv.m_Value);
				return Utils.Utils.IsEqual(m_Value, tv.m_Value);
			}
			else if (IsValueConst || tv.IsValueConst)
			{
				return false;
			}
			else
			{
				return Utils.Utils.IsRefPathEqual(_ref, tv._ref);
			}
		}
		#endregion

		#region public properties

		/// <summary>
		/// Throws ThemeValueNotSpecifiedException instead of returning a default when TryGetValue
		/// fails.
		/// </summary>
		public T Value
		{
			get
			{
				T value;
				if (!TryGetValue(out value))
					throw new ThemeValueNotSpecifiedException(this);
				return value;
			}
		}

		/// <summary>
		/// Returns true if and only if has a value.
		/// Value can be a constant or a reference.
		/// </summary>
		public override bool HasValue
		{
			get
			{
				// A constant always counts; a reference counts only while the referenced property
				// itself has a value.
				if (_isValueConst)
					return true;
				else
					return _ref != null && _ref.HasValue;
			}
		}

		/// <summary>
		/// Returns true if this theme value has a value and it is a constant.
		/// </summary>
		public override bool IsValueConst
		{
			get
			{
				return _isValueConst;
			}
		}

		/// <summary>
		/// Returns true if and only if has no a reference and value.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return _ref == null && !_isValueConst;
			}
		}

		/// <summary>
		/// Returns reference.
		/// </summary>
		public override ThemePropBase Ref
		{
			get
			{
				return _ref;
			}
		}
		#endregion
	}

	#endregion

	#region specific ThemeValue<T> classes

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeDoubleValue : ThemeValue<double>
	{
		/// <summary>
		/// Shared empty instance, also returned by ReplaceReference when a removed reference had no
		/// value.
		/// </summary>
		public static readonly ThemeDoubleValue Empty = new ThemeDoubleValue();

		internal ThemeDoubleValue()
		{
		}

		public ThemeDoubleValue(double value)
			: base(value)
		{
		}

		public ThemeDoubleValue(ThemePropBase r)
			: base(r)
		{
		}

		public override double SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadDouble();
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WriteDoubleProp(c_propValue, m_Value);
		}

		public override string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, double value)
		{
			// Invariant culture keeps the text locale-independent, e.g. 1.5 becomes "1.5" and not
			// "1,5".
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public override double SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			double res;
			// NumberStyles.Any with the invariant culture also accepts forms such as "1,000.5"
			// (parsed as 1000.5) or exponents; any other text raises a SerializerException.
			if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
				throw new C1.Win.C1Themes.Serialization.SerializerException(string.Format(Strings.InvalidString, value, typeof(double)), serializer.Reader);

			return res;
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeDoubleValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.Double;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeFloatValue : ThemeValue<float>
	{
		public static readonly ThemeFloatValue Empty = new ThemeFloatValue();
		/// <summary>
		/// Shared constant instances for common values.
		/// </summary>
		public static readonly ThemeFloatValue Zero = new ThemeFloatValue(0);
		public static readonly ThemeFloatValue One = new ThemeFloatValue(1);

		internal ThemeFloatValue()
		{
		}

		public ThemeFloatValue(float value)
			: base(value)
		{
		}

		public ThemeFloatValue(ThemePropBase r)
			: base(r)
		{
		}

		public override float SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadFloat();
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WriteFloatProp(c_propValue, m_Value);
		}

		public override string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public override float SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			float res;
			if (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
				throw new C1.Win.C1Themes.Serialization.SerializerException(string.Format(Strings.InvalidString, value, typeof(float)), serializer.Reader);

			return res;
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeFloatValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.Float;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeColorValue : ThemeValue<Color>
	{
		public static readonly ThemeColorValue Empty = new ThemeColorValue();
		public static readonly ThemeColorValue White = new ThemeColorValue(Color.White);
		public static readonly ThemeColorValue Transparent = new ThemeColorValue(Color.Transparent);

		internal ThemeColorValue()
		{
		}

		public ThemeColorValue(Color value)
			: base(value)
		{
		}

		public ThemeColorValue(ThemePropBase r)
			: base(r)
		{
		}

		public override Color SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadColor();
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WriteColorProp(c_propValue, m_Value);
		}

		public override string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, Color value)
		{
			// Color text conversion is delegated to the shared Utils helpers; TryColorFromString
			// failing raises a SerializerException.
			return Utils.Utils.ColorToString(value);
		}

		public override Color SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			Color res;
			if (!Utils.Utils.TryColorFromString(value, out res))
				throw new C1.Win.C1Themes.Serialization.SerializerException(string.Format(Strings.InvalidString, value, typeof(Color)), serializer.Reader);

			return res;
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeColorValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.Color;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeEnumValue<T> : ThemeValue<T> where T : struct
	{
		/// <summary>
		/// Each closed enum type gets its own Empty instance.
		/// </summary>
		public static readonly ThemeEnumValue<T> Empty = new ThemeEnumValue<T>();

		public ThemeEnumValue()
		{
		}

		public ThemeEnumValue(T value)
			: base(value)
		{
		}

		public ThemeEnumValue(ThemePropBase r)
			: base(r)
		{
		}

		public override ValueConverter Converter
		{
			get
			{
				// Resolved through the per-type cache in ValueConverter.Enum, so each enum type
				// reuses one converter.
				return ValueConverter.Enum<T>();
			}
		}

		public override T SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return (T)serializer.ReadEnum(typeof(T));
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WriteEnumProp(c_propValue, m_Value);
		}

		public override string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, T value)
		{
			// Writes the enum member name; Enum.Parse below accepts names, numeric strings and
			// comma-separated flag names, case-sensitively.
			return value.ToString();
		}

		public override T SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			try
			{
				return (T)Enum.Parse(typeof(T), value);
			}
			catch
			{
				// Any parse failure, including null or unknown names, is turned into a
				// SerializerException.
				throw new C1.Win.C1Themes.Serialization.SerializerException(string.Format(Strings.InvalidString, value, typeof(T)), serializer.Reader);
			}
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeEnumValue<T>();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}
	}

	/// <summary>
	/// Theme value for index based gradient brush center.
	/// Constant value given as percentage value, where 50 represents half of the distance between points specified by index 0 and index 1.
	/// E.g. a value of 50 will cause the brush center to be exactly the midpoint between first and second point.
	/// Note that center may be out of the two points.Recommended center values are from 0 to 100, however, they may be also greater than 100 and less than 0.
	/// </summary>
	public class ThemeGradientCenterValue : ThemeValue<Point>
	{
		public static readonly ThemeGradientCenterValue Empty = new ThemeGradientCenterValue();
		/// <summary>
		/// Per the class summary, (50, 50) places the center at the midpoint between the first two
		/// points on both axes.
		/// </summary>
		public static readonly Point DefaultValue = new Point(50, 50);
		public static readonly ThemeGradientCenterValue Default = new ThemeGradientCenterValue(DefaultValue);

		internal ThemeGradientCenterValue()
		{
		}

		public ThemeGradientCenterValue(Point value)
			: base(value)
		{
		}

		public ThemeGradientCenterValue(ThemePropBase r)
			: base(r)
		{
		}

		public override Point SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadPoint();
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WritePointProp(c_propValue, m_Value);
		}

		public override string SerializeValueToString(C1.Win.C1Themes.Serialization.Serializer serializer, Point value)
		{
			return Utils.Utils.PointToString(value);
		}

		public override Point SerializeValueFromString(C1.Win.C1Themes.Serialization.Serializer serializer, string value)
		{
			Point res;
			// Parsing the point text through Utils; text it rejects raises a SerializerException.
			if (!Utils.Utils.TryPointFromString(value, out res))
				throw new C1.Win.C1Themes.Serialization.SerializerException(string.Format(Strings.InvalidString, value, typeof(Point)), serializer.Reader);

			return res;
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeGradientCenterValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.GradientCenter;
			}
		}

	}

	/// <summary>
	/// Theme value for blending color gradients.
	/// </summary>
	public class ThemeBlendValue : ThemeValue<ThemeBlend>
	{
		public static readonly ThemeBlendValue Empty = new ThemeBlendValue();
		public static readonly ThemeBlendValue Default = new ThemeBlendValue(ThemeBlend.Default);

		internal ThemeBlendValue()
		{
		}

		public ThemeBlendValue(ThemeBlend value)
			: base(value)
		{
		}

		/// <summary>
		/// Wraps the items into a new ThemeBlend, so the value starts as a constant.
		/// </summary>
		public ThemeBlendValue(params ThemeBlendItem[] value)
			: base(new ThemeBlend(value))
		{
		}

		public ThemeBlendValue(ThemePropBase r)
			: base(r)
		{
		}

		public override ThemeBlend SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			// The blend is read into a fresh object. This type has no string form, so its
			// SerializeToString returns null.
			ThemeBlend res = new ThemeBlend();
			serializer.ReadObject(res);
			return res;
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			// Writes the blend as a nested object under the value element name.
			serializer.WriteObjectProp(c_propValue, m_Value, false);
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeBlendValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.ThemeBlend;
			}
		}
	}

	/// <summary>
	/// Theme value for color distributed blending theme value.
	/// </summary>
	public class ThemeColorBlendValue : ThemeValue<ThemeColorBlend>
	{
		public static readonly ThemeColorBlendValue Empty = new ThemeColorBlendValue();
		public static readonly ThemeColorBlendValue Default = new ThemeColorBlendValue(ThemeColorBlend.Default);

		internal ThemeColorBlendValue()
		{
		}

		public ThemeColorBlendValue(ThemeColorBlend value)
			: base(value)
		{
		}

		public ThemeColorBlendValue(params ThemeColorBlendItem[] value)
			: base(new ThemeColorBlend(value))
		{
		}

		public ThemeColorBlendValue(ThemePropBase r)
			: base(r)
		{
		}

		public override ThemeColorBlend SerializeReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			// Same pattern as ThemeBlendValue: a fresh object filled by the serializer.
			ThemeColorBlend res = new ThemeColorBlend();
			serializer.ReadObject(res);
			return res;
		}

		public override void SerializeWriteValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			serializer.WriteObjectProp(c_propValue, m_Value, false);
		}

		protected override ThemeValueBase CreateInstance()
		{
			return new ThemeColorBlendValue();
		}

		protected override ThemeValueBase EmptyInstance
		{
			get
			{
				return Empty;
			}
		}

		public override ValueConverter Converter
		{
			get
			{
				return ValueConverter.ThemeColorBlend;
			}
		}
	}

	#endregion
	#endregion

	#region ValueConverters

	public abstract class ValueConverter
	{
		public static readonly VcColor Color = new VcColor();
		public static readonly VcBackground Background = new VcBackground();
		public static readonly VcInt Int = new VcInt();
		public static readonly VcDouble Double = new VcDouble();
		public static readonly VcFloat Float = new VcFloat();
		public static readonly VcFontSize FontSize = new VcFontSize();
		public static readonly VcBool Bool = new VcBool();
		public static readonly VcGradientCenter GradientCenter = new VcGradientCenter();
		public static readonly VcString String = new VcString();
		public static readonly VcFontName FontName = new VcFontName();
		public static readonly VcImage Image = new VcImage();
		public static readonly VcFont Font = new VcFont();
		public static readonly VcThickness Thickness = new VcThickness();
		public static readonly VcThemeBlend ThemeBlend = new VcThemeBlend();
		public static readonly VcThemeColorBlend ThemeColorBlend = new VcThemeColorBlend();

		/// <summary>
		/// Filled lazily by Enum&lt;T&gt;: the first request for an enum type creates and stores
		/// its VcEnum&lt;T&gt;, and later requests return the same object.
		/// </summary>
		static Dictionary<Type, ValueConverter> s_EnumConverters = new Dictionary<Type, ValueConverter>();

		/// <summary>
		/// Tells which kinds of theme item a value of this converter's type may refer to.
		/// </summary>
		public abstract bool CanReference(ThemeItem ti);

		/// <summary>
		/// By default the referenced value is passed through unchanged, so it must already be of
		/// the target type for the caller's cast to succeed.
		/// </summary>
		public virtual object ConvertFrom(object value)
		{
			return value;
		}

		/// <summary>
		/// Only enum converters report a type; all others return null.
		/// </summary>
		public virtual Type GetEnumType()
		{
			return null;
		}

		public static ValueConverter Enum<T>() where T : struct
		{
			ValueConverter res;
			if (s_EnumConverters.TryGetValue(typeof(T), out res))
				return res;
			res = new VcEnum<T>();
			s_EnumConverters.Add(typeof(T), res);
			return res;
		}
	}
	
	public class VcColor : ValueConverter
	{
		public override object ConvertFrom(object value)
		{
			// A background is reduced to its solid color; when GetSolidColor gives null,
			// Transparent is used. Any other value is passed through.
			ThemeBackground bg = value as ThemeBackground;
			if (bg == null)
				return base.ConvertFrom(value);
			Color? color = bg.GetSolidColor();
			return (color != null ? color : System.Drawing.Color.Transparent);
		}

		public override bool CanReference(ThemeItem ti)
		{
			// Colors may refer to either color or background properties, since backgrounds convert
			// to colors above.
			return ti is BackgroundProp || ti is ColorProp;
		}
	}

	public class VcBackground : ValueConverter
	{
		/// <summary>
		/// A Color is wrapped into a ThemeSolidBackground and a ThemeBackground is returned as is;
		/// anything else is passed through unchanged.
		/// </summary>
		public override object ConvertFrom(object value)
		{
			ThemeBackground themeBackground;
			if (value is Color)
				themeBackground = new ThemeSolidBackground((Color)value);
			else
				themeBackground = value as ThemeBackground;
			if (themeBackground == null)
				return base.ConvertFrom(value);
			return themeBackground;
		}

		public override bool CanReference(ThemeItem ti)
		{
			return ti is BackgroundProp || ti is ColorProp;
		}
	}

	public class VcInt : ValueConverter
	{
		public override bool CanReference(ThemeItem ti)
		{
			// Integer values may refer only to integer properties and need no conversion.
			return ti is IntProp;
		}
	}
	#endregion
}
