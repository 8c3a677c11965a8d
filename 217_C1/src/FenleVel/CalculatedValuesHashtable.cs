/*
 * Holds calculated property values keyed by integer id, inherited from PropsHashtable<object>, and
 * beside them a 128-bit flag set that marks which values are data dependent. The three-argument
 * SetPropValue sets a value's flag before storing the value, and DeletePropValue clears the flag
 * when a value is removed. Both the values array and the flags go through the native serialization
 * writer and reader under their own ids.
 */
using System.Drawing.Imaging;
using System.Resources;
using System.ComponentModel;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CalculatedValuesHashtable : PropsHashtable<object>
    {
        // ** fields

        BitVector128 _dataDependentFlags;

        // ** constants
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;
        /// <summary>
        /// The flags id is the same number as c_pidFirst, and the values id comes right after it.
        /// </summary>
        const int c_pidDataDependentFlags = 1001;
        const int c_pidValues = 1002;

        #region NS

        internal override bool ShouldSerialize()
        {
            // Serialization is needed when the base has something to write or any data-dependent
            // bit is set.
            return base.ShouldSerialize() || _dataDependentFlags.ShouldSerialize();
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // we need to serialize object array by hand because we need to pass useBaseOnProperty=true parameter which
            // forces baseOn serialization of array items when their type has the NS_CanBeBaseOn attribute.
            writer.WriteObjectArrayProp(c_pidValues, Values, false, true);
            // flags
            if (_dataDependentFlags.ShouldSerialize())
                writer.WriteStructProp(c_pidDataDependentFlags, _dataDependentFlags);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Reads back exactly the two ids NS_Serialize writes and hands every other id to the
            // base.
            switch (reader.PropId)
            {
                case c_pidDataDependentFlags:
                    reader.ReadStruct(ref _dataDependentFlags);
                    break;
                case c_pidValues:
                    Values = reader.ReadObjectArray<object>();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Walks the keys from last to first because each deletion shifts the later indices, so a
        /// forward loop would skip the entry after each removed one.
        /// </summary>
        public void ClearDataIndependentValues()
        {
            for (int idx = Count - 1; idx >= 0; --idx)
            {
                if (!IsDataDependent(Keys[idx]))
                    DeletePropValue(Keys[idx]);
            }
        }

        public override void DeletePropValue(int propKey)
        {
            base.DeletePropValue(propKey);
            // Clearing the bit keeps a value stored later under the same key from inheriting the
            // old data-dependent mark.
            _dataDependentFlags.SetBit(propKey, false);
        }

        public void SetPropValue(int propKey, object value, bool dataDependent)
        {
            _dataDependentFlags.SetBit(propKey, dataDependent);
            SetPropValue(propKey, value);
        }

        public bool IsDataDependent(int propKey)
        {
            return _dataDependentFlags.IsBitSet(propKey);
        }
        #endregion

        #region ** internal/not public

        /// <summary>
        /// Gives the whole flag set to internal callers as one decimal, and SetDataDependentFlags
        /// restores the set from such a value.
        /// </summary>
        internal decimal GetDataDependentFlags()
        {
            return _dataDependentFlags.GetValue();
        }

        internal void SetDataDependentFlags(decimal value)
        {
            _dataDependentFlags.SetValue(value);
        }
        #endregion
    }
}
