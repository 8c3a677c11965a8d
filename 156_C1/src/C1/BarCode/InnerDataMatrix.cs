namespace C1.BarCode
{
	/// <summary>
	/// Subclasses supply Encode and PlaceModule; this base fixes the order they run in and turns
	/// encoding failures into BarCodeException.
	/// </summary>
	internal abstract class InnerDataMatrix : InnerBarCodeBase
    {
        #region Option

        /// <summary>
        /// Designates the ECC 200 symbol size
        /// </summary>
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;

        /// <summary>
        /// Designates the ECC 140 symbol size
        /// </summary>
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;

        /// <summary>
        /// Designates the ECC 200 encoding mode
        /// </summary>
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;

        /// <summary>
        /// Designates the type DataMatrix of Data Matrix
        /// </summary>
        public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;

        /// <summary>
		/// Designates option of requesting the creation of a set of symbols in a structured
		/// for applications which use multiple symbols. The recieving device reassembles the
		/// larger data message from the individually decoded symbols.
		/// </summary>
		public bool StructuredAppend = false;

        /// <summary>
		/// Designates the structure number
		/// </summary>
		public int StructureNumber = 0;

        /// <summary>
		/// Designates the file identifier
		/// </summary>
		public byte FileIdentifier = 0x00;

        /// <summary>
		/// Designates the placement type of utilised standard ISO
		/// </summary>
		public bool UseISOStandardPlacement = false;
        #endregion Option

        #region Constants

        public const int QuietZone = 0;

        #endregion

        /// <summary>
        /// Upper bound on codewords, used to size the buffer allocated in Encode; 4096 bytes unless
        /// a subclass overrides it.
        /// </summary>
        public virtual int MaxCodeWords
        {
            get { return 4096; }
        }

        protected override void OnConvertCode()
        {
            // Base conversion runs before any encoding starts.
            base.OnConvertCode();

            // Only encoding is wrapped; any other exception from Encode becomes a plain
            // BarCodeException, while exceptions from PlaceModule pass through unchanged.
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

            // Runs only after Encode completes, so placement sees the filled codeword buffer.
            PlaceModule();
        }

        protected virtual void Encode()
        {
            // Each call allocates a fresh buffer, so overrides that write codewords into gc depend
            // on this running first.
            gc = new byte[MaxCodeWords];
        }

        protected virtual  void PlaceModule()
        {
        }
    }
}
