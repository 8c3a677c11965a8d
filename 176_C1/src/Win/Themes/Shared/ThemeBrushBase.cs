/*
 * Base for theme brushes that can be stored as strings. A static registry maps each brush type to
 * an alias and each alias to a factory. EncodeToString writes the alias first and then the
 * subclass's values. TryDecodeFromString reads the alias back, creates the matching brush and lets
 * it decode the rest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.Themes.Shared.Utils;

namespace C1.Win.Themes.Shared
{
	internal abstract class ThemeBrushBase : ICloneable
	{
		#region static
		private delegate ThemeBrushBase CreateBrushDelegate();
		/// <summary>
		/// Only registered types can be encoded; for any other subclass, the lookup in
		/// EncodeToString throws.
		/// </summary>
		private static Dictionary<Type,string> s_TypeToAlias;
		private static Dictionary<string,CreateBrushDelegate> s_AliasToObject;

		static ThemeBrushBase()
		{
			s_TypeToAlias = new Dictionary<Type,string>();
			s_AliasToObject = new Dictionary<string, CreateBrushDelegate>();
			#region register brushes
			Register(typeof(ThemeSolidBrush), "ThemeSolidBrush",
				delegate() { return new ThemeSolidBrush(); });
			Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush",
				delegate() { return new ThemeTwoColorLinearBrush(); });
			Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush",
				delegate() { return new ThemeMultiColorLinearBrush(); });
			Register(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush",
				delegate() { return new ThemeTwoColorRadialBrush(); });
			Register(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush",
				delegate() { return new ThemeMultiColorRadialBrush(); });
			#endregion
		}

		/// <summary>
		/// Dictionary.Add throws on a repeated type or alias, so each must be registered only once.
		/// </summary>
		private static void Register(Type brushType, string alias, CreateBrushDelegate createDelegate)
		{
			s_TypeToAlias.Add(brushType, alias);
			s_AliasToObject.Add(alias, createDelegate);
		}
		#endregion

		#region public

		public ThemeBrushBase Clone()
		{
			// Needs a public parameterless constructor on the concrete type; AssignFrom then
			// copies the values.
			ThemeBrushBase br = (ThemeBrushBase)Activator.CreateInstance(GetType());
			br.AssignFrom(this);
			return br;
		}

		public string EncodeToString()
		{
			ValuesStore store = new ValuesStore();
			store.Add(s_TypeToAlias[GetType()]);
			this.EncodeValues(store);
			return store.GetData();
		}

		public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
		{
			if (tb1 == null && tb2 == null)
			{
				return true;
			}
			if ((tb1 == null && tb2 != null) || (tb1 != null && tb2 == null))
			{
				return false;
			}
			return tb1.Equals(tb2);
		}

		/// <summary>
		/// Returns false, with value left null, when the string has no first value, the alias is
		/// unknown, or the brush rejects the remaining values.
		/// </summary>
		public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
		{
			value = null;
			ValuesStore store = new ValuesStore(s);
			if (!store.Next())
			{
				return false;
			}
			CreateBrushDelegate creator;
			if (!s_AliasToObject.TryGetValue(store.Value, out creator))
			{
				return false;
			}
			ThemeBrushBase res = creator();
			if (!res.DecodeValues(store))
			{
				return false;
			}
			value = res;
			return true;
		}
		#endregion

		#region internal
		protected abstract void EncodeValues(ValuesStore store);
		protected abstract bool DecodeValues(ValuesStore store);
		#endregion

		#region abstract
		public abstract void AssignFrom(ThemeBrushBase source);
		public abstract Brush GetBrush(Rectangle brushRect);
		public abstract bool DependOnRect();
		#endregion

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion
	}
}
