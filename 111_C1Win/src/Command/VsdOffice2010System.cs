#pragma warning disable 1591

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
	/// <summary>
	/// This theme derives from the 2010 blue theme, but it overrides both color tables and its
	/// backgrounds with SystemColors. It therefore follows the user's Windows color scheme rather
	/// than fixed RGB values.
	/// </summary>
	internal class VsdOffice2010System : VsdOffice2010Blue
	{
		/// <summary>
		/// All setup happens in the base constructor; this class only overrides the colors.
		/// </summary>
		public VsdOffice2010System(IC1StyledControl bar) : base(bar)
		{
		}

		/// <summary>
		/// Default background color.
		/// </summary>
		public override Color DefaultBackColor
		{
			// SystemColors values follow the current Windows scheme, so a change to that scheme
			// also changes this theme.
			get { return SystemColors.Window; }
		}

		/// <summary>
		/// Background color of the navigation pane.
		/// </summary>
		public override Color NavBackColor
		{
			// This overrides the fixed navigation pane color that the 2010 blue base sets.
			get { return SystemColors.ControlLight; }
		}

		/// <summary>
		/// This builds a fresh MenuColors instead of calling the base method. None of the 2010 blue
		/// selection gradient or border settings carry over, and only MainArea is set explicitly.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			// Both item gradient arrays use the stops 0.0, 0.49, 0.5 and 1.0. The selected-item
			// colors are all the same system color, so the selection looks flat.
			return new MenuColors(
				SystemColors.InactiveBorder/*SbOut*/,
				SystemColors.Window/*Sb*/,
				SystemColors.ActiveBorder/*SbIn*/,
				SystemColors.ActiveBorder/*SbExt*/,
				SystemColors.Window/*SbFill*/,
				SystemColors.ControlText/*SbTxt*/,
				SystemColors.Window/*SbGlyph*/,
				SystemColors.MenuText/*MbTxt*/,
				SystemColors.GrayText /*IOuter*/,
				SystemColors.ActiveCaption /*IInn*/,
				SystemColors.Window /*ISel*/,
				SystemColors.ControlText /*IselT*/,
				new Color[4] { SystemColors.ControlLight/*ICtG*/, SystemColors.ControlLightLight/*ICmG*/, SystemColors.ControlLight/*ICeG*/, SystemColors.ControlLightLight/*ICbIC*/ },
				new Color[4] { SystemColors.GradientActiveCaption /*ICtG*/, SystemColors.GradientActiveCaption /*ICmG*/, SystemColors.GradientActiveCaption /*ICeG*/, SystemColors.GradientActiveCaption /*ICbIC*/ },
				new float[4] { 0.0f, 0.49f, 0.5f, 1.0f }
				)
			{
				// Without this line, MainArea keeps whatever value MenuColors sets by default, not
				// the fixed blue that the 2010 blue base uses.
				MainArea = SystemColors.Control
			};
		}

		/// <summary>
		/// Implements the visualization model and colors of buttons.
		/// </summary>
		/// <param name="btnColorTable">Pre-allocated color table that should be filled with custom colors.</param>
		protected override void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable)
		{
			//disabled
			btnColorTable[C1.Util.Win.TOOLBAR.TS_DISABLED] = new BtnColors(
				SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.GrayText/*Sep*/,
				new Color[3] { SystemColors.ControlLight/*CtGS*/, SystemColors.ControlLightLight/*CmGS*/, SystemColors.ControlLight/*CeGS*/},
				new Color[3] { SystemColors.Control/*CtGS*/, SystemColors.Control/*CmGS*/, SystemColors.Control /*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			////Checked
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED] = new BtnColors(SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.ControlText/*Sep*/,
				new Color[] { SystemColors.ControlDark/*CtGS*/, SystemColors.ControlDark/*CmGS*/, SystemColors.ControlDark/*CeGS*/ },
				new Color[] { SystemColors.GradientActiveCaption /*CtGS*/, SystemColors.GradientActiveCaption /*CmGS*/, SystemColors.GradientActiveCaption /*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			////Hot Checked
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = new BtnColors(SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.ControlText/*Sep*/,
				new Color[] { SystemColors.InactiveCaption/*CtGS*/, SystemColors.InactiveCaption/*CmGS*/, SystemColors.InactiveCaption/*CeGS*/ },
				new Color[] { SystemColors.ControlLight/*CtGS*/, SystemColors.ControlLight/*CmGS*/, SystemColors.ControlLight/*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			////Normal
			btnColorTable[C1.Util.Win.TOOLBAR.TS_NORMAL] = new BtnColors(SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.ControlText/*Sep*/,
				new Color[] { SystemColors.ControlLight/*CtGS*/, SystemColors.ControlLightLight/*CmGS*/, SystemColors.ControlLight/*CeGS*/ },
				new Color[] { SystemColors.Control/*CtGS*/, SystemColors.Control/*CmGS*/, SystemColors.Control /*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			////Hot
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT] = new BtnColors(SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.ControlText/*Sep*/,
				new Color[] { SystemColors.Highlight/*CtGS*/, SystemColors.Highlight/*CmGS*/, SystemColors.Highlight/*CeGS*/},
				new Color[] { SystemColors.Control/*CtGS*/, SystemColors.Control/*CmGS*/, SystemColors.Control /*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			////Pressed
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED] = new BtnColors(SystemColors.ActiveBorder/*outer*/,
				SystemColors.InactiveBorder/*Inner*/,
				SystemColors.GrayText/*Txt*/,
				SystemColors.ControlLight/*DrGrad*/,
				SystemColors.ControlText/*Sep*/,
				new Color[] { SystemColors.ActiveCaption/*CtGS*/, SystemColors.ActiveCaption/*CmGS*/, SystemColors.ActiveCaption/*CeGS*/ },
				new Color[] { SystemColors.GradientActiveCaption /*CtGS*/, SystemColors.GradientActiveCaption /*CmGS*/, SystemColors.GradientActiveCaption /*CeGS*/ },
				new float[3] { 0.0f, 0.3f, 1.0f }
				);

			// buttons border for hot, hot checked, and pressed is themed
			var btn = new BtnColors.ThemedBorder()
			{
				Thickness = new Padding(1),
				Color = SystemColors.Highlight
			};

			// One ThemedBorder instance is shared by three states, so any later change to it shows
			// up in hot, hot checked and pressed alike. This line must run after all three entries
			// exist, or the indexer throws KeyNotFoundException.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].Border = btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED].Border = btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].Border = btn;
		}
	}
}
