// Collection values of a theme (blends, colour blends), their items, the colour blend and the
// font value: no part holds them; written from their callers (ThemeBlend, ThemeBlendItem,
// ThemeColorBlendValue, FontProp, GradientColors, ThemeSerializer).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>An item of a <see cref="ThemeCollection{T}"/>; its members are written as child elements.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeCollectionItem : ISerializable, IThemeItemRefOwner
    {
        protected virtual void SerializeReset() { }

        protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            throw new SerializerException(serializer.Reader);
        }

        protected virtual void SerializeWrite(Serializer serializer) { }

        public abstract bool IsStateEqual(object obj);
        public abstract bool ContainsReference(ThemeItem r);
        public abstract void GetReferences(List<ThemeItem> references);
        public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

        void ISerializable.Reset() { SerializeReset(); }
        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName) { SerializeReadProp(serializer, propName, type, objectName); }
        void ISerializable.Write(Serializer serializer) { SerializeWrite(serializer); }
        void ISerializable.AfterDeserialization(Serializer serializer) { }
    }

    /// <summary>A list of theme items written as one element holding an element per item.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeCollection<T> : List<T>, ISerializable, IThemeItemRefOwner
        where T : ThemeCollectionItem
    {
        protected ThemeCollection() { }
        protected ThemeCollection(IEnumerable<T> items) : base(items) { }

        protected abstract ThemeCollection<T> CreateInstance();

        public bool IsStateEqual(object obj)
        {
            ThemeCollection<T> c = obj as ThemeCollection<T>;
            if (c == null || c.Count != Count) return false;
            for (int i = 0; i < Count; i++)
                if (!this[i].IsStateEqual(c[i])) return false;
            return true;
        }

        public bool ContainsReference(ThemeItem r)
        {
            foreach (T item in this)
                if (item.ContainsReference(r)) return true;
            return false;
        }

        public void GetReferences(List<ThemeItem> references)
        {
            foreach (T item in this)
                item.GetReferences(references);
        }

        public object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (!ContainsReference(oldRef)) return this;
            ThemeCollection<T> res = CreateInstance();
            foreach (T item in this)
                res.Add((T)item.ReplaceReference(oldRef, newRef));
            return res;
        }

        public override bool Equals(object obj)
        {
            ThemeCollection<T> c = obj as ThemeCollection<T>;
            if (c == null || c.GetType() != GetType() || c.Count != Count) return false;
            for (int i = 0; i < Count; i++)
                if (!Equals(this[i], c[i])) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int h = Count;
            foreach (T item in this)
                h = h * 31 + (item == null ? 0 : item.GetHashCode());
            return h;
        }

        void ISerializable.Reset() { Clear(); }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            T item = serializer.ReadObject() as T;
            if (item == null)
                throw new SerializerException(serializer.Reader);
            Add(item);
        }

        void ISerializable.Write(Serializer serializer)
        {
            foreach (T item in this)
                serializer.WriteObjectProp(null, item, false);
        }

        void ISerializable.AfterDeserialization(Serializer serializer) { }
    }

    /// <summary>A colour at a position of a multi-colour gradient.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeColorBlendItem : ThemeCollectionItem
    {
        private const string c_propPosition = "Position";
        private const string c_propColor = "Color";
        private ThemeFloatValue _position = ThemeFloatValue.Zero;
        private ThemeColorValue _color = ThemeColorValue.Empty;

        public ThemeColorBlendItem() { }

        public ThemeColorBlendItem(ThemeFloatValue position, ThemeColorValue color)
        {
            _position = position;
            _color = color;
        }

        public ThemeFloatValue Position { get { return _position; } }
        public ThemeColorValue Color { get { return _color; } }

        protected override void SerializeReset()
        {
            _position = ThemeFloatValue.Zero;
            _color = ThemeColorValue.Empty;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propPosition:
                    _position = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue));
                    break;
                case c_propColor:
                    _color = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            serializer.WriteObjectProp(c_propPosition, _position, false);
            serializer.WriteObjectProp(c_propColor, _color, false);
        }

        public override bool IsStateEqual(object obj)
        {
            ThemeColorBlendItem i = obj as ThemeColorBlendItem;
            return i != null && _position.IsStateEqual(i._position) && _color.IsStateEqual(i._color);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return _position.Ref == r || _color.Ref == r;
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            if (_position.Ref != null) references.Add(_position.Ref);
            if (_color.Ref != null) references.Add(_color.Ref);
        }

        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (!ContainsReference(oldRef)) return this;
            return new ThemeColorBlendItem(
                _position.Ref == oldRef ? new ThemeFloatValue((ThemePropBase)newRef) : _position,
                _color.Ref == oldRef ? new ThemeColorValue((ThemePropBase)newRef) : _color);
        }

        public override bool Equals(object obj)
        {
            ThemeColorBlendItem i = obj as ThemeColorBlendItem;
            return i != null && _position.Equals(i._position) && _color.Equals(i._color);
        }

        public override int GetHashCode()
        {
            return _position.GetHashCode() ^ _color.GetHashCode();
        }
    }

    /// <summary>The colours of a multi-colour gradient.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeColorBlend : ThemeCollection<ThemeColorBlendItem>
    {
        public static readonly ThemeColorBlend Default = new ThemeColorBlend(
            new ThemeColorBlendItem(ThemeFloatValue.Zero, ThemeColorValue.White),
            new ThemeColorBlendItem(ThemeFloatValue.One, ThemeColorValue.White));

        public ThemeColorBlend() { }
        public ThemeColorBlend(params ThemeColorBlendItem[] items) : base(items) { }

        protected override ThemeCollection<ThemeColorBlendItem> CreateInstance()
        {
            return new ThemeColorBlend();
        }

        /// <summary>At least two items, each with a resolved position in 0..1 and a colour.</summary>
        public bool Valid
        {
            get
            {
                if (Count < 2) return false;
                foreach (ThemeColorBlendItem item in this)
                {
                    float pos;
                    Color c;
                    if (!item.Position.TryGetValue(out pos) || pos < 0 || pos > 1) return false;
                    if (!item.Color.TryGetValue(out c)) return false;
                }
                return true;
            }
        }

        public static implicit operator ColorBlend(ThemeColorBlend value)
        {
            return value == null ? null : value.ToColorBlend();
        }

        public static implicit operator ThemeColorBlend(ColorBlend value)
        {
            if (value == null) return null;
            ThemeColorBlend res = new ThemeColorBlend();
            for (int i = 0; i < value.Colors.Length; i++)
                res.Add(new ThemeColorBlendItem(new ThemeFloatValue(value.Positions[i]), new ThemeColorValue(value.Colors[i])));
            return res;
        }

        public ColorBlend ToColorBlend()
        {
            if (!Valid) throw new Exception(Strings.C1Theme.InvalidColorBlend);
            ColorBlend cb = new ColorBlend(Count);
            for (int i = 0; i < Count; i++)
            {
                float pos;
                Color c;
                this[i].Position.TryGetValue(out pos);
                this[i].Color.TryGetValue(out c);
                cb.Positions[i] = pos;
                cb.Colors[i] = c;
            }
            return cb;
        }
    }

    /// <summary>A font of a theme, written as "Name, Size[, Bold][, Italic][, Underline][, Strikeout]".</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeFont
    {
        public ThemeFont(string name, float size, bool bold, bool italic, bool underline, bool strikeout)
        {
            Name = name;
            Size = size;
            Style = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0)
                | (underline ? FontStyle.Underline : 0) | (strikeout ? FontStyle.Strikeout : 0);
        }

        public string Name { get; }
        public float Size { get; }
        public FontStyle Style { get; }

        public static implicit operator Font(ThemeFont value)
        {
            return value == null ? null : new Font(value.Name, value.Size, value.Style);
        }

        public override string ToString()
        {
            string s = Name + ", " + Size.ToString(CultureInfo.InvariantCulture);
            foreach (FontStyle fs in new[] { FontStyle.Bold, FontStyle.Italic, FontStyle.Underline, FontStyle.Strikeout })
                if ((Style & fs) != 0) s += ", " + fs;
            return s;
        }

        public static bool TryParse(string s, out ThemeFont font)
        {
            font = null;
            if (string.IsNullOrEmpty(s)) return false;
            string[] parts = s.Split(',');
            float size;
            if (parts.Length < 2 || !float.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                return false;
            FontStyle style = 0;
            for (int i = 2; i < parts.Length; i++)
            {
                FontStyle fs;
                if (!Enum.TryParse(parts[i].Trim(), out fs)) return false;
                style |= fs;
            }
            font = new ThemeFont(parts[0].Trim(), size, (style & FontStyle.Bold) != 0, (style & FontStyle.Italic) != 0,
                (style & FontStyle.Underline) != 0, (style & FontStyle.Strikeout) != 0);
            return true;
        }

        public override bool Equals(object obj)
        {
            ThemeFont f = obj as ThemeFont;
            return f != null && f.Name == Name && f.Size == Size && f.Style == Style;
        }

        public override int GetHashCode()
        {
            return (Name ?? "").GetHashCode() ^ Size.GetHashCode() ^ (int)Style;
        }
    }

    /// <summary>A property holding a <see cref="ThemeColorBlend"/>, as <see cref="BlendProp"/> holds a ThemeBlend.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ColorBlendProp : ThemeProp<ThemeColorBlend>
    {
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = (ThemeColorBlend)serializer.ReadObject(typeof(ThemeColorBlend));
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (IsValueConst)
                serializer.WriteObjectProp(c_propValue, m_Value, false);
            base.SerializeWrite(serializer);
        }

        public override ValueConverter Converter
        {
            get { return ValueConverter.ThemeColorBlend; }
        }

        public override bool HasValue
        {
            get
            {
                ThemeColorBlend blend;
                if (!TryGetValue(out blend)) return false;
                return blend != null && blend.Valid;
            }
        }
    }

    /// <summary>The properties common to the calendar view's style bags.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewBaseStylesPropBag : ThemeItem
    {
        public override ThemeItemAttrs Attrs
        {
            get { return ThemeItemAttrs.InitChildren; }
        }
    }
}
