/*
 * Holds one worksheet cell's value and style, and turns cells into BIFF8 records and back. The
 * value field may hold a plain object, an IValue wrapper carrying a hyperlink, or a BiffFormula
 * holding the cached result. Value, Hyperlink and _formula wrap and unwrap that field, so the
 * Value getter hands back the inner value of any IValue wrapper. When loading, Read sends each
 * cell record to ReadSingleCell or ReadMultiCell, and both end in StoreCell, which resolves the
 * style, converts date-formatted numbers and places the cell. When saving, WriteRecord is called
 * for each column position and returns how many columns it used. It packs runs into MULBLANK or
 * MULRK records and otherwise passes the cell to WriteSingleCell.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;



namespace C1.C1Excel
{
    internal class XLCell : ICloneable
    {
        /// <summary>
        /// Either the raw cell value or a wrapper (an IValue link or a BiffFormula) that holds the
        /// value in its own Value. Read it through Value unless you need the wrapper itself.
        /// </summary>
        private object _value;
        private XLStyle _style;

        #region ** ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Clones without a sheet, so the style is cloned against a null book.
        /// </summary>
        public XLCell Clone()
        {
            return Clone(null);
        }
        /// <summary>
        /// MemberwiseClone copies the fields and the Formula text by reference. The value is then
        /// replaced by its own clone when it is ICloneable, and the style is cloned against the
        /// target sheet's book, or against null when no sheet is given.
        /// </summary>
        internal XLCell Clone(XLSheet sheet)
        {
            XLCell c = (XLCell)MemberwiseClone();
            if ((_value is ICloneable))
            {
                c._value = ((ICloneable)_value).Clone();
            }
            if (_style != null)
            {
                c.Style = _style.Clone(sheet != null ? sheet.Book : null);
            }
            return c;
        }

        #endregion

        #region ** Value

        public object Value
        {
            get
            {
                // Unwraps an IValue wrapper, so callers see the displayed value rather than the
                // link object.
                var ivalue = _value as IValue;
                return ivalue != null ? ivalue.Value : _value;
            }
            set
            {
                // Writing through the wrapper keeps an attached hyperlink while replacing the
                // value it shows.
                var ivalue = _value as IValue;
                if (ivalue != null)
                {
                    ivalue.Value = value;
                }
                else
                {
                    this._value = value;
                }
            }
        }

        #endregion

        #region ** Style

        public XLStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                this._style = value;
            }
        }

        #endregion

        #region ** Hyperlink

        public string Hyperlink
        {
            get
            {
                // Only a wrapped value carries a link; a plain value reports null.
                var link = this._value as IValue;
                return link != null ? link.Link : null;
            }
            set
            {
                IValue link = this._value as IValue;
                if (link != null)
                {
                    // Clearing the link unwraps the value. For example, a link cell showing 42
                    // goes back to holding just 42.
                    if (string.IsNullOrEmpty(value))
                    {
                        _value = link.Value;
                    }
                    else
                    {
                        link.Link = value;
                    }
                }
                else
                {
                    // An empty link on an unwrapped cell does nothing. Otherwise the current value
                    // is wrapped in an XLLink, and if the cell was empty, the link text itself
                    // becomes the displayed value.
                    if (!string.IsNullOrEmpty(value))
                    {
                        _value = new XLLink() { Link = value, Value = _value != null ? _value : value };
                    }
                }
            }
        }

        #endregion

        #region ** Formula 


        /// <summary>
        /// Free-standing formula text. Apart from the memberwise copy in Clone, nothing in this
        /// class reads or writes it, and it is separate from the binary formula kept in the value
        /// field.
        /// </summary>
        public string Formula
        {
            get;
            set;
        }

        /// <summary>
        /// The parsed binary formula, present only when the value field is a BiffFormula. Setting
        /// null replaces the wrapper with its inner value. Setting a formula moves the current
        /// value into it as the cached result and installs it as the value field, so the cell value
        /// survives in both cases.
        /// </summary>
        internal BiffFormula _formula
        {
            get
            {
                return _value is BiffFormula ? (BiffFormula)_value : null;
            }
            set
            {
                if (value == null)
                {
                    this._value = this.Value;
                }
                else
                {
                    value.Value = this.Value;
                    this._value = value;
                }
            }
        }

        #endregion

        #region ** Methods

        public void SetValue(object value, XLStyle style)
        {
            // A leading apostrophe is moved into the style's QuotePrefix flag, so "'0123" is
            // stored as "0123". The flag is set on the passed style object itself, and when there
            // is no style the apostrophe stays in the value.
            if (style != null && value != null && value.ToString().StartsWith("'"))
            {
                value = value.ToString().Substring(1);
                style.QuotePrefix = true;
            }
            this.Value = value;
            this.Style = style;
        }
        /// <summary>
        /// Builds a display string. Strings, StringBuilders and enums use ToString, errors use
        /// their message, and dates use the current culture's short date. Numbers and booleans go
        /// through double, so true reads "1" and 3.5f reads "3.5". Null and any other type give an
        /// empty string.
        /// </summary>
        public string Text
        {
            get {
                object value = this.Value;
                if (value is string || value is StringBuilder || value is System.Enum)
                {
                    return value == null ? string.Empty : value.ToString();
                }
                Exception ex = value as Exception;
                if (ex != null)
                {
                    return ex.Message;
                }
                if (value == null)
                {
                    return string.Empty;
                }
                if (value is DateTime)
                {
                    return ((DateTime)value).ToShortDateString();
                }
                if (value is float || value is decimal || value is double)
                {
                    return Convert.ToDouble(value).ToString();
                }
                if (value is int || value is long || value is short || value is sbyte || value is bool || value is uint || value is ulong || value is ushort || value is byte)
                {
                    return Convert.ToDouble(value).ToString();
                }
                return string.Empty;
            }
        }

        #endregion

        #region ** BIFF8 RECORDS processing

        /// <summary>
        /// Replaces the value field outright, dropping any link or formula wrapper, which the Value
        /// setter would keep.
        /// </summary>
        internal void SetValue(object value)
        {
            this._value = value;
        }

        /// <summary>
        /// Sends a cell record to a reader by its code. Multi-cell records hold a run of columns in
        /// one row, and codes not listed are ignored.
        /// </summary>
        internal static void Read(XLSheet sheet, BiffReader br)
        {
            switch (br.Code)
            {
                case BiffCode.MULBLANK:
                case BiffCode.MULRK:
                    ReadMultiCell(sheet, br);
                    return;

                case BiffCode.BLANK:
                case BiffCode.NUMBER:
                case BiffCode.LABEL:
                case BiffCode.BOOLERR:
                case BiffCode.FORMULA:
                case BiffCode.LABELSST:
                case BiffCode.RK:
                    ReadSingleCell(sheet, br);
                    return;
            }
        }


        /// <summary>
        /// Writes the records for the cell at this position and returns how many columns they
        /// cover, so the caller moves ahead by that count. A run of two or more valueless cells
        /// becomes one MULBLANK. Otherwise a run of two or more RK-encodable numbers becomes one
        /// MULRK. Anything else, including a lone blank or a lone number, goes to WriteSingleCell
        /// and counts as 1.
        /// </summary>
        internal static int WriteRecord(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            int mulblank_count = GetMulBlankCount(sheet, rowIndex, colIndex);
            if (mulblank_count > 1)
            {
                bw.Open(BiffCode.MULBLANK);
                bw.Write((short)rowIndex);
                bw.Write((short)colIndex);
                for (int i = 0; i < mulblank_count; i++)
                {
                    var cell = sheet.GetCell(rowIndex, colIndex + i);
                    // The style index falls back from the cell to its row and then to its column;
                    // index 0 means nothing was found at that level.
                    var ixfe = cell != null ? sheet.Book.GetStyleIndex(cell.Style) : 0;
                    if (ixfe == 0)
                    {
                         ixfe = sheet.Book.GetStyleIndex(sheet.Rows[rowIndex].Style);
                    }
                     if (ixfe == 0)
                     {
                             ixfe = sheet.Book.GetStyleIndex(sheet.Columns[colIndex + i].Style);
                     }
                    bw.Write((ushort)ixfe);
                }
                // Both multi-cell records end with the index of the last column in the run.
                bw.Write((short)(colIndex + mulblank_count - 1));
                bw.Close();
                return mulblank_count;
            }
            else
            {
                int mulrk_count = GetMulRKCount(sheet, rowIndex, colIndex);
                if (mulrk_count > 1)
                {
                    bw.Open(BiffCode.MULRK);
                    bw.Write((short)rowIndex);
                    bw.Write((short)colIndex);
                    for (int i = 0; i < mulrk_count; i++)
                    {
                        var cell = sheet.GetCell(rowIndex, colIndex + i);
                        var ixfe = cell != null ? sheet.Book.GetStyleIndex(cell.Style) : 0;
                        if (ixfe == 0)
                        {
                            ixfe = sheet.Book.GetStyleIndex(sheet.Rows[rowIndex].Style);
                        }
                        if (ixfe == 0)
                        {
                            ixfe = sheet.Book.GetStyleIndex(sheet.Columns[colIndex + i].Style);
                        }
                        bw.Write((ushort)ixfe);
                        // RK encoding of an integer: the value is shifted left two bits, bit 1 is
                        // set to mark an integer and bit 0 is left clear for no divide-by-100, so
                        // 5 becomes 22. GetMulRKCount has already checked that this cell exists
                        // and fits.
                        var number = (int)Convert.ToDouble(cell.Value) << 2 | 2;
                        bw.Write(number);
                    }
                    bw.Write((short)(colIndex + mulrk_count - 1));
                    bw.Close();
                    return mulrk_count;
                }
                else
                {
                    WriteSingleCell(sheet, bw, rowIndex, colIndex);
                    return 1;
                }
            }
        }
        /// <summary>
        /// Counts consecutive columns from colIndex whose cell is missing or has no value field. It
        /// stops at the first cell with a value or at the column count, and gives 0 when the
        /// starting cell has a value.
        /// </summary>
        static int GetMulBlankCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int mulblank_count = colIndex;
            for (; mulblank_count < sheet.Columns.Count; mulblank_count++)
            {
                var cell = sheet.GetCell(rowIndex, mulblank_count);
                if (cell != null && cell._value != null) break;
            }
            return mulblank_count - colIndex;
        }
        /// <summary>
        /// Counts consecutive columns that hold RK-encodable numbers without a link. Unlike the
        /// blank count, a missing cell ends the run.
        /// </summary>
        static int GetMulRKCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int mulblank_count = colIndex;
            for (; mulblank_count < sheet.Columns.Count; mulblank_count++)
            {
                var cell = sheet.GetCell(rowIndex, mulblank_count);
                if (cell == null || !cell.IsRKValue || cell.Hyperlink != null) break;
            }
            return mulblank_count - colIndex;
        }

        /// <summary>
        /// True only for a numeric value with no formula that survives RK integer encoding.
        /// </summary>
        private bool IsRKValue
        {
            get { 
                if (this._formula != null) return false;
                object value = this.Value;
                return value is byte || value is sbyte || value is short || value is ushort
                        || value is int || value is uint || value is long || value is ulong
                        || value is float || value is double || value is decimal
                           ? IsValidRK(Convert.ToDouble(value)) : false; 
            }
        }

        /// <summary>
        /// Round-trips the number through the RK integer form. 7 passes and 2.5 fails, because the
        /// cast drops the fraction. Integers from -2^29 to 2^29-1 pass. 2^29 fails, because
        /// shifting it left two bits overflows to int.MinValue and shifting back gives -2^29.
        /// </summary>
        private static bool IsValidRK(double number)
        {
            var rk = (int)number << 2 | 2;
            return number == rk >> 2;
        }

        /// <summary>
        /// Writes one cell's records: an HLINK record first when the cell has a link, then one
        /// value record chosen by the value's type. A missing row list or cell writes nothing.
        /// </summary>
        static void WriteSingleCell(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            var row = sheet.Rows[rowIndex];
            if (row._cells == null || colIndex >= row._cells.Count) return;
            XLCell c = row._cells[colIndex];
            if (c == null) return;
            // Grows the run of identical links to the right, then extends it down row by row, so
            // one HLINK covers the whole rectangle. For example, the same link in columns 1-3 of
            // rows 2 and 3 gives a 2x3 rectangle. Links on the absorbed cells are cleared, which
            // also unwraps their values, so they are not written again when those cells come up.
            if (c.Hyperlink != null && c.Hyperlink.Length > 0)
            {
                int deltaCol = 1;
                for (int colTo = colIndex + 1; colTo < sheet.Columns.Count; colTo++)
                {
                    if (!c.Hyperlink.Equals(sheet[rowIndex, colTo].Hyperlink))
                    {
                        break;
                    }
                    else
                    {
                        sheet[rowIndex, colTo].Hyperlink = null;
                        deltaCol++;
                    }
                }
                // A row joins the rectangle only when every column in the width matched; a
                // partially matching row keeps its links for a rectangle of its own.
                int deltaRow = 1;
                for (int rowTo = rowIndex + 1; rowTo < sheet.Rows.Count; rowTo++)
                {
                    int count = 0;
                    for (int col = colIndex; col < colIndex + deltaCol; col++)
                    {
                        if (c.Hyperlink.Equals(sheet[rowTo, col].Hyperlink))
                        {
                            count++;
                        }
                    }
                    if (count != deltaCol)
                        break;
                    for (int col = colIndex; col < colIndex + deltaCol; col++)
                        sheet[rowTo, col].Hyperlink = null;
                    deltaRow++;
                }
                XLHyperlink link = new XLHyperlink(rowIndex, colIndex, deltaRow, deltaCol, c.Hyperlink);
                bw.Open(BiffCode.HLINK);
                link.Save(bw);
                bw.Close();
            }
            // Empty, image and shape values need no record when there is no style and no formula.
            // With a style they fall through to a BLANK record that carries the format.
            object val = c.Value;
            if ((val == null || val == DBNull.Value || val.Equals(string.Empty) || val is Image || val is XLShape) &&
                (c.Style == null && c._formula == null)) return;
            int ixfe = sheet.Book.GetStyleIndex(c.Style);
                
            if (ixfe == 0)
            {
                ixfe = sheet.Book.GetStyleIndex(sheet.Rows[rowIndex].Style);
            }
            if (ixfe == 0)
            {
                ixfe = sheet.Book.GetStyleIndex(sheet.Columns[colIndex].Style);
            }
            // A formula is written as FORMULA with its cached result in the fixed 8-byte result
            // field. A number is stored as a double. When the last two bytes are 0xFFFF, the first
            // byte is a type (0 string, 1 boolean, 2 error, 3 empty) and the third byte holds the
            // boolean or error code.
            if (c._formula != null && c._formula.Data != null)
            {
                // A formula without a sheet is given the owning sheet before its record is
                // written.
                if (c._formula.Sheet == null) c._formula.Sheet = sheet;
                byte[] data = c._formula.Data;
                if (data != null)
                {
                    bw.Open(BiffCode.FORMULA);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    if (val is string)
                    {
                        bw.Write((byte)0);
                        bw.Write((byte)0);
                        bw.Write((int)0);
                        bw.Write((ushort)0xFFFF);
                    }
                    else if (val is bool)
                    {
                        bw.Write((byte)1);
                        bw.Write((byte)0);
                        bw.Write((byte)((bool)val ? 1 : 0));
                        bw.Write((short)0);
                        bw.Write((byte)0);
                        bw.Write((ushort)0xFFFF);
                    }
                    else if (val is Exception)
                    {
                        val = GetErrorCode((Exception)val);
                        bw.Write((byte)2);
                        bw.Write((byte)0);
                        bw.Write((byte)val);
                        bw.Write((short)0);
                        bw.Write((byte)0);
                        bw.Write((ushort)0xFFFF);
                    }
                    else if (val == null)
                    {
                        bw.Write((byte)3);
                        bw.Write((byte)0);
                        bw.Write((int)0);
                        bw.Write((ushort)0xFFFF);
                    }
                    else if (val is DateTime)
                    {
                        bw.Write(ToExcelDate((DateTime)val));
                    }
                    else
                    {
                        bw.Write(Convert.ToDouble(val));
                    }
                    FormulaFlags options = c._formula.Options;
                    // Unless the book is in manual mode, the written flags tell the reader to
                    // recalculate the formula on load. Only the low byte of the options is kept.
                    if (sheet.Book != null && sheet.Book.CalculationMode != CalculationMode.Manual)
                    {
                        options |=  FormulaFlags.RecalcAlways;
                    }
                    
                    ushort flags = (ushort)((ushort)options & 0xFF);
                    bw.Write(flags);
                    // Four zero bytes come before the formula token data.
                    bw.Write((int)0);
                    bw.Write(data);
                    bw.Close();

                    // Shared and array formulas carry their extra data in an ARRAY or SHRFMLA
                    // record that follows the FORMULA record.
                    data = c._formula.SharedData;
                    if (data != null)
                    {
                        bw.Open(c._formula.IsArray ? BiffCode.ARRAY : BiffCode.SHRFMLA);
                        bw.Write(data);
                        bw.Close();
                    }
                    //store string value
                    if (val is string)
                    {
                        bw.Open(BiffCode.STRINGRESULT);
                        bw.Write((string)val);
                        bw.Close();
                    }
                    return;
                }
            }

            // Reached by empty values that have a style, and by formulas that have no data.
            if (val == null || val == DBNull.Value || val.Equals(string.Empty) || val is Image || val is XLShape)
            {
                bw.Open(BiffCode.BLANK);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Close();
                return;
            }

            if (val is string)
            {
                // Strings already in the shared string table are written by index; any other
                // string is written inline as a LABEL.
                int sstIndex = sheet.Book._sst.IndexOf((string)val);
                if (sstIndex > -1)
                {
                    bw.Open(BiffCode.LABELSST);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(sstIndex);
                    bw.Close();
                    return;
                }
                bw.Open(BiffCode.LABEL);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((string)val);
                bw.Close();
                return;
            }

            if (val is byte || val is sbyte || val is short || val is ushort ||
                val is int || val is uint || val is long || val is ulong ||
                val is float || val is double || val is decimal)
            {
                // Floats pass through decimal, which keeps at most seven significant digits, so
                // 0.1f is written as 0.1 rather than its binary expansion 0.100000001490116.
                if (val is float) val = Convert.ToDecimal(val);
                double number = Convert.ToDouble(val);
                if (double.IsNaN(number) || double.IsInfinity(number))
                {
                    // NaN and infinities cannot be stored as numbers, so they become error cells:
                    // NaN as #N/A (0x2A) and infinity as #DIV/0! (0x07), matching GetErrorValue.
                    int errorCode = double.IsNaN(number) ? 0x2A : 0x07;
                    bw.Open(BiffCode.BOOLERR);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((byte)errorCode);
                    bw.Write((byte)1);
                    bw.Close();
                    return;
                }

                // Integers in RK range use the 4-byte RK form; every other number uses a full
                // 8-byte NUMBER.
                if (IsValidRK(number))
                {
                    int rk = (int)number << 2 | 2;
                    bw.Open(BiffCode.RK);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(rk);
                    bw.Close();

                }
                else
                {
                    bw.Open(BiffCode.NUMBER);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(number);
                    bw.Close();
                }
                return;
            }

            if (val is bool)
            {
                // In BOOLERR the second byte tells a boolean (0) from an error code (1).
                val = (byte)((bool)val ? 1 : 0);
                bw.Open(BiffCode.BOOLERR);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)val);
                bw.Write((byte)0);
                bw.Close();
                return;
            }

            if (val is DateTime)
            {
                // Dates are stored as serial numbers, and only the cell's format shows them as
                // dates.
                val = ToExcelDate((DateTime)val);
                bw.Open(BiffCode.NUMBER);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((double)val);
                bw.Close();
                return;
            }

            if (val is Exception)
            {
                val = GetErrorCode((Exception)val);
                bw.Open(BiffCode.BOOLERR);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)val);
                bw.Write((byte)1);
                bw.Close();
                return;
            }

            // Any other type is written as text. When the value is IFormattable and the style has
            // a non-empty format, that format is applied in the invariant culture; otherwise plain
            // ToString is used.
            XLStyle st = c.Style;
            val = val is IFormattable && st != null && st.Format != null && (st.Format).Length > 0 ?
                ((IFormattable)val).ToString(st.Format, CultureInfo.InvariantCulture) :
                val.ToString();
            bw.Open(BiffCode.LABEL);
            bw.Write((ushort)rowIndex);
            bw.Write((ushort)colIndex);
            bw.Write((ushort)ixfe);
            bw.Write((string)val);
            bw.Close();
        }

        /// <summary>
        /// Reads the row, column and style index that all single-cell records share, then reads the
        /// value by record type. Every case falls through to BLANK, which stores the cell.
        /// </summary>
        static void ReadSingleCell(XLSheet sheet, BiffReader br)
        {
            C1XLBook book = sheet.Book;
            int rowIndex = br.ReadUInt16();
            int colIndex = br.ReadUInt16();

            int format = br.ReadIXFE();

            object val = null;
            BiffFormula formula = null;

            switch (br.Code)
            {
                case BiffCode.LABEL:
                    val = br.ReadString();
                    goto case BiffCode.BLANK;
                case BiffCode.LABELSST:
                    int sstIndex = br.ReadInt32();
                    // A string table index out of range leaves the cell empty instead of failing.
                    if (sstIndex > -1 && sstIndex < book._sst.Count)
                    {
                        val = book._sst[sstIndex];
                    }
                    goto case BiffCode.BLANK;
                case BiffCode.NUMBER:
                    val = br.ReadDouble();
                    goto case BiffCode.BLANK;
                case BiffCode.RK:
                    val = br.ReadRK();
                    goto case BiffCode.BLANK;
                case BiffCode.FORMULA:
                    // The 8-byte result field is first read as bytes. If its last two bytes are
                    // not 0xFFFF it holds a number, which is reread as a double from its start at
                    // offset 6.
                    byte cType = br.ReadByte();
                    br.ReadByte(); //unused
                    byte cVal = br.ReadByte();
                    br.ReadBytes(3); //unused
                    ushort flags = (ushort)br.ReadUInt16();
                    if (flags != 0xFFFF)
                    {
                        br.Position = 6;
                        val = br.ReadDouble();
                    }
                    else
                    {
                        switch (cType)
                        {
                            case 0: //string
                                val = string.Empty;
                                break;
                            case 1: //boolean
                                val = cVal != 0;
                                break;
                            case 2: //error code
                                val = GetErrorValue(cVal);
                                break;
                            case 3: //empty
                                val = null;
                                break;
                        }
                    }
                    // The formula is built from the rest of this record before the next record is
                    // read below.
                    formula = new BiffFormula(sheet, br);
                    if (flags == 0xFFFF && cType == 0)
                    {//string formula  
                        // A string result lives in the next record, which is read here. If that
                        // record is not STRINGRESULT, the value stays an empty string.
                        br.Read(); //read string record
                        if (br.Code == BiffCode.STRINGRESULT)
                        {
                            val = br.ReadString();
                        }
                    }
                    goto case BiffCode.BLANK;
                case BiffCode.BOOLERR:
                    byte b = br.ReadByte();
                    bool isError = br.ReadByte() != 0;
                    // The second byte decides whether the first byte is a boolean or an error
                    // code.
                    val = isError ? GetErrorValue(b) : (object)(b != 0);
                    goto case BiffCode.BLANK;
                case BiffCode.BLANK:
                    StoreCell(sheet, rowIndex, colIndex, format, val, formula);
                    break;
            }
        }

        /// <summary>
        /// Expands a MULBLANK or MULRK record into single cells. The entry count is the record size
        /// less 6 bytes for the row, first column and last column. MULBLANK entries are 2-byte
        /// style indexes and MULRK entries add a 4-byte RK, so a 24-byte MULRK holds 3 cells.
        /// </summary>
        static void ReadMultiCell(XLSheet sheet, BiffReader br)
        {
            int row = br.ReadUInt16();
            int firstCol = br.ReadUInt16();
            bool validate = false;
            int count = 0;
            ushort[] ixfes = null;
            double[] rks = null;
            switch (br.Code)
            {
                case BiffCode.MULBLANK:
                    count = (br._size - 6) / 2;
                    ixfes = new ushort[count];
                    for (int i = 0; i < count; i++)
                    {
                        ixfes[i] = br.ReadIXFE();
                    }
                    validate = true;
                    break;
                case BiffCode.MULRK:
                    count = (br._size - 6) / 6;
                    ixfes = new ushort[count];
                    rks = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        ixfes[i] = br.ReadIXFE();
                        rks[i] = br.ReadRK();
                    }
                    break;
                default:
                    return;
            }
            br.ReadInt16(); //last col 	
            object val = null;
            for (int i = 0; i < count; i++)
            {
                if (rks != null) val = rks[i];
                // Blank entries with the default style index 0 carry nothing and are skipped;
                // MULRK entries are always stored.
                if (validate && val == null && ixfes[i] == 0) continue;
                StoreCell(sheet, row, firstCol + i, ixfes[i], val, null);
            }
        }

        /// <summary>
        /// Resolves the style index against the book's style list, where an index out of range
        /// means no style. A double with a date format is turned into a DateTime using the book's
        /// date system, and if that conversion throws, the double is kept. The formula is attached
        /// only when the book keeps formulas; otherwise the _formula setter leaves the plain value.
        /// </summary>
        private static void StoreCell(XLSheet sheet, int row, int col, int ixfe, object value, BiffFormula formula)
        {
            XLStyle style = ixfe < sheet.Book._styles.Count ? sheet.Book._styles[ixfe] : null;
            if ((value is double) && style != null && style.Format != null)
            {
                string fstr = XLStyle.FormatXLToDotNet(style.Format).ToLower();
                if (style.IsDateFormat)
                {
                    try
                    {
                        value = FromExcelDate((double)value, sheet.Book._use1904DateSystem);
                    }
                    catch { }
                }
            }
            XLCell c = sheet[row, col];
            c.Value = value;
            c.Style = style;
            c._formula = sheet.Book.KeepFormulas ? formula : null;
        }

        /// <summary>
        /// Maps a BIFF error byte to an exception whose message is the error text; unknown codes
        /// become #N/A!.
        /// </summary>
        internal static Exception GetErrorValue(byte errorCode)
        {
            switch (errorCode)
            {
                case 0x00: return new Exception("#NULL!");
                case 0x07: return new Exception("#DIV/0!");
                case 0x0F: return new Exception("#VALUE!");
                case 0x17: return new Exception("#REF!");
                case 0x1D: return new Exception("#NAME?");
                case 0x24: return new Exception("#NUM!");
                case 0x2A: return new Exception("#N/A!");
                default: return new Exception("#N/A!");
            }
        }

        /// <summary>
        /// The reverse of GetErrorValue, done by keyword search in the upper-cased message in this
        /// order. "#DIV/0!" gives 0x07, and a message that matches nothing gives 0x2A.
        /// </summary>
        internal static byte GetErrorCode(Exception x)
        {
            string text = x.Message.ToUpper();
            if (text.IndexOf("NULL") >= 0) return 0x00;
            if (text.IndexOf("DIV") >= 0) return 0x07;
            if (text.IndexOf("VALUE") >= 0) return 0x0F;
            if (text.IndexOf("REF") >= 0) return 0x17;
            if (text.IndexOf("NAME") >= 0) return 0x1D;
            if (text.IndexOf("NUM") >= 0) return 0x24;
            if (text.IndexOf("N/A") >= 0) return 0x2A;
            return 0x2A;
        }
        /// <summary>
        /// Excel's 1900 system counts a 29 February 1900 that never existed, so serials before 1
        /// March 1900 are one day off from OLE Automation dates. This date marks where the
        /// correction applies.
        /// </summary>
        static DateTime _checkDate = new DateTime(1900, 3, 1);
        /// <summary>
        /// Serial 1 converts to 31 Dec 1899 as an OLE date and is moved to 1 Jan 1900. In the 1904
        /// system, a result that is already in 1904 or later is moved forward four years and one
        /// day.
        /// </summary>
        internal static DateTime FromExcelDate(double value, bool use1904DateSystem)
        {
            var result = DateTime.FromOADate(value);
            if (use1904DateSystem && result.Year >= 1904)
            {
                result = result.AddYears(4);
                result = result.AddDays(1);
            }
            if (result < _checkDate) result = result.AddDays(1);

            return result;
        }
        /// <summary>
        /// The reverse correction. A date before 1 March 1900 loses a day, so 1 Jan 1900 (OLE
        /// serial 2) is written as 1. Serials of 1 or less are left as they are.
        /// </summary>
        internal static double ToExcelDate(DateTime date)
        {
            var result = date.ToOADate();
            if (date < _checkDate && result > 1) result--;
            return result;
        }
        #endregion
    }
}
