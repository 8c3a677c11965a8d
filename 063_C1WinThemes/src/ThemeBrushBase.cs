/*
 * Base for theme brushes, which persist in two ways: the ISerializable members forward to
 * protected abstract hooks used by Serializer, and a compact string form goes through ValuesStore.
 * A static registry pairs each concrete brush type with an alias and a factory. EncodeToString
 * writes the alias and then the subclass values. TryDecodeFromString reads the alias, builds a
 * fresh brush through its factory and lets that brush read the rest.
 */
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeBrushBase : ICloneable, ISerializable
	{
		/// <summary>
		/// Filled once in the static constructor. EncodeToString indexes it directly, so encoding a
		/// brush whose exact runtime type is not registered, including a derived class, throws
		/// KeyNotFoundException.
		/// </summary>
		private static Dictionary<Type, string> s_TypeToAlias = new Dictionary<Type, string>();
		/// <summary>
		/// Reverse lookup for decoding: an unknown alias makes TryDecodeFromString return false
		/// instead of throwing.
		/// </summary>
		private static Dictionary<string, CreateBrushDelegate> s_AliasToObject = new Dictionary<string, CreateBrushDelegate>();

		private delegate ThemeBrushBase CreateBrushDelegate();

		static ThemeBrushBase()
		{
			Register(typeof(ThemeSolidBrush), "ThemeSolidBrush", delegate
			{
				return new ThemeSolidBrush();
			});
			Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", delegate
			{
				return new ThemeTwoColorLinearBrush();
			});
			Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", delegate
			{
				return new ThemeMultiColorLinearBrush();
			});
			Register(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush", delegate
			{
				return new ThemeTwoColorRadialBrush();
			});
			Register(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush", delegate
			{
				return new ThemeMultiColorRadialBrush();
			});
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a repeated type or alias, so each pair can be
		/// registered only once.
		/// </summary>
		private static void Register(Type brushType, string alias, CreateBrushDelegate createDelegate)
		{
			s_TypeToAlias.Add(brushType, alias);
			s_AliasToObject.Add(alias, createDelegate);
		}

		public ThemeBrushBase Clone()
		{
			// Needs a public parameterless constructor on the runtime type; AssignFrom then copies
			// the state into the new instance.
			ThemeBrushBase clone = (ThemeBrushBase)Activator.CreateInstance(GetType());
			clone.AssignFrom(this);
			return clone;
		}

		protected abstract void SerializeReset();
		protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);
		protected abstract void SerializeWrite(Serializer serializer);

		private protected abstract void EncodeValues(ValuesStore store);
		private protected abstract bool DecodeValues(ValuesStore store);

		public string EncodeToString()
		{
			var store = new ValuesStore();
			store.Add(s_TypeToAlias[GetType()]);
			EncodeValues(store);
			return store.GetData();
		}

		public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
		{
			// Two nulls are equal and a single null is not; otherwise the virtual Equals of tb1
			// decides.
			if (tb1 == null && tb2 == null)
				return true;
			if ((tb1 == null && tb2 != null)
				|| (tb1 != null && tb2 == null))
				return false;
			return tb1.Equals(tb2);
		}

		public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
		{
			value = null;

			var store = new ValuesStore(s);
			if (!store.Next())
				return false;

			CreateBrushDelegate createDelegate;
			if (!s_AliasToObject.TryGetValue(store.Value, out createDelegate))
				return false;

			var brush = createDelegate();
			// On failure, value stays null and the partly filled brush is dropped.
			if (!brush.DecodeValues(store))
				return false;

			value = brush;
			return true;
		}

		#region ICloneable
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion //ICloneable

		#region ISerializable
		void ISerializable.Reset()
		{
			SerializeReset();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void ISerializable.Write(Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		void ISerializable.AfterDeserialization(Serializer serializer) { }
		#endregion //ISerializable

		public abstract void AssignFrom(ThemeBrushBase source);
		public abstract Brush GetBrush(Rectangle brushRect);
		public abstract bool DependOnRect();
	}
}
