/*
 * Defines the base for theme brushes, with a static registry that maps each brush type to a text
 * alias and each alias to a factory; the static constructor fills it. EncodeToString writes the
 * alias and then the subclass's own values into a ValuesStore. TryDecodeFromString reads the alias
 * back, builds a fresh brush through the matching factory and lets that brush decode the remaining
 * items in the same order. Clone and the ISerializable members forward to the abstract members
 * that each subclass overrides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeBrushBase : ICloneable, ISerializable
    {
        protected abstract void SerializeReset();

        protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);

        protected abstract void SerializeWrite(Serializer serializer);

        private protected abstract void EncodeValues(ValuesStore store);

        private protected abstract bool DecodeValues(ValuesStore store);

        public abstract void AssignFrom(ThemeBrushBase source);

        public abstract Brush GetBrush(Rectangle brushRect);

        public abstract bool DependOnRect();

        /// <summary>
        /// Static field initializers run before this body, so both dictionaries exist when Register
        /// fills them. A brush type left out here makes EncodeToString throw on the alias lookup.
        /// </summary>
        static ThemeBrushBase()
        {
            Register(
                typeof(ThemeSolidBrush), "ThemeSolidBrush",
                delegate { return new ThemeSolidBrush(); });

            Register(
                typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush",
                delegate { return new ThemeTwoColorLinearBrush(); });

            Register(
                typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush",
                delegate { return new ThemeMultiColorLinearBrush(); });

            Register(
                typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush",
                delegate { return new ThemeTwoColorRadialBrush(); });

            Register(
                typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush",
                delegate { return new ThemeMultiColorRadialBrush(); });
        }

        static void Register(Type brushType, string alias, CreateBrushDelegate createDelegate)
        {
            // Dictionary.Add throws on a repeated type or alias, so each one can be registered
            // only once.
            s_TypeToAlias.Add(brushType, alias);
            s_AliasToObject.Add(alias, createDelegate);
        }

        public ThemeBrushBase Clone()
        {
            // Needs a public parameterless constructor on the runtime type; AssignFrom then copies
            // the state over.
            ThemeBrushBase tb = (ThemeBrushBase)Activator.CreateInstance(GetType());
            tb.AssignFrom(this);
            return tb;
        }

        public string EncodeToString()
        {
            ValuesStore store = new ValuesStore();

            // The alias goes first so the decoder can pick the factory; for example, a solid brush
            // encodes as its alias followed by one color item.
            store.Add(s_TypeToAlias[GetType()]);

            EncodeValues(store);

            return store.GetData();
        }

        public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
        {
            if (tb1 == null && tb2 == null)
            {
                return true;
            }
            else if (tb1 == null && tb2 != null || tb1 != null && tb2 == null)
            {
                return false;
            }
            else
            {
                // Both are non-null here, so the value comparison is left to the subclass Equals
                // override.
                return tb1.Equals(tb2);
            }
        }

        public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
        {
            value = null;

            ValuesStore store = new ValuesStore(s);

            // An empty store has no first item, so decoding fails at once.
            if (!store.Next())
            {
                return false;
            }

            CreateBrushDelegate cbd;
            if (!s_AliasToObject.TryGetValue(store.Value, out cbd))
            {
                return false;
            }

            ThemeBrushBase tb = cbd();

            // On failure value stays null, and the partly filled brush is dropped.
            if (!tb.DecodeValues(store))
            {
                return false;
            }

            value = tb;
            return true;
        }

        private static Dictionary<Type, string> s_TypeToAlias = new Dictionary<Type, string>();
        private static Dictionary<string, CreateBrushDelegate> s_AliasToObject = new Dictionary<string, CreateBrushDelegate>();

        //
        // Explicit Interface Implementations
        //

        object ICloneable.Clone()
        {
            return Clone();
        }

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

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
            // No Implementation
        }

        private delegate ThemeBrushBase CreateBrushDelegate();
    }
}
