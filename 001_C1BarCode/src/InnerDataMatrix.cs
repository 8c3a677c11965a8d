/*
 * Abstract data matrix barcode whose conversion runs the base conversion, then Encode, then
 * PlaceModule, leaving both steps to subclasses.
 */
namespace C1.BarCode
{
    /// <summary>
    /// Summary description of data matrix
    /// </summary>
    internal abstract class InnerDataMatrix : InnerBarCodeBase
    {
        /// <summary>
        /// Symbol size, encoding mode and ECC mode start at automatic or ECC200 defaults until set.
        /// </summary>
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;
        public bool StructuredAppend;
        public int StructureNumber;
        public byte FileIdentifier;
        public bool UseISOStandardPlacement;
        public const int QuietZone = 0;
        /// <summary>
        /// Subclasses may override this to change the array length that Encode allocates.
        /// </summary>
        public virtual int MaxCodeWords
        {
            get
            {
                return 4096;
            }
        }
        protected InnerDataMatrix() { }
        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            // Any failure in Encode surfaces as a BarCodeException, because other exception types
            // are replaced by a new one.
            try
            {
                Encode();
            }
            catch (BarCodeException ex)
            {
                throw ex;
            }
            catch
            {
                throw new BarCodeException();
            }
            // Runs only after Encode returns without throwing.
            PlaceModule();
        }
        protected virtual void Encode()
        {
            // The array length comes from MaxCodeWords, 4096 unless overridden.
            gg = new byte[MaxCodeWords];
        }
        protected virtual void PlaceModule()
        {
        }
    }
}
