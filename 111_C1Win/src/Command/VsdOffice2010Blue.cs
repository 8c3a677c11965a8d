/*
 * Builds the Office 2010 blue color scheme on top of the 2007 blue one, changing only what
 * differs. The menu table is taken from the base class and has its selected-item gradient, border
 * and main area replaced. The button table is rebuilt for all six toolbar states, and then the
 * hot, checked and pressed entries get new outer border, inner border and background. Those later
 * assignments overwrite values passed to the constructors, so they must run after the entries are
 * stored.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
    /// <summary>
    /// Menu colors not replaced here, and anything the base constructor sets up, come from the 2007
    /// blue scheme.
    /// </summary>
    internal class VsdOffice2010Blue : VsdOffice2007Blue
    {
        /// <summary>
        /// The styled control is passed straight to the base constructor; this class adds no state
        /// of its own.
        /// </summary>
        public VsdOffice2010Blue(IC1StyledControl bar) : base(bar)
        {
        }
        /// <summary>
        /// Replaces the 2007 blue default background color; the SystemColors-based subclass
        /// overrides it again.
        /// </summary>
        public override Color DefaultBackColor { get { return SolidColor(0xeff6fd); } }
        /// <summary>
        /// Background of the navigation pane in this scheme.
        /// </summary>
        public override Color NavBackColor { get { return SolidColor(0xbccde3); } }

        protected override MenuColors FillMenuColorTable()
        {
            // Starts from the 2007 blue menu table, so every menu color not reassigned below keeps
            // that scheme's value.
            var res = base.FillMenuColorTable();
            //Where does highlighted menu item starts
            res.SelItemPositions = new float[5] { 0.0f, 0.45f, 0.55f, 0.65f, 1.0f };
            // Five colors, one per stop in SelItemPositions; the two arrays are paired by index,
            // so changing one array's length means changing the other's.
            res.SelItemColors = new Color[5] { SolidColor(0xfdeeb3), SolidColor(0xfde48c), SolidColor(0xfde68d)
                                          , SolidColor(0xfdeaa1), SolidColor(0xfdfdeb) };
            // All five border stops use the same color, so the selected item's border is drawn in
            // one flat color.
            res.SelItemBorder = new Color[5] { SolidColor(0xf7d84b), SolidColor(0xf7d84b), SolidColor(0xf7d84b)
                                          , SolidColor(0xf7d84b), SolidColor(0xf7d84b) };
            // MainArea is not passed to the MenuColors constructor here, so it is set as a
            // property after the base table is built.
            res.MainArea = SolidColor(0xbbcee6);
            return res;
        }


        /// <summary>
        /// Overwrites every state key with a new BtnColors; disabled, hot checked and normal keep
        /// their constructor values, while hot, checked and pressed are adjusted at the end.
        /// </summary>
        protected override void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable)
        {
            //disabled
            btnColorTable[C1.Util.Win.TOOLBAR.TS_DISABLED] = new BtnColors(SolidColor(0x6593cf)/*outer*/,
                SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x8d8d8d)/*Sep*/,
                new Color[] { SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff)/*CblGS*/ },
                new Color[4] { SolidColor(0xe3efff)/*CtGS*/, SolidColor(0xc5deff)/*CmGS*/, SolidColor(0xadd1ff)/*CeGS*/, SolidColor(0xc1dbff)/*CblGS*/ },
                new float[4] { 0.0f, 0.38f, 0.42f, 1.0f });

            ////Checked
            btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED] = new BtnColors(SolidColor(0x6593cf)/*outer*/,
                SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
                new Color[] { SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0xffd442)/*CbiGS*/ },
                new Color[4] { SolidColor(0xffd86c)/*CtGS*/, SolidColor(0xffda6c)/*CmGS*/, SolidColor(0xffda6c)/*CeGS*/, SolidColor(0xfff480) },
                new float[4] { 0.0f, 0.48f, 0.72f, 1.0f });

            ////Hot Checked
            btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = new BtnColors(SolidColor(0x6593cf)/*outer*/,
                SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
                new Color[] { SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0xd4c5ad)/*CbiGS*/ },
                new Color[4] { SolidColor(0xf5b06d)/*CtGS*/, SolidColor(0xe89352)/*CmGS*/, SolidColor(0xe17b2f)/*CeGS*/, SolidColor(0xfff480) /*CbiGS*/ },
                new float[4] { 0.0f, 0.38f, 0.42f, 1.0f });

            ////Normal
            btnColorTable[C1.Util.Win.TOOLBAR.TS_NORMAL] = new BtnColors(SolidColor(0x6593cf)/*outer*/,
                SolidColor(0xd8e6f6)/*Inner*/, SolidColor(0x15428b)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
                new Color[] { SolidColor(0xdbe7f6), SolidColor(0xb8cfee), SolidColor(0xa6c8f4), SolidColor(0xb9d1f4) },
                new Color[4] { SolidColor(0xdbe7f6), SolidColor(0xb8cfee), SolidColor(0xa6c8f4), SolidColor(0xb9d1f4) },
                new float[4] { 0.0f, 0.38f, 0.42f, 1.0f });

            ////Hot
            btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT] = new BtnColors(SolidColor(0xddcf9b)/*outer*/,
                SolidColor(0xfff2ba)/*Inner*/, SolidColor(0x15428b)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x15428b)/*Sep*/,
                new Color[] { SolidColor(0xddcf9b)/*CtGS*/, SolidColor(0xc5ae7d)/*CmGS*/, SolidColor(0xc2aa79)/*CeGS*/, SolidColor(0xd3cfbc) },
                new Color[4] { SolidColor(0xffeea0)/*CtGS*/, SolidColor(0xffe167)/*CmGS*/, SolidColor(0xffe36e) /*CeGS*/, SolidColor(0xfff7b8) },
                new float[4] { 0.0f, 0.38f, 0.62f, 1.0f });

            ////Pressed
            btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED] = new BtnColors(SolidColor(0x6593cf)/*outer*/,
                SolidColor(0xfac061)/*Inner*/, SolidColor(0x567db1)/*Txt*/, SolidColor(0xeaf2f9)/*DrGrad*/, SolidColor(0x204d89)/*Sep*/,
                new Color[] { SolidColor(0x8e8165)/*CtGS*/, SolidColor(0x8e8165)/*CmGS*/, SolidColor(0x8e8165)/*CeGS*/, SolidColor(0x908368)/*CblGS*/, SolidColor(0x908368), SolidColor(0xfdad11)/*CbiGS*/ },
                new Color[6] { SolidColor(0xcc9666)/*CtGS*/, SolidColor(0xe7a66d)/*CmGS*/, SolidColor(0xfcb16d)/*CeGS*/, SolidColor(0xffaa46)/*CblGS*/, SolidColor(0xff8d05), SolidColor(0xffc450) },
                new float[6] { 0.0f, 0.1f, 0.16f, 0.45f, 0.55f, 1.0f });

            //hot
            btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].OuterBorder = Color.FromArgb(133, 158, 191);
            // Replaces the inner border given to the TS_HOT constructor; reading the entry through
            // the indexer only works because it was stored above.
            btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(247, 255, 255);
            // Color.FromArgb with three arguments yields a fully opaque color.
            btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].Background = Color.FromArgb(212, 229, 246);

            //checked
            btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(133, 158, 191);
            // Replaces the inner border given to the TS_CHECKED constructor; the gradient arrays
            // of that entry are left as they were.
            btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(214, 227, 243);
            btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].Background = Color.FromArgb(190, 210, 233);

            //pressed
            btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(122, 147, 176);
            // Replaces the TS_PRESSED inner border; the six-stop gradients set above stay in
            // place.
            btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(146, 170, 201);
            // Sets the pressed background last, completing the three adjusted states.
            btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].Background = Color.FromArgb(159, 183, 214);
        }
    }
}
