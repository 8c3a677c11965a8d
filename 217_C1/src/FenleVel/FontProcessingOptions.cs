/*
 * Holds the font embedding and substitution settings: a handling mode, a fallback font name, a
 * flags integer and a glyph build mode. The defaults come from virtual Def* properties, so a
 * subclass can change them, and Reset, ShouldSerialize and the per-property pairs all compare
 * against or copy those defaults. The native serializer writes the four fields under numbered
 * property ids and reads them back in any order. UseOldSubstitutionAlgorithm has no field of its
 * own and lives as a bit inside _flags.
 */
using System;
using System.ComponentModel;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVel
{
    /// <summary>
    /// Specifies how font embedding and font substituting are handled. 
    ///  
    /// These settings are used when a document or report is rendered to the PDF format.
    /// </summary>
    public class FontProcessingOptions: IC1NativeSerializable
    {

        /// <summary>
        /// Bit within _flags that stores UseOldSubstitutionAlgorithm.
        /// </summary>
        internal const int c_flgUseOldSubstitutionAlgorithm = 0x00000001;

        internal const FontHandling c_DefFontHandling = FontHandling.None;
        internal const bool c_DefUseOldSubstitutionAlgorithm = false;
        internal const string c_DefSubstitutionFallbackFontName = "Arial Unicode MS";
        internal const EmbeddedFontsGlyphsBuildMode c_DefEmbeddedFontsGlyphsBuildMode = EmbeddedFontsGlyphsBuildMode.UsedChars;

        private FontHandling _fontHandling;
        private string _substitutionFallbackFontName;
        /// <summary>
        /// Packed boolean options, currently only the bit above. It is saved and loaded as one
        /// integer.
        /// </summary>
        private int _flags;
        private EmbeddedFontsGlyphsBuildMode _embeddedFontsGlyphsBuildMode;

        /// <summary>
        /// Initializes a new instance of the FontProcessingOptions class.
        /// </summary>
        public FontProcessingOptions()
        {
            // The constructor fills every field from the virtual defaults, so a subclass override
            // takes effect from the start.
            Reset();
        }

        /// <summary>
        /// Equal to the lowest property id used below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        /// <summary>
        /// Ids written to the native stream. Changing one breaks reading of data saved with the old
        /// id.
        /// </summary>
        private const int c_pidFontHandling = 1;
        private const int c_pidSubstitutionFallbackFontName = 2;
        private const int c_pidFlags = 3;
        private const int c_pidEmbeddedFontsGlyphsBuildMode = 4;

        
        /// <summary>
        /// True when any field differs from its default. UseOldSubstitutionAlgorithm is covered
        /// through _flags against DefFlags.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return _flags != DefFlags
                || _fontHandling != DefFontHandling
                || _substitutionFallbackFontName != DefSubstitutionFallbackFontName
                || _embeddedFontsGlyphsBuildMode != DefEmbeddedFontsGlyphsBuildMode;
        }

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            // All four values are written whether or not they differ from their defaults.
            writer.WriteEnumProp(c_pidFontHandling, (long)_fontHandling);
            writer.WriteStringProp(c_pidSubstitutionFallbackFontName, _substitutionFallbackFontName);
            writer.WriteIntProp(c_pidFlags, _flags);
            writer.WriteEnumProp(c_pidEmbeddedFontsGlyphsBuildMode, (long)_embeddedFontsGlyphsBuildMode);
        }

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // Reads every property in the stream. A value absent from the stream keeps whatever
            // the object held before, normally its default.
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Unknown ids fall through the switch and are skipped without error.
            switch (reader.PropId)
            {
                case c_pidFontHandling:
                    _fontHandling = (FontHandling) reader.ReadEnum();
                    break;
                case c_pidSubstitutionFallbackFontName:
                    _substitutionFallbackFontName = reader.ReadString();
                    break;
                case c_pidFlags:
                    _flags = reader.ReadInt();
                    break;
                case c_pidEmbeddedFontsGlyphsBuildMode:
                    _embeddedFontsGlyphsBuildMode = (EmbeddedFontsGlyphsBuildMode) reader.ReadEnum();
                    break;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply another default, which Reset and ShouldSerialize
        /// then pick up.
        /// </summary>
        internal virtual FontHandling DefFontHandling
        {
            get { return c_DefFontHandling; } 
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFontHandling()
        {
            // The ShouldSerializeName and ResetName pairs follow the .NET naming pattern that
            // property descriptors use to decide whether a value is saved and how it is reset.
            return _fontHandling != DefFontHandling;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFontHandling()
        {
            _fontHandling = DefFontHandling;
        }

        internal virtual string DefSubstitutionFallbackFontName
        {
            get { return c_DefSubstitutionFallbackFontName; }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeSubstitutionFallbackFontName()
        {
            return _substitutionFallbackFontName != DefSubstitutionFallbackFontName;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetSubstitutionFallbackFontName()
        {
            _substitutionFallbackFontName = DefSubstitutionFallbackFontName;
        }

        internal virtual bool DefUseOldSubstitutionAlgorithm
        {
            get { return c_DefUseOldSubstitutionAlgorithm; }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeUseOldSubstitutionAlgorithm()
        {
            // Reads through the property, so it reflects the flag bit in _flags.
            return UseOldSubstitutionAlgorithm != DefUseOldSubstitutionAlgorithm;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetUseOldSubstitutionAlgorithm()
        {
            UseOldSubstitutionAlgorithm = DefUseOldSubstitutionAlgorithm;
        }
        internal virtual EmbeddedFontsGlyphsBuildMode DefEmbeddedFontsGlyphsBuildMode
        {
            get { return c_DefEmbeddedFontsGlyphsBuildMode; }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeEmbeddedFontsGlyphsBuildMode()
        {
            return _embeddedFontsGlyphsBuildMode != DefEmbeddedFontsGlyphsBuildMode;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetEmbeddedFontsGlyphsBuildMode()
        {
            _embeddedFontsGlyphsBuildMode = DefEmbeddedFontsGlyphsBuildMode;
        }

        /// <summary>
        /// Builds the default flags from the default boolean. When DefUseOldSubstitutionAlgorithm
        /// is false the result is 0, and when it is true the result is 1.
        /// </summary>
        internal int DefFlags
        {
            get
            {
                int flags = 0;
                if (DefUseOldSubstitutionAlgorithm)
                    flags |= c_flgUseOldSubstitutionAlgorithm;
                return flags;
            }
        }
        /// <summary>
        /// Copies all properties from the source FontProcessingOptions object to this one.
        /// </summary>
        /// <param name="source">A FontProcessingOptions object which properties should be copied to this one.</param>
        public void AssignFrom(FontProcessingOptions source)
        {
            // Fields are copied directly, so source must not be null.
            _fontHandling = source._fontHandling;
            _substitutionFallbackFontName = source._substitutionFallbackFontName;
            _flags = source._flags;
            _embeddedFontsGlyphsBuildMode = source._embeddedFontsGlyphsBuildMode;
        }

        /// <summary>
        /// Resets all the properties of a FontProcessingOptions object to their default values.
        /// </summary>
        public void Reset()
        {
            _fontHandling = DefFontHandling;
            _substitutionFallbackFontName = DefSubstitutionFallbackFontName;
            // DefFlags is used rather than a literal so that an overridden
            // DefUseOldSubstitutionAlgorithm also resets the bit.
            _flags = DefFlags;
            _embeddedFontsGlyphsBuildMode = DefEmbeddedFontsGlyphsBuildMode;
        }

        /// <summary>
        /// Specifies whether embedding and substituting of fonts should be performed for the current C1PrintDocument.
        /// </summary>
        [XmlAttribute("FontHandling")]
        [C1Description("FontProcessingOptions.FontHandling", "Indicates how font embedding and substitution are handled by the current C1PrintDocument.")]
        public FontHandling FontHandling
        {
            get
            {
                return _fontHandling;
            }
            set
            {
                _fontHandling = value;
            }
        }

        /// <summary>
        /// Specifies the name of a font used when a document or report cannot find a suitable font to display a text.
        /// </summary>
        [XmlAttribute("SubstitutionFallbackFontName")]
        [C1Description("FontProcessingOptions.SubstitutionFallbackFontName", "Specifies the name of a font used when a document or report cannot find a suitable font to display a text.")]
        public string SubstitutionFallbackFontName
        {
            get
            {
                return _substitutionFallbackFontName;
            }
            set
            {
                _substitutionFallbackFontName = value;
            }
        }

        /// <summary>
        /// Specifies whether to use the old (prior to 2013v1 release) algorithm of font substitution.
        /// </summary>
        [XmlAttribute("UseOldSubstitutionAlgorithm")]
        [C1Description("FontProcessingOptions.UseOldSubstitutionAlgorithm", "Specifies whether to use the old (prior to 2013v1 release) algorithm of font substitution.")]
        [System.ComponentModel.Browsable(false)]
        [Obsolete]
        public bool UseOldSubstitutionAlgorithm
        {
            get
            {
                // Only bit c_flgUseOldSubstitutionAlgorithm of _flags is read or written here, and
                // any other bits are left as they are.
                return Utils.GetFlag(_flags, c_flgUseOldSubstitutionAlgorithm);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgUseOldSubstitutionAlgorithm, value);
            }
        }

        /// <summary>
        /// Gets or sets method used to build glyphs when embedding fonts (only for True Type fonts wtih (TTF) extension).
        /// </summary>
        [XmlAttribute("EmbeddedFontsGlyphsBuildMode")]
        [C1Description("FontProcessingOptions.EmbeddedFontsGlyphsBuildMode", "Specifies method used to build glyphs of EmbeddedFont")]
        public EmbeddedFontsGlyphsBuildMode EmbeddedFontsGlyphsBuildMode
        {
            get
            {
                return _embeddedFontsGlyphsBuildMode;
            }
            set
            {
                _embeddedFontsGlyphsBuildMode = value;
            }
        }

        /// <summary>
        /// The interface calls route to the virtual NS_ methods so that subclasses can add their
        /// own properties.
        /// </summary>
        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }
    }
}
