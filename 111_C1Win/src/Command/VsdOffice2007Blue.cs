#pragma warning disable 1591

namespace C1.Win.Command
{
    using System.Drawing;

    /// <summary>
    /// This is the 2007-style blue theme. It fills the button table for each toolbar state and
    /// builds the menu colors from fixed RGB values through SolidColor.
    /// </summary>
    internal class VsdOffice2007Blue : VsdOffice2007
	{
		/// <summary>
		/// The bar is only handed to the base class; this theme keeps no state of its own.
		/// </summary>
		public VsdOffice2007Blue(IC1StyledControl bar) : base(bar)
		{
		}

		#region Color Table

		/// <summary>
		/// Default background color.
		/// </summary>
		public override Color DefaultBackColor{ get{ return SolidColor(0xeaf1fa); } }

		/// <summary>
		/// Implements the visualization model and colors of buttons.
		/// </summary>
		/// <param name="btnColorTable">Pre-allocated color table that should be filled with custom colors.</param>
		protected override void FillBtnColorTable(System.Collections.Generic.Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable)
		{
			// Each color array here pairs index by index with the float array of stop positions,
			// so all three must keep the same length. The positions climb from 0.0 to 1.0 across
			// the button.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_DISABLED] = new BtnColors(SolidColor(0x6593cf)/*outer*/, 
				SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x8d8d8d)/*Sep*/,
				new Color[] {SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff)/*CblGS*/ },
				new Color[4] { SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff)/*CblGS*/ },
				new float[4] { 0.0f, 0.38f, 0.42f, 1.0f });

			// Stops at 0.38 and 0.42 sit close together, so the gradient changes sharply about 40%
			// of the way down. Every four-stop state in this theme uses this same split.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED] = new BtnColors(SolidColor(0x6593cf)/*outer*/, 
				SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
				new Color[] {SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0xffd442)/*CbiGS*/ },
				new Color[4] { SolidColor(0xffd6a5)/*CtGS*/, SolidColor(0xffbc6f)/*CmGS*/, SolidColor(0xffab3f)/*CeGS*/, SolidColor(0xfee17b) },
				new float[4] { 0.0f, 0.38f, 0.42f, 1.0f } );

			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = new BtnColors(SolidColor(0x6593cf)/*outer*/, 
				SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
				new Color[] {SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0xd4c5ad)/*CbiGS*/ },
				new Color[4] { SolidColor(0xf5b06d)/*CtGS*/, SolidColor(0xe89352)/*CmGS*/, SolidColor(0xe17b2f)/*CeGS*/, SolidColor(0xfccf64)/*CbiGS*/ },
				new float[4] { 0.0f, 0.38f, 0.42f, 1.0f } );

			btnColorTable[C1.Util.Win.TOOLBAR.TS_NORMAL] = new BtnColors(SolidColor(0x6593cf)/*outer*/, 
				SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x15428b)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
				new Color[] {SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff)/*CblGS*/ },
				new Color[4] { SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff) },
				new float[4] { 0.0f, 0.38f, 0.42f, 1.0f } );

			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT] = new BtnColors(SolidColor(0xddcf9b)/*outer*/, 
				SolidColor(0xfff2ba)/*Inner*/, SolidColor(0x15428b)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
				new Color[] {SolidColor(0xddcf9b)/*CtGS*/, SolidColor(0xc5ae7d)/*CmGS*/, SolidColor(0xc2aa79)/*CeGS*/, SolidColor(0xd3cfbc) },
				new Color[4] {SolidColor(0xfef7d5)/*CtGS*/, SolidColor(0xfae5a8)/*CmGS*/, SolidColor(0xffd048) /*CeGS*/, SolidColor(0xffe59f) },
				new float[4] { 0.0f, 0.38f, 0.42f, 1.0f } );

			// Pressed is the only state with six stops, so its two color arrays must hold six
			// entries each. The band from 0.45 to 0.55 gives a second sharp change near the
			// middle.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED] = new BtnColors(SolidColor(0x6593cf)/*outer*/, 
				SolidColor(0xfac061)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x204d89)/*Sep*/,
				new Color[] {SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0x908368)/*CblGS*/, SolidColor(0x908368), SolidColor(0xfdad11)/*CbiGS*/ },
				new Color[6] { SolidColor(0xcc9666)/*CtGS*/, SolidColor(0xe7a66d)/*CmGS*/, SolidColor(0xfcb16d)/*CeGS*/, SolidColor(0xffaa46)/*CblGS*/, SolidColor(0xff8d05), SolidColor(0xffc450) },
				new float[6] { 0.0f, 0.1f, 0.16f, 0.45f, 0.55f, 1.0f } );
		}

		/// <summary>
		/// Implements the visualization model and colors of menus.
		/// </summary>
		/// <returns>Colors of menu elements.</returns>
		protected override MenuColors FillMenuColorTable()
		{
			// The arguments go by position, so their order must match the MenuColors constructor.
			// The tags after each value name the slot it fills.
			return new MenuColors(
				SolidColor(0x868686)/*SbOut*/, 
				SolidColor(0xe9eeee)/*Sb*/, 
				SolidColor(0xc5c5c5)/*SbIn*/, 
				SolidColor(0xf29536)/*SbExt*/, 
				SolidColor(0xffe395)/*SbFill*/, 
				SolidColor(0x32357b)/*SbTxt*/, 
				SolidColor(0xfafafa)/*SbGlyph*/, 
				SolidColor(0)/*MbTxt*/,
				SolidColor(0x6a7ec5)/*IOuter*/,
				SolidColor(0xdde7ee)/*IInn*/,
				SolidColor(0xbfdbff)/*ISel*/,
				SolidColor(0)/*IselT*/,
				new Color[4] {SolidColor(0xdbce99)/*ICtG*/, SolidColor(0xc1a877)/*ICmG*/, SolidColor(0xc0a776)/*ICeG*/, SolidColor(0xd7d0b3)/*ICbIC*/ },
				new Color[4] { SolidColor(0xfffde9)/*ICtG*/, SolidColor(0xffeba9)/*ICmG*/, SolidColor(0xffd567)/*ICeG*/, SolidColor(0xffe491) },
				new float[4] { 0.0f, 0.49f, 0.5f, 1.0f }
				);
		}
		#endregion
	}
}
