/*
 * Declares the grid's public and internal enumerations for add-new, alignment, filtering, borders,
 * cell styles, cell tips and column merging, together with event delegate types that each take a
 * sender and a typed argument object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.TrueDBGrid
{
    internal enum CellCondEnum
    {
        CCOND_STATUS,
        CCOND_REGEX,
    }

    public enum AddNewModeEnum
    {
        NoAddNew,
        AddNewCurrent,
        AddNewPending
    }

    public enum AlignHorzEnum
    {
        General = 0,
        Near,
        Center,
        Far,
        Justify
    }

    public enum AlignVertEnum
    {
        Top = 0,
        Center,
        Bottom
    }

    internal enum Alignment
    {
        Left = 0,
        Right,
        Center
    }

    public enum AllowFiltering
    {
        Default,
        ByValue,
        ByCondition,
        None,
    }

    public enum BackgroundPictureDrawModeEnum
    {
        /// <summary>
        /// Values are explicit and not contiguous, and Tile (8) is listed before Stretch (7), so
        /// stored numbers must be matched to these values, not to declaration order.
        /// </summary>
        Center = 5,
        Tile = 8,
        Stretch = 7,
        Fill = 9
    }

    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public delegate void BeforeColEditEventHandler(object sender, BeforeColEditEventArgs e);
    public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);

    public enum BorderTypeEnum
    {
        None = 0,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel
    }

    internal delegate void C1ItemCheckEventHandler(object sender, C1ItemCheckEventArgs e);

    /// <summary>
    /// Shares its name with System.ComponentModel.CancelEventHandler; inside this namespace the
    /// name binds to this delegate, because types of the enclosing namespace take precedence over
    /// using directives.
    /// </summary>
    public delegate void CancelEventHandler(object sender, CancelEventArgs e);

    [Flags]
    public enum CellStyleFlag
    {
        NormalCell = 0,
        CurrentCell = 0x1,
        MarqueeRow = 0x2,
        UpdatedCell = 0x4,
        SelectedRow = 0x8,
        /// <summary>
        /// AllCells is 0xF, the OR of the four flags 1, 2, 4 and 8; NormalCell is 0, so it sets no
        /// bit and HasFlag(NormalCell) is always true.
        /// </summary>
        AllCells = 0xF
    }

    public enum CellTipEnum
    {
        NoCellTips,
        Anchored,
        Floating
    }

    public delegate void ColEventHandler(object sender, ColEventArgs e);

    public delegate void ColMoveEventHandler(object sender, ColMoveEventArgs e);

    public delegate void ColResizeEventHandler(object sender, ColResizeEventArgs e);

    [TypeConverter(typeof(ColumnMergeTypeConverter))]
    public enum ColumnMergeEnum
    {
        None,
        Free,
        Restricted
    };

    public delegate void ComboEventHandler(object sender, ComboEventArgs e);
}
