/*
 * Parses an OpenType or TrueType font from a byte array. The constructor reads the offset table
 * and the table directory in order. Each table is parsed lazily the first time its property is
 * read, using a seek to the offset in its directory record. Every table shares the one base class
 * reader, so each Read method seeks before parsing. Some tables need values from others: hmtx
 * needs hhea and maxp, loca needs maxp and head, and glyf needs loca. For CFF-flavoured fonts, a
 * separate CFFTypeSourceParser is built over a copy of the CFF table's bytes.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    internal class OpenTypeSourceParser : FontSourceParser
    {
        #region Fields
        OffsetTable OffsetTable { get; set; }
                
        // Table records
        TableRecord[] TableRecords;

        /// <summary>
        /// Copied from the offset table, where it is set when the font's first four bytes read
        /// "OTTO".
        /// </summary>
        public bool HasCFFData { get; private set; }

        #endregion

        #region ** properties
        
        CFFTypeSourceParser cffTypeSourceParser;
        
        /// <summary>
        /// Returns null for fonts without CFF data. Otherwise it builds the CFF parser on first
        /// use; if there is no CFF record, the result stays null and the read is tried again on the
        /// next access.
        /// </summary>
        internal CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (HasCFFData)
                {
                    if (cffTypeSourceParser == null)
                    {
                        ReadCFF();
                    }
                }
                else
                {
                    return null;
                }
                return cffTypeSourceParser;
            }
        }

        void ReadCFF()
        {
            var cffRecord = GotoTableOffset(C1.Pdf.Reader.Font.Constant.CFF);
            if (cffRecord != null)
            {
                // GotoTableOffset has already moved the cursor to the table's start, so this
                // copies exactly the table's bytes and the CFF parser sees them from offset 0.
                byte[] data = _reader.GetByteArray((int)cffRecord.Length);
                cffTypeSourceParser = new CFFTypeSourceParser(data);
            }
        }

        /// <summary>
        /// Each table property follows the same pattern: a null field triggers its Read method. If
        /// the table is absent, the property returns null and the read is tried again on every
        /// access.
        /// </summary>
        internal HeadTable Head
        {
            get
            {
                if (head == null)
                {
                    ReadHead();
                }
                return head;
            }
        }

        internal CMapTable Cmap
        {
            get
            {
                if (cmap == null)
                {
                    ReadCMap();
                }
                return cmap;
            }
        }

        internal HheaTable Hhea
        {
            get
            {
                if (hhea == null)
                {
                    ReadHhea();
                }
                return hhea;
            }
        }

        internal MaxpTable Maxp
        {
            get
            {
                if (maxp == null)
                {
                    ReadMaxp();
                }
                return maxp;
            }
        }

        internal HmtxTable Hmtx
        {
            get
            {
                if (hmtx == null)
                {
                    ReadHmtx();
                }
                return hmtx;
            }
        }

        internal NameTable Name
        {
            get
            {
                if (name == null)
                {
                    ReadName();
                }
                return name;
            }
        }

        internal PostTable Post
        {
            get
            {
                if (post == null)
                {
                    ReadPost();
                }
                return post;
            }
        }

        internal GlyfTable GlyfTable
        {
            get
            {
                if (glyfTable == null)
                {
                    ReadGlyf();
                }
                return glyfTable;
            }
        }

        internal LocaTable Loca
        {
            get
            {
                if (loca == null)
                {
                    ReadLoca();
                }
                return loca;
            }
        }
        #endregion

        #region ** ctors

        /// <summary>
        /// The directory records are read one after another, straight after the offset table, so
        /// parsing the offset table must leave the cursor at the first record.
        /// </summary>
        public OpenTypeSourceParser(byte[] data) : base(data)
        {
            this.OffsetTable = new OffsetTable();
            this.OffsetTable.Parser(_reader);
            this.HasCFFData = this.OffsetTable.HasCFFData;
            // One record for each table the offset table declares; a count of zero gives an empty
            // directory.
            this.TableRecords = new TableRecord[this.OffsetTable.NumTables];

            for (int i = 0; i < this.OffsetTable.NumTables; i++)
            {
                this.TableRecords[i] = new TableRecord();
                this.TableRecords[i].Parser(_reader);
            }
        }

        #endregion

        #region ** private function
        /// <summary>
        /// Finds the first record whose tag matches. It sets the cursor to that table's offset and
        /// returns the record, or returns null and leaves the cursor alone.
        /// </summary>
        TableRecord GotoTableOffset(string tableTag)
        {
            var target = this.TableRecords.FirstOrDefault(x => x.TableName == tableTag);
            if (target != null)
            {
                _reader.Offset = target.Offset;
                return target;
            }
            return null;
        }

        #endregion

        #region ** 读取表格数据
        HeadTable head;
        public void ReadHead()
        {
            if (this.GotoTableOffset(C1.Pdf.Reader.Font.Constant.HEAD) != null)
            {
                head = new HeadTable();
                head.Parser(_reader);
            }
        }

        CMapTable cmap;
        public void ReadCMap()
        {
            if (this.GotoTableOffset(C1.Pdf.Reader.Font.Constant.CMAP) != null)
            {
                // The record is looked up again because the table's constructor needs its details
                // as well as the seek.
                var cmapRecord = this.TableRecords.FirstOrDefault(x => x.TableName == Constant.CMAP);
                cmap = new CMapTable(cmapRecord);
                cmap.Parser(_reader);
            }
        }

        HheaTable hhea;
        public void ReadHhea()
        {
            if (this.GotoTableOffset(C1.Pdf.Reader.Font.Constant.HHEA) != null)
            {
                hhea = new HheaTable();
                hhea.Parser(_reader);
            }
        }

        MaxpTable maxp;
        public void ReadMaxp()
        {
            if (this.GotoTableOffset(Constant.MAXP) != null)
            {
                maxp = new MaxpTable();
                maxp.Parser(_reader);
            }
        }

        HmtxTable hmtx;
        public void ReadHmtx()
        {
            // The Hhea and Maxp properties may parse their own tables and move the cursor, so the
            // seek to hmtx must come last in this condition.
            if (this.Hhea != null && this.Maxp != null
                && this.GotoTableOffset(Constant.HMTX) != null)
            {
                hmtx = new HmtxTable();
                // The private fields are safe to read here because the property checks above have
                // just filled them.
                hmtx.NumberOfHMetrics = this.hhea.NumberOfHMetrics;
                hmtx.NumGlyphs = this.maxp.NumGlyphs;
                hmtx.Parser(_reader);
            }
        }

        NameTable name;
        public void ReadName()
        {
            if (this.GotoTableOffset(Constant.NAME) != null)
            {
                // The factory reads at the table's offset and may return null, in which case
                // nothing more is parsed.
                name = NameTable.CreateInstance(_reader);
                if (name != null)
                {
                    name.Parser(_reader);
                }
            }
        }

        PostTable post;
        public void ReadPost()
        {
            if (this.GotoTableOffset(Constant.POST) != null)
            {
                post = PostTable.CreateInstance(_reader);
                if (post != null)
                {
                    post.Parser(_reader);
                }
            }
        }

        LocaTable loca;
        public void ReadLoca()
        {
            // Maxp and Head are loaded before the seek, for the same cursor reason as in ReadHmtx.
            if (this.Maxp != null && this.Head != null
                && this.GotoTableOffset(Constant.LOCA) != null)
            {
                loca = new LocaTable();
                loca.NumGlyphs = this.maxp.NumGlyphs;
                loca.IndexToLocFormat = this.head.IndexToLocFormat;
                loca.Parser(_reader);
            }
        }

        GlyfTable glyfTable;
        public void ReadGlyf()
        {
            // Reading Loca may move the cursor, so the seek to glyf comes after it.
            if (this.Loca != null && this.GotoTableOffset(Constant.GLYF) != null)
            {
                var glyfRecord = this.TableRecords.FirstOrDefault(x => x.TableName == Constant.GLYF);
                glyfTable = new GlyfTable(Loca, glyfRecord, _reader);
            }
        }
        #endregion

        #region ** Test
        /// <summary>
        /// Returns an empty geometry when there is no glyf table or the glyph cannot be read.
        /// </summary>
        public override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            var glyph = GlyfTable != null ? GlyfTable.GetGlyf(glyphIndex) : null;

            if (glyph != null)
            {
                // The head field is already set here, because building the glyf table required
                // Loca, and Loca required Head.
                return glyph.GetGlyphOutlines(fontsize, this.head.UnitsPerEm, C1FillRule.Nonzero);
            }
            return new C1PathGeometry();
        }

        /// <summary>
        /// Builds the outlines of every glyph in loca order at a fixed size of 50. Glyphs that
        /// cannot be read are skipped, so a list index need not equal the glyph index.
        /// </summary>
        internal List<C1PathGeometry> ReadAllGlyf()
        {
            List<C1PathGeometry> list = new List<C1PathGeometry>();
            if (this.Loca != null && this.Head != null
                && this.GotoTableOffset(Constant.GLYF) != null)
            {
                var glyfRecord = this.TableRecords.FirstOrDefault(x => x.TableName == Constant.GLYF);
                // A new glyf table replaces the cached one, so later calls to GetGlyphOutlines use
                // this instance.
                this.glyfTable = new GlyfTable(this.loca, glyfRecord, _reader);
                // Loca holds one more offset than there are glyphs, because each glyph spans two
                // neighbouring offsets; 5 offsets give glyphs 0 to 3.
                for (int i = 0; i < this.Loca.Offsets.Length - 1; i++)
                {
                    var glyph = this.glyfTable.GetGlyf((ushort)i);
                    if (glyph != null)
                    {
                        C1PathGeometry glyphGemetry = glyph.GetGlyphOutlines(50, this.head.UnitsPerEm, C1FillRule.Nonzero);
                        list.Add(glyphGemetry);
                    }
                }
            }

            return list;
        }
        #endregion

        #region Test

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            // The hmtx advance, in font units, is converted at a size of 1.0 using the head
            // table's units per em.
            return PathHelper.FUnitsToPixels(this.Hmtx.GetAdvanceWidth(glyphIndex), 1.0d, this.Head.UnitsPerEm);
        }

        #endregion
    }
}
