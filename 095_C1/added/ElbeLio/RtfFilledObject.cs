using System;
using Color = System.Drawing.Color;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// A bordered object with a shading: a pattern drawn in the fore filling colour over the back
    /// filling colour (RTF \cbpat, \cfpat, \shading and the \bg pattern words; a cell's words
    /// start with "cl", a row's with "tr").
    /// </summary>
    internal abstract class RtfFilledObject : RtfBorderObject
    {
        private static readonly Color NoFilling = Color.FromArgb(0, 0xff, 0xff, 0xff);

        private RtfPatternType _pattern;
        private Color _foreFilling;
        private Color _backFilling;

        internal RtfFilledObject(RtfObject owner)
            : base(owner)
        {
            InitFilling();
        }

        internal RtfFilledObject()
        {
            InitFilling();
        }

        private void InitFilling()
        {
            _pattern = RtfPatternType.Automatic;
            _foreFilling = NoFilling;
            _backFilling = NoFilling;
        }

        /// <summary>The shading pattern.</summary>
        public RtfPatternType Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>The colour the pattern is drawn in (transparent when none).</summary>
        public Color ForeFilling
        {
            get { return _foreFilling; }
            set { _foreFilling = value; }
        }

        /// <summary>The colour under the pattern (transparent when none).</summary>
        public Color BackFilling
        {
            get { return _backFilling; }
            set { _backFilling = value; }
        }

        /// <summary>True when the object is filled (a back colour or a pattern).</summary>
        public bool HasFilling
        {
            get { return !RtfColor.IsTransparent(_backFilling) || _pattern != RtfPatternType.Automatic; }
        }

        /// <summary>The first letters of this object's shading words ("cl" for a cell).</summary>
        internal virtual string FillingPrefix
        {
            get { return ""; }
        }

        private static string GetFillingName(string name, string prefix)
        {
            if (prefix.Length > 0 && name.StartsWith(prefix, StringComparison.Ordinal))
                return name.Substring(prefix.Length);
            return prefix.Length == 0 ? name : null;
        }

        /// <summary>Takes a shading colour or percentage word; false when the word is not one.</summary>
        internal bool ReadFilling(RtfReader reader)
        {
            return ReadFilling(reader, FillingPrefix);
        }

        /// <summary>Takes a shading colour or percentage word whose name starts with a prefix; false when the word is not one.</summary>
        internal bool ReadFilling(RtfReader reader, string prefix)
        {
            var num = reader.Element as RtfNumberElement;
            if (num == null)
                return false;
            string name = GetFillingName(num.Name, prefix);
            switch (name)
            {
                case "cbpat":
                    // Colour numbers count from 1; 0 is the automatic colour.
                    _backFilling = num.Number > 0 ? Document.GetColorByIndex(num.Number - 1) : NoFilling;
                    return true;
                case "cfpat":
                    _foreFilling = num.Number > 0 ? Document.GetColorByIndex(num.Number - 1) : NoFilling;
                    return true;
                case "shading":
                case "shdng":
                    // Hundredths of a percent: 10000 is solid.
                    _pattern = GetShadingPattern(num.Number);
                    return true;
            }
            return false;
        }

        /// <summary>Takes a shading pattern word (\bghoriz, \bgdkcross...); false when the word is not one.</summary>
        internal bool ReadPattern(RtfReader reader)
        {
            return ReadPattern(reader, FillingPrefix);
        }

        /// <summary>Takes a shading pattern word whose name starts with a prefix; false when the word is not one.</summary>
        internal bool ReadPattern(RtfReader reader, string prefix)
        {
            if (reader.ElementType != RtfElementType.NameAttribure)
                return false;
            string name = GetFillingName(reader.Name, prefix);
            if (name == null || !name.StartsWith("bg", StringComparison.Ordinal))
                return false;
            switch (name)
            {
                case "bghoriz": _pattern = RtfPatternType.Horizontal; return true;
                case "bgvert": _pattern = RtfPatternType.Vertical; return true;
                case "bgfdiag": _pattern = RtfPatternType.ForwardDiagonal; return true;
                case "bgbdiag": _pattern = RtfPatternType.BackwardDiagonal; return true;
                case "bgcross": _pattern = RtfPatternType.Cross; return true;
                case "bgdcross": _pattern = RtfPatternType.DiagonalCross; return true;
                case "bgdkhoriz": _pattern = RtfPatternType.DarkHorizontal; return true;
                case "bgdkvert": _pattern = RtfPatternType.DarkVertical; return true;
                case "bgdkfdiag": _pattern = RtfPatternType.DarkForwardDiagonal; return true;
                case "bgdkbdiag": _pattern = RtfPatternType.DarkBackwardDiagonal; return true;
                case "bgdkcross": _pattern = RtfPatternType.DarkCross; return true;
                case "bgdkdcross": _pattern = RtfPatternType.DarkDiagonalCross; return true;
            }
            return false;
        }

        /// <summary>The percentage pattern nearest to a shading in hundredths of a percent.</summary>
        internal static RtfPatternType GetShadingPattern(int shading)
        {
            if (shading <= 0)
                return RtfPatternType.Automatic;
            if (shading >= 10000)
                return RtfPatternType.Solid;
            var best = RtfPatternType.Automatic;
            double bestDistance = double.MaxValue;
            foreach (RtfPatternType value in Enum.GetValues(typeof(RtfPatternType)))
            {
                double percent = GetPercent(value);
                if (percent < 0)
                    continue;
                double distance = Math.Abs(percent * 100 - shading);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = value;
                }
            }
            return best;
        }

        /// <summary>The percentage of a percentage pattern (Percent12_5 is 12.5), -1 for the others.</summary>
        internal static double GetPercent(RtfPatternType pattern)
        {
            string name = pattern.ToString();
            if (!name.StartsWith("Percent", StringComparison.Ordinal))
                return -1;
            double value;
            if (double.TryParse(name.Substring(7).Replace('_', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                return value;
            return -1;
        }

        private static string GetPatternName(RtfPatternType pattern)
        {
            switch (pattern)
            {
                case RtfPatternType.Horizontal: return "bghoriz";
                case RtfPatternType.Vertical: return "bgvert";
                case RtfPatternType.ForwardDiagonal: return "bgfdiag";
                case RtfPatternType.BackwardDiagonal: return "bgbdiag";
                case RtfPatternType.Cross: return "bgcross";
                case RtfPatternType.DiagonalCross: return "bgdcross";
                case RtfPatternType.DarkHorizontal: return "bgdkhoriz";
                case RtfPatternType.DarkVertical: return "bgdkvert";
                case RtfPatternType.DarkForwardDiagonal: return "bgdkfdiag";
                case RtfPatternType.DarkBackwardDiagonal: return "bgdkbdiag";
                case RtfPatternType.DarkCross: return "bgdkcross";
                case RtfPatternType.DarkDiagonalCross: return "bgdkdcross";
            }
            return null;
        }

        /// <summary>Writes the borders, then the shading words.</summary>
        internal override void Write(RtfWriter writer)
        {
            base.Write(writer);
            WriteFilling(writer);
        }

        internal void WriteFilling(RtfWriter writer)
        {
            string prefix = FillingPrefix;
            if (!RtfColor.IsTransparent(_backFilling))
                writer.WriteNumber(prefix + "cbpat", 1 + Document.GetColorIndex(_backFilling));
            if (!RtfColor.IsTransparent(_foreFilling))
                writer.WriteNumber(prefix + "cfpat", 1 + Document.GetColorIndex(_foreFilling));
            if (_pattern == RtfPatternType.Solid)
                writer.WriteNumber(prefix + (prefix.Length == 0 ? "shading" : "shdng"), 10000);
            else
            {
                double percent = GetPercent(_pattern);
                if (percent > 0)
                    writer.WriteNumber(prefix + (prefix.Length == 0 ? "shading" : "shdng"), (int)Math.Round(percent * 100));
                else
                {
                    string name = GetPatternName(_pattern);
                    if (name != null)
                        writer.WriteName(prefix + name);
                }
            }
        }

        internal override void Reset()
        {
            base.Reset();
            InitFilling();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // The colours go into the document's colour table before the indexes are written.
            if (!RtfColor.IsTransparent(_backFilling))
                document.GetColorIndex(_backFilling);
            if (!RtfColor.IsTransparent(_foreFilling))
                document.GetColorIndex(_foreFilling);
            base.BeforeWrite(document);
        }
    }

    /// <summary>
    /// A filled object with diagonal borders (a table, a row, a cell: \cldglu from the lower
    /// left to the upper right, the forward diagonal, and \cldgll from the upper left to the lower
    /// right, the backward one).
    /// </summary>
    internal abstract class RtfDiagonalObject : RtfFilledObject
    {
        private float _forwardWidth;
        private float _backwardWidth;
        private Color _forwardColor;
        private Color _backwardColor;
        private RtfBorderStyle _forwardStyle;
        private RtfBorderStyle _backwardStyle;

        internal RtfDiagonalObject(RtfObject owner)
            : base(owner)
        {
            InitDiagonals();
        }

        internal RtfDiagonalObject()
        {
            InitDiagonals();
        }

        private void InitDiagonals()
        {
            _forwardWidth = _backwardWidth = 0;
            _forwardColor = _backwardColor = Color.FromArgb(0xff, 0, 0, 0);
            _forwardStyle = _backwardStyle = RtfBorderStyle.Undefined;
        }

        public float ForwardDiagonalWidth
        {
            get { return _forwardWidth; }
            set { _forwardWidth = value; }
        }

        public Color ForwardDiagonalColor
        {
            get { return _forwardColor; }
            set { _forwardColor = value; }
        }

        public RtfBorderStyle ForwardDiagonalStyle
        {
            get { return _forwardStyle; }
            set { _forwardStyle = value; }
        }

        public float BackwardDiagonalWidth
        {
            get { return _backwardWidth; }
            set { _backwardWidth = value; }
        }

        public Color BackwardDiagonalColor
        {
            get { return _backwardColor; }
            set { _backwardColor = value; }
        }

        public RtfBorderStyle BackwardDiagonalStyle
        {
            get { return _backwardStyle; }
            set { _backwardStyle = value; }
        }

        internal override string FillingPrefix
        {
            get { return "cl"; }
        }

        internal override void ReadBorder(RtfReader reader, string name)
        {
            switch (name)
            {
                case "cldglu":
                    Read(reader, out _forwardWidth, out _forwardColor, out _forwardStyle);
                    return;
                case "cldgll":
                    Read(reader, out _backwardWidth, out _backwardColor, out _backwardStyle);
                    return;
            }
            base.ReadBorder(reader, name);
        }

        internal override void WriteBorders(RtfWriter writer)
        {
            base.WriteBorders(writer);
            WriteDiagonals(writer);
        }

        internal void WriteDiagonals(RtfWriter writer)
        {
            if (_forwardWidth > 0)
            {
                writer.WriteName("cldglu");
                Write(writer, _forwardWidth, _forwardColor, _forwardStyle);
            }
            if (_backwardWidth > 0)
            {
                writer.WriteName("cldgll");
                Write(writer, _backwardWidth, _backwardColor, _backwardStyle);
            }
        }

        internal override void Reset()
        {
            base.Reset();
            InitDiagonals();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (_forwardWidth > 0)
                document.GetColorIndex(_forwardColor);
            if (_backwardWidth > 0)
                document.GetColorIndex(_backwardColor);
            base.BeforeWrite(document);
        }
    }
}
