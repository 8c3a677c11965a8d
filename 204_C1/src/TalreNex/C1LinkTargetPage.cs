using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to a document page.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal class C1LinkTargetPage : C1LinkTarget
	{
		/// <summary>
		/// These defaults are not written on save; changing them would change how links that were
		/// saved without these values load back.
		/// </summary>
		private const PageJumpTypeEnum c_DefaultPageJumpTypeValue = PageJumpTypeEnum.First;
		private const int c_DefaultPageNoValue = 1;

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetPage class.
		/// </summary>
		public C1LinkTargetPage() : base() { }

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetPage class.
		/// </summary>
		public C1LinkTargetPage(int pageNo) :
			this(PageJumpTypeEnum.Absolute, pageNo) { }

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetPage class.
		/// </summary>
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType) : base()
		{
			// The page number keeps its field default of 1 when only a jump type is given.
			_pageJumpType = pageJumpType;
		}

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetPage class.
		/// </summary>
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType, int pageNo)
		{
			_pageJumpType = pageJumpType;
			_pageNo = pageNo;
		}

		[XmlAttribute("PageJumpType")]
		[DefaultValue(C1LinkTargetPage.c_DefaultPageJumpTypeValue)]
		private PageJumpTypeEnum _pageJumpType;

		[XmlAttribute("PageNo")]
		[DefaultValue(C1LinkTargetPage.c_DefaultPageNoValue)]
		private int _pageNo = C1LinkTargetPage.c_DefaultPageNoValue;

		#region NativeSerialization
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        private const int c_pidPageJumpType = 1001;
        private const int c_pidPageNo = 1002;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteEnumProp(
                c_pidPageJumpType, 
                (int)_pageJumpType,
                (long)C1LinkTargetPage.c_DefaultPageJumpTypeValue);
            writer.WriteIntProp(
                C1LinkTargetPage.c_pidPageNo,
                _pageNo,
                C1LinkTargetPage.c_DefaultPageNoValue);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidPageJumpType:
                    _pageJumpType = (PageJumpTypeEnum)reader.ReadEnum();
                    break;
                case C1LinkTargetPage.c_pidPageNo:
                    _pageNo = reader.ReadInt();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
		#region Properties

		/// <summary>
		/// Gets the page jump type.
		/// </summary>
		public PageJumpTypeEnum PageJumpType
		{
			get
			{
				return _pageJumpType;
			}
		}

		/// <summary>
		/// Gets the page number.
		/// </summary>
		public int PageNo
		{
			get
			{
				return _pageNo;
			}
		}
		#endregion
	}
}
