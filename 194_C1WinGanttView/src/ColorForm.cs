/*
 * Lets a ColorPicker's color be chosen in a borderless, topmost popup, from a list of named
 * colors, from a palette image, or through the standard color dialog. A static constructor builds
 * shared state once: the display DPI, the named-color list, and a map from each palette ARGB to
 * its DPI-scaled cell position. AssignColorPicker must be called before the form is shown;
 * becoming visible records the current color and picks the starting view. List selections and
 * right clicks write the picker's color live as a preview. Left clicks, OK, Enter, F4 or
 * deactivation commit and close, while Cancel or Escape restores the recorded color. The _done and
 * _suppressed flags keep commit and cancel from running twice or closing a form that is being
 * disposed.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Util;
using C1.Util.Win;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// A popup bound to one ColorPicker that serves a single open-close cycle, because _done is
    /// never cleared once Commit, Cancel or the More button sets it.
    /// </summary>
    internal class ColorForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private ColorForm.PalPanel palPanel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkPalette;
        private System.Windows.Forms.Button btnCustom;
        private System.Windows.Forms.Panel namePanel;
        private System.Windows.Forms.ListBox lbColors;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Pixel offsets, not DPI-scaled, of the palette image inside the palette panel; the
        /// background bitmap, the markers and the hit testing in ColorAt all shift by these.
        /// </summary>
        private const int _xOffset = 4;
        private const int _yOffset = 5;
        /// <summary>
        /// Index passed to GetDeviceCaps in UpdateLogPixels to read the display's horizontal
        /// logical pixels per inch.
        /// </summary>
        private const int LOGPIXELSX = 90;

        /// <summary>
        /// Boxed KnownColor values, kept as object[] so the constructor can pass them straight to
        /// ListBox.Items.AddRange; list index equals array index, which OnVisibleChanged and
        /// chkPalette_CheckedChanged rely on.
        /// </summary>
        private static object[] _knownColors;
        /// <summary>
        /// Maps the ARGB int of every palette cell to the cell's top-left point, already scaled to
        /// the display DPI; an ARGB counts as a palette color only if it is a key here.
        /// </summary>
        private static Dictionary<int, Point> _palColors;
        /// <summary>
        /// Custom colors from the last accepted ColorDialog, static so they carry over to later
        /// popups; null until a dialog is accepted.
        /// </summary>
        private static int[] _customColors;
        /// <summary>
        /// Palette background with its border, built on first paint and shared by every instance.
        /// </summary>
        private static Bitmap _imgPanel;
        /// <summary>
        /// DPI read by UpdateLogPixels; ScaleHW and ScaleBackHW convert between it and 96.
        /// </summary>
        private static int _logPixels;

        /// <summary>
        /// Picker whose Color is edited live; it must be assigned before the form is shown, since
        /// OnVisibleChanged reads it.
        /// </summary>
        private ColorPicker _cp;
        /// <summary>
        /// Picker color captured when the form becomes visible; Cancel restores it and Commit
        /// compares against it.
        /// </summary>
        private Color _previousColor;
        /// <summary>
        /// ARGB of the pixel last under the mouse in the palette panel, 0 outside the image; a
        /// hover marker is drawn only when it is a palette key.
        /// </summary>
        private int _hoveredColor;
        /// <summary>
        /// While set, list selection changes skip SelectColor and Commit/Cancel skip Close; it is
        /// raised around programmatic selections and permanently during disposal.
        /// </summary>
        private bool _suppressed;
        /// <summary>
        /// Set by the first Commit, Cancel or More click so later calls do nothing, including the
        /// Commit that OnDeactivate triggers while the form closes.
        /// </summary>
        private bool _done;

        /// <summary>
        /// UpdateLogPixels must run before FillPalColors because AddPt scales every point with the
        /// DPI it reads; the stored points keep that DPI even if UpdateLogPixels is called again
        /// later.
        /// </summary>
        static ColorForm()
        {
            UpdateLogPixels();
            FillKnownColors();
            // Dictionary.Add throws on a duplicate key, so two AddPt calls with the same ARGB
            // would make this static constructor fail and the type unusable.
            _palColors = new Dictionary<int, Point>(6 * 24);
            FillPalColors();
        }

        #region designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.palPanel = new ColorForm.PalPanel();
            this.chkPalette = new System.Windows.Forms.CheckBox();
            this.btnCustom = new System.Windows.Forms.Button();
            this.namePanel = new System.Windows.Forms.Panel();
            this.lbColors = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.namePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(100, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(24, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.TabStop = false;
            this.toolTip1.SetToolTip(this.btnCancel, "Cancel");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // palPanel
            // 
            this.palPanel.Location = new System.Drawing.Point(2, 27);
            this.palPanel.Name = "palPanel";
            this.palPanel.Size = new System.Drawing.Size(194, 210);
            this.palPanel.TabIndex = 4;
            this.palPanel.Visible = false;
            this.palPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.palPanel_Paint);
            this.palPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseMove);
            this.palPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseClick);
            this.palPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseDown);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.Location = new System.Drawing.Point(74, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(24, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.TabStop = false;
            this.toolTip1.SetToolTip(this.btnOK, "OK");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkPalette
            // 
            this.chkPalette.Location = new System.Drawing.Point(8, 5);
            this.chkPalette.Name = "chkPalette";
            this.chkPalette.Size = new System.Drawing.Size(64, 19);
            this.chkPalette.TabIndex = 0;
            this.chkPalette.Text = "Palette";
            this.toolTip1.SetToolTip(this.chkPalette, "Switch to Office Palette");
            this.chkPalette.UseVisualStyleBackColor = true;
            this.chkPalette.CheckedChanged += new System.EventHandler(this.chkPalette_CheckedChanged);
            // 
            // btnCustom
            // 
            this.btnCustom.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCustom.Location = new System.Drawing.Point(126, 2);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.Size = new System.Drawing.Size(70, 24);
            this.btnCustom.TabIndex = 3;
            this.btnCustom.Text = "More...";
            this.btnCustom.UseVisualStyleBackColor = true;
            this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
            // 
            // namePanel
            // 
            this.namePanel.Controls.Add(this.lbColors);
            this.namePanel.Location = new System.Drawing.Point(2, 27);
            this.namePanel.Name = "namePanel";
            this.namePanel.Size = new System.Drawing.Size(194, 210);
            this.namePanel.TabIndex = 5;
            this.namePanel.Visible = false;
            this.namePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.namePanel_Paint);
            // 
            // lbColors
            // 
            this.lbColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbColors.FormattingEnabled = true;
            this.lbColors.IntegralHeight = false;
            this.lbColors.ItemHeight = 16;
            this.lbColors.Location = new System.Drawing.Point(1, 1);
            this.lbColors.Name = "lbColors";
            this.lbColors.Size = new System.Drawing.Size(192, 208);
            this.lbColors.TabIndex = 6;
            this.lbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
            this.lbColors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseClick);
            this.lbColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
            this.lbColors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseDown);
            // 
            // ColorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(198, 239);
            this.Controls.Add(this.namePanel);
            this.Controls.Add(this.chkPalette);
            this.Controls.Add(this.palPanel);
            this.Controls.Add(this.btnCustom);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "ColorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PopupForm";
            this.TopMost = true;
            this.namePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region initialization

        private static void FillKnownColors()
        {
            // The order here is the order shown in the list; the system colors, whose values
            // follow the current theme, form the last group.
            _knownColors = new object[]
            {
                // Basic colors
                KnownColor.Black,
                KnownColor.White,
                // Gray colors 
                KnownColor.DimGray,
                KnownColor.Gray,
                KnownColor.DarkGray,
                KnownColor.Silver,
                KnownColor.LightGray,
                KnownColor.Gainsboro,
				KnownColor.WhiteSmoke,
                // Red colors 
                KnownColor.Maroon,
                KnownColor.DarkRed,
                KnownColor.Red,
                KnownColor.Brown,
                KnownColor.Firebrick,
                KnownColor.IndianRed,
                KnownColor.Snow,
                KnownColor.LightCoral,
                KnownColor.RosyBrown,
                KnownColor.MistyRose,
                KnownColor.Salmon,
                KnownColor.Tomato,
                KnownColor.DarkSalmon,
                KnownColor.Coral,
                KnownColor.OrangeRed,
                KnownColor.LightSalmon,
                KnownColor.Sienna,
                KnownColor.SeaShell,
                KnownColor.Chocolate,
                KnownColor.SaddleBrown,
                KnownColor.SandyBrown,
                KnownColor.PeachPuff,
                KnownColor.Peru,
                KnownColor.Linen,
                KnownColor.Bisque,
                KnownColor.DarkOrange,
                KnownColor.BurlyWood,
                KnownColor.Tan,
                KnownColor.AntiqueWhite,
                KnownColor.NavajoWhite,
                KnownColor.BlanchedAlmond,
                KnownColor.PapayaWhip,
                KnownColor.Moccasin,
                KnownColor.Orange,
                KnownColor.Wheat,
                KnownColor.OldLace,
                KnownColor.FloralWhite,
                KnownColor.DarkGoldenrod,
                KnownColor.Goldenrod,
                KnownColor.Cornsilk,
                KnownColor.Gold,
                KnownColor.Khaki,
                KnownColor.LemonChiffon,
                KnownColor.PaleGoldenrod,
                KnownColor.DarkKhaki,
                KnownColor.Beige,
                KnownColor.LightGoldenrodYellow,
                KnownColor.Olive,
                KnownColor.Yellow,
                KnownColor.LightYellow,
                KnownColor.Ivory,
                KnownColor.OliveDrab,
                KnownColor.YellowGreen,
                KnownColor.DarkOliveGreen,
                KnownColor.GreenYellow,
                KnownColor.Chartreuse,
                KnownColor.LawnGreen,
				KnownColor.DarkSeaGreen,
                KnownColor.LightGreen,
				KnownColor.ForestGreen,
				KnownColor.LimeGreen,
                KnownColor.PaleGreen,
                KnownColor.DarkGreen,
                KnownColor.Green,
                KnownColor.Lime,
                KnownColor.Honeydew,
                KnownColor.SeaGreen,
                KnownColor.MediumSeaGreen,
                KnownColor.SpringGreen,
                KnownColor.MintCream,
                KnownColor.MediumSpringGreen,
                KnownColor.MediumAquamarine,
                KnownColor.Aquamarine,
                KnownColor.Turquoise,
                KnownColor.LightSeaGreen,
                KnownColor.MediumTurquoise,
                KnownColor.DarkSlateGray,
                KnownColor.PaleTurquoise,
                KnownColor.Teal,
                KnownColor.DarkCyan,
                KnownColor.Cyan,
                KnownColor.Aqua,
                KnownColor.LightCyan,
                KnownColor.Azure,
                KnownColor.DarkTurquoise,
                KnownColor.CadetBlue,
                KnownColor.PowderBlue,
                KnownColor.LightBlue,
                KnownColor.DeepSkyBlue,
                KnownColor.SkyBlue,
                KnownColor.LightSkyBlue,
				KnownColor.SteelBlue,
                KnownColor.AliceBlue,
                KnownColor.DodgerBlue,
                KnownColor.SlateGray,
                KnownColor.LightSlateGray,
                KnownColor.LightSteelBlue,
                KnownColor.CornflowerBlue,
                KnownColor.RoyalBlue,
                KnownColor.MidnightBlue,
                KnownColor.Lavender,
                KnownColor.Navy,
                KnownColor.DarkBlue,
                KnownColor.MediumBlue,
                KnownColor.Blue,
                KnownColor.GhostWhite,
                KnownColor.SlateBlue,
                KnownColor.DarkSlateBlue,
                KnownColor.MediumSlateBlue,
                KnownColor.MediumPurple,
                KnownColor.BlueViolet,
                KnownColor.Indigo,
                KnownColor.DarkOrchid,
                KnownColor.DarkViolet,
                KnownColor.MediumOrchid,
                KnownColor.Thistle,
                KnownColor.Plum,
                KnownColor.Violet,
                KnownColor.Purple,
                KnownColor.DarkMagenta,
                KnownColor.Fuchsia,
                KnownColor.Magenta,
                KnownColor.Orchid,
                KnownColor.MediumVioletRed,
                KnownColor.DeepPink,
                KnownColor.HotPink,
                KnownColor.LavenderBlush,
                KnownColor.PaleVioletRed,
                KnownColor.Crimson,
                KnownColor.Pink,
                KnownColor.LightPink,
                // System colors 
                KnownColor.ActiveBorder,
                KnownColor.ActiveCaption,
                KnownColor.ActiveCaptionText,
                KnownColor.AppWorkspace,
                KnownColor.ButtonFace,
                KnownColor.ButtonHighlight,
                KnownColor.ButtonShadow,
                KnownColor.Control,
                KnownColor.ControlDark,
                KnownColor.ControlDarkDark,
                KnownColor.ControlLight,
                KnownColor.ControlLightLight,
                KnownColor.ControlText,
                KnownColor.Desktop,
                KnownColor.GradientActiveCaption,
                KnownColor.GradientInactiveCaption,
                KnownColor.GrayText,
                KnownColor.Highlight,
                KnownColor.HighlightText,
                KnownColor.HotTrack,
                KnownColor.InactiveBorder,
                KnownColor.InactiveCaption,
                KnownColor.InactiveCaptionText,
                KnownColor.Info,
                KnownColor.InfoText,
                KnownColor.Menu,
                KnownColor.MenuBar,
                KnownColor.MenuHighlight,
                KnownColor.MenuText,
                KnownColor.ScrollBar,
                KnownColor.Window,
                KnownColor.WindowFrame,
                KnownColor.WindowText
            };
        }

        /// <summary>
        /// Each call records the ARGB a cell shows and its top-left corner in unscaled pixels
        /// inside Preset.Palette. Clicks register only if a key equals the bitmap's pixel color,
        /// because ColorAt reads the pixel under the mouse; the points must match the cells'
        /// positions for the selection and hover markers to land on them.
        /// </summary>
        private static void FillPalColors()
        {
            // These first two values are the ones palPanel_Paint marks with the large selection
            // and hover images; every other cell gets the small ones.
            AddPt(0xFFFFFFFF, 2, 166);
            AddPt(0xFF000000, 156, 166);

            AddPt(0xFFF8F8F8, 37, 170);
            AddPt(0xFFE0E0E0, 44, 182);
            AddPt(0xFFCCCCCC, 51, 170);
            AddPt(0xFFBABABA, 58, 182);
            AddPt(0xFFA9A9A9, 65, 170);
            AddPt(0xFF969696, 72, 182);
            AddPt(0xFF808080, 79, 170);
            AddPt(0xFF6E6E6E, 86, 182);
            AddPt(0xFF5F5F5F, 93, 170);
            AddPt(0xFF4D4D4D, 100, 182);
            AddPt(0xFF333333, 107, 170);
            AddPt(0xFF292929, 114, 182);
            AddPt(0xFF1C1C1C, 121, 170);
            AddPt(0xFF111111, 128, 182);
            AddPt(0xFF080808, 135, 170);

            // Within each row below, x steps by 14 and rows are 12 apart, each row's start shifted
            // by 7 from its neighbor.
            AddPt(0xFF003366, 44, 2);
            AddPt(0xFF336699, 58, 2);
            AddPt(0xFF3366CC, 72, 2);
            AddPt(0xFF003399, 86, 2);
            AddPt(0xFF000099, 100, 2);
            AddPt(0xFF0000CC, 114, 2);
            AddPt(0xFF000066, 128, 2);

            AddPt(0xFF006666, 37, 14);
            AddPt(0xFF006699, 51, 14);
            AddPt(0xFF0099CC, 65, 14);
            AddPt(0xFF0066CC, 79, 14);
            AddPt(0xFF0033CC, 93, 14);
            AddPt(0xFF0000FF, 107, 14);
            AddPt(0xFF3333FF, 121, 14);
            AddPt(0xFF333399, 135, 14);

            AddPt(0xFF008080, 30, 26);
            AddPt(0xFF009999, 44, 26);
            AddPt(0xFF33CCCC, 58, 26);
            AddPt(0xFF00CCFF, 72, 26);
            AddPt(0xFF0099FF, 86, 26);
            AddPt(0xFF0066FF, 100, 26);
            AddPt(0xFF3366FF, 114, 26);
            AddPt(0xFF3333CC, 128, 26);
            AddPt(0xFF666699, 142, 26);

            AddPt(0xFF339966, 23, 38);
            AddPt(0xFF00CC99, 37, 38);
            AddPt(0xFF00FFCC, 51, 38);
            AddPt(0xFF00FFFF, 65, 38);
            AddPt(0xFF33CCFF, 79, 38);
            AddPt(0xFF3399FF, 93, 38);
            AddPt(0xFF6699FF, 107, 38);
            AddPt(0xFF6666FF, 121, 38);
            AddPt(0xFF6600FF, 135, 38);
            AddPt(0xFF6600CC, 149, 38);

            AddPt(0xFF339933, 16, 50);
            AddPt(0xFF00CC66, 30, 50);
            AddPt(0xFF00FF99, 44, 50);
            AddPt(0xFF66FFCC, 58, 50);
            AddPt(0xFF66FFFF, 72, 50);
            AddPt(0xFF66CCFF, 86, 50);
            AddPt(0xFF99CCFF, 100, 50);
            AddPt(0xFF9999FF, 114, 50);
            AddPt(0xFF9966FF, 128, 50);
            AddPt(0xFF9933FF, 142, 50);
            AddPt(0xFF9900FF, 156, 50);

            AddPt(0xFF006600, 9, 62);
            AddPt(0xFF00CC00, 23, 62);
            AddPt(0xFF00FF00, 37, 62);
            AddPt(0xFF66FF99, 51, 62);
            AddPt(0xFF99FFCC, 65, 62);
            AddPt(0xFFCCFFFF, 79, 62);
            AddPt(0xFFCCECFF, 93, 62);
            AddPt(0xFFCCCCFF, 107, 62);
            AddPt(0xFFCC99FF, 121, 62);
            AddPt(0xFFCC66FF, 135, 62);
            AddPt(0xFFCC00FF, 149, 62);
            AddPt(0xFF9900CC, 163, 62);

            AddPt(0xFF003300, 2, 74);
            AddPt(0xFF008000, 16, 74);
            AddPt(0xFF33CC33, 30, 74);
            AddPt(0xFF66FF66, 44, 74);
            AddPt(0xFF99FF99, 58, 74);
            AddPt(0xFFCCFFCC, 72, 74);
            AddPt(0xFFF0F0F0, 86, 74);
            AddPt(0xFFFFCCFF, 100, 74);
            AddPt(0xFFFF99FF, 114, 74);
            AddPt(0xFFFF66FF, 128, 74);
            AddPt(0xFFFF00FF, 142, 74);
            AddPt(0xFFCC00CC, 156, 74);
            AddPt(0xFF660066, 170, 74);

            AddPt(0xFF336600, 9, 86);
            AddPt(0xFF009900, 23, 86);
            AddPt(0xFF66FF33, 37, 86);
            AddPt(0xFF99FF66, 51, 86);
            AddPt(0xFFCCFF99, 65, 86);
            AddPt(0xFFFFFFCC, 79, 86);
            AddPt(0xFFFFCCCC, 93, 86);
            AddPt(0xFFFF99CC, 107, 86);
            AddPt(0xFFFF66CC, 121, 86);
            AddPt(0xFFFF33CC, 135, 86);
            AddPt(0xFFCC0099, 149, 86);
            AddPt(0xFF800080, 163, 86);

            AddPt(0xFF333300, 16, 98);
            AddPt(0xFF669900, 30, 98);
            AddPt(0xFF99FF33, 44, 98);
            AddPt(0xFFCCFF66, 58, 98);
            AddPt(0xFFFFFF99, 72, 98);
            AddPt(0xFFFFCC99, 86, 98);
            AddPt(0xFFFF9999, 100, 98);
            AddPt(0xFFFF6699, 114, 98);
            AddPt(0xFFFF3399, 128, 98);
            AddPt(0xFFCC3399, 142, 98);
            AddPt(0xFF990099, 156, 98);

            AddPt(0xFF666633, 23, 110);
            AddPt(0xFF99CC00, 37, 110);
            AddPt(0xFFCCFF33, 51, 110);
            AddPt(0xFFFFFF66, 65, 110);
            AddPt(0xFFFFCC66, 79, 110);
            AddPt(0xFFFF9966, 93, 110);
            AddPt(0xFFFF7C80, 107, 110);
            AddPt(0xFFFF0066, 121, 110);
            AddPt(0xFFD60093, 135, 110);
            AddPt(0xFF993366, 149, 110);

            AddPt(0xFF808000, 30, 122);
            AddPt(0xFFCCCC00, 44, 122);
            AddPt(0xFFFFFF00, 58, 122);
            AddPt(0xFFFFCC00, 72, 122);
            AddPt(0xFFFF9933, 86, 122);
            AddPt(0xFFFF6600, 100, 122);
            AddPt(0xFFFF5050, 114, 122);
            AddPt(0xFFCC0066, 128, 122);
            AddPt(0xFF660033, 142, 122);

            AddPt(0xFF996633, 37, 134);
            AddPt(0xFFCC9900, 51, 134);
            AddPt(0xFFFF9900, 65, 134);
            AddPt(0xFFCC6600, 79, 134);
            AddPt(0xFFFF3300, 93, 134);
            AddPt(0xFFFF0000, 107, 134);
            AddPt(0xFFCC0000, 121, 134);
            AddPt(0xFF990033, 135, 134);

            AddPt(0xFF663300, 44, 146);
            AddPt(0xFF996600, 58, 146);
            AddPt(0xFFCC3300, 72, 146);
            AddPt(0xFF993300, 86, 146);
            AddPt(0xFF990000, 100, 146);
            AddPt(0xFF800000, 114, 146);
            AddPt(0xFFA50021, 128, 146);
        }

        /// <summary>
        /// The (int) conversion of a non-constant uint wraps in the default unchecked context, so
        /// 0xFF000000 becomes -16777216, the same value Color.ToArgb returns, which lets lookups by
        /// ToArgb match. At 120 DPI, (37,170) is stored as (46,212).
        /// </summary>
        private static void AddPt(uint c, int x, int y)
        {
            _palColors.Add((int)c, new Point(ScaleHW(x), ScaleHW(y)));
        }

        /// <summary>
        /// Opens an information context on the display, reads the LOGPIXELSX capability from it and
        /// deletes the context again.
        /// </summary>
        internal static void UpdateLogPixels()
        {
            var win32DC = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            _logPixels = Win32.GetDeviceCaps(win32DC, LOGPIXELSX);
            Win32.DeleteDC(win32DC);
        }

        #endregion

        #region implementation

        internal static int LogPixels => _logPixels;
        /// <summary>
        /// Integer math truncates: at 144 DPI ScaleHW(166) is 249, and at 120 DPI ScaleHW(37) is 46
        /// rather than 46.25.
        /// </summary>
        internal static int ScaleHW(int x) => x * _logPixels / 96;

        /// <summary>
        /// Inverse of ScaleHW, also truncating: at 144 DPI ScaleBackHW(249) is 166. It divides by
        /// _logPixels, so it needs UpdateLogPixels to have stored a nonzero value.
        /// </summary>
        internal static int ScaleBackHW(int x) => x * 96 / _logPixels;

        /// <summary>
        /// Paints a light gray background, Preset.Palette at the fixed offset without DPI scaling,
        /// and a one-pixel dark gray border. Width and height shrink by one first because
        /// DrawRectangle covers width+1 by height+1 pixels, so for a 194x210 panel the border runs
        /// from (0,0) to (193,209).
        /// </summary>
        private static void CreateImgPanel(Rectangle r)
        {
            _imgPanel = new Bitmap(r.Width, r.Height, PixelFormat.Format32bppPArgb);
            var g = Graphics.FromImage(_imgPanel);
            g.Clear(Color.FromArgb(240, 240, 240));
            g.DrawImage(Preset.Palette, _xOffset, _yOffset);
            r.Width--;
            r.Height--;
            g.DrawRectangle(Pens.DarkGray, r);
            g.Dispose();
        }

        #endregion

        /// <summary>
        /// Localized strings replace the designer text. Above 96 DPI the list rows are scaled (16
        /// becomes 24 at 144 DPI) and the list is resized to fill the name panel, minus the
        /// one-pixel inset on each side that keeps namePanel_Paint's border visible.
        /// </summary>
        internal ColorForm()
        {
            InitializeComponent();
            chkPalette.Text = Strings.FormatBar.Palette;
            btnCustom.Text = Strings.FormatBar.More;
            toolTip1.SetToolTip(chkPalette, Strings.FormatBar.OfficePalette);
            toolTip1.SetToolTip(btnCancel, Strings.Common.Cancel);
            toolTip1.SetToolTip(btnOK, Strings.Common.OK);
            lbColors.Items.AddRange(_knownColors);

            if(LogPixels>96)
            {
                lbColors.ItemHeight = ScaleHW(lbColors.ItemHeight);
                lbColors.Height = namePanel.Height - 2;
            }
        }

        internal void AssignColorPicker(ColorPicker cp)
        {
            _cp = cp;
        }

        /// <summary>
        /// Marks the form done first so the OnDeactivate raised by Close returns early instead of
        /// committing twice. The committed event fires only if the picker still exists and its
        /// color differs from the one captured at show time, so previewing and then returning to
        /// the original color raises nothing.
        /// </summary>
        private void Commit()
        {
            if (_done) return;
            _done = true;
            if (!_cp.IsDisposed && _previousColor != _cp.Color)
                _cp.RaiseColorChangeCommitted();
            if(!_suppressed)
                Close();
        }

        /// <summary>
        /// Restores the color captured at show time, undoing any preview from list selection or
        /// right clicks. Setting _done first keeps the Close below from committing through
        /// OnDeactivate.
        /// </summary>
        private void Cancel()
        {
            if(_done) return;
            _done = true;
            if(!_cp.IsDisposed)
                _cp.Color = _previousColor;
            if(!_suppressed)
                Close();
        }

        /// <summary>
        /// Sets the picker to the named color at index and commits only when asked; out-of-range
        /// indexes, including -1 from IndexFromPoint when no item is hit, are ignored.
        /// </summary>
        private void SelectColor(int index, bool commit)
        {
            var items = lbColors.Items;
            if(index >= 0 && index < items.Count)
            {
                var kc = (KnownColor)lbColors.Items[index];
                _cp.Color = Color.FromKnownColor(kc);
                if(commit)
                    Commit();
            }
        }

        /// <summary>
        /// Maps a panel point back to bitmap pixels by subtracting the offset and then undoing DPI
        /// scaling: at 144 DPI, (79,53) gives (50,32). Points outside the image, or on its top row
        /// or left column, return Color.Empty, whose ARGB of 0 is never a palette key because every
        /// key is opaque.
        /// </summary>
        private Color ColorAt(Point pt)
        {
            var bitmapPoint = new Point(ScaleBackHW(pt.X-_xOffset), ScaleBackHW(pt.Y-_yOffset));
            var img = Preset.Palette;
            if (bitmapPoint.X > 0 && bitmapPoint.X < img.Width && bitmapPoint.Y > 0 && bitmapPoint.Y < img.Height)
                return img.GetPixel(bitmapPoint.X, bitmapPoint.Y);
            return Color.Empty;
        }

        #region overrides

        /// <summary>
        /// Raising _suppressed here means a Commit or Cancel reached during disposal, such as one
        /// from deactivation, does not call Close on the form being disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                _suppressed = true;
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Adds fixed class-style and extended-style bits to the base parameters; one of the class
        /// bits is added only when Util.IsWinXPOrBetter is true.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                p.ClassStyle |= 0x0800;
                if (Util.IsWinXPOrBetter)
                    p.ClassStyle |= 0x00020000;
                p.ExStyle |= 0x80;
                return p;
            }
        }

        /// <summary>
        /// Losing activation counts as acceptance, so clicking outside the popup commits the
        /// previewed color and closes it.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate( e );
            Commit();
        }

        /// <summary>
        /// KeyPreview is on, so F4 and Enter commit even while the list has focus; Escape reaches
        /// Cancel through CancelButton.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown( e );
            if(e.KeyData == Keys.F4 || e.KeyData == Keys.Enter)
            {
                Commit();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records the picker's color for Cancel and chooses the starting view. A known color found
        /// in the list is selected with _suppressed raised, so the selection does not write back to
        /// the picker; any other color, including an unnamed one with a named color's value, opens
        /// the palette.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged( e );
            if(Visible)
            {
                Color c = _cp.Color;
                _previousColor = c;
                if(c.IsKnownColor)
                {
                    KnownColor kc = c.ToKnownColor();
                    int index = -1;
                    for(int i=0; i<_knownColors.Length; i++)
                    {
                        // Equals on the boxed enum compares KnownColor values, so this finds the
                        // same entry the list shows.
                        if(kc.Equals(_knownColors[i]))
                        {
                            index = i;
                            break;
                        }
                    }
                    if(index >= 0)
                    {
                        _suppressed = true;
                        lbColors.SelectedIndex = index;
                        _suppressed = false;
                        namePanel.Visible = true;
                        ActiveControl = lbColors;

                        return;
                    }
                }
                // Setting Checked runs chkPalette_CheckedChanged, which shows the palette panel;
                // both panels start hidden.
                chkPalette.Checked = true;
            }
        }

        /// <summary>
        /// Draws a border one pixel inside the clip rectangle; on a full repaint this outlines the
        /// whole borderless form.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint( e );
            Graphics g = e.Graphics;
            Rectangle r = e.ClipRectangle;
            r.Width--;
            r.Height--;
            g.DrawRectangle(Pens.DarkGray, r);
        }

        #endregion

        #region events

        /// <summary>
        /// Swaps which panel is visible and which tooltip describes the next toggle. Switching to
        /// names matches an unnamed color by ARGB against non-system entries only, since system
        /// colors follow the theme, so FromArgb(255,0,0) selects Red. With no match the index stays
        /// -1, which clears the selection.
        /// </summary>
        private void chkPalette_CheckedChanged(object sender, EventArgs e)
        {
            if(chkPalette.Checked)
            {
                namePanel.Visible = false;
                palPanel.Visible = true;
                toolTip1.SetToolTip(chkPalette, Strings.FormatBar.NamedColors);
            }
            else
            {
                palPanel.Visible = false;
                namePanel.Visible = true;
                if(!_cp.Color.IsKnownColor)
                {
                    int argb = _cp.Color.ToArgb();
                    int index = -1;
                    for(int i=0; i<_knownColors.Length; i++)
                    {
                        Color kcc = Color.FromKnownColor((KnownColor)_knownColors[i]);
                        if(!kcc.IsSystemColor && kcc.ToArgb() == argb)
                        {
                            index = i;
                            break;
                        }
                    }

                    // Suppressed so the match does not set the picker to the named color: Color
                    // equality also compares known-color identity, so Commit would then see a
                    // change.
                    _suppressed = true;
                    lbColors.SelectedIndex = index;
                    _suppressed = false;
                }
                ActiveControl = lbColors;
                toolTip1.SetToolTip(chkPalette, Strings.FormatBar.OfficePalette);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// The picker and saved color are copied to locals, and _done is set before Close, so the
        /// closing form neither commits nor is used afterwards. The dialog is owned by the picker's
        /// form. OK applies its color, keeps the custom colors for next time and raises the
        /// committed event if the color changed; cancel restores the color from when the popup
        /// opened.
        /// </summary>
        private void btnCustom_Click(object sender, EventArgs e)
        {
            ColorPicker cp = _cp;
            Color savedColor = _previousColor;
            _done = true;
            Close();
            if(cp.IsDisposed)return;

            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = cp.Color;
                cd.FullOpen = true;
                if(_customColors != null)
                    cd.CustomColors = _customColors;
                if(cd.ShowDialog(cp.FindForm()) == DialogResult.OK)
                {
                    cp.Color = cd.Color;
                    _customColors = cd.CustomColors;
                    if(savedColor != cp.Color)
                        cp.RaiseColorChangeCommitted();
                }
                else
                {
                    cp.Color = savedColor;
                }
            }
        }

        /// <summary>
        /// Outlines the name panel's clip area as OnPaint does for the form; the list sits one
        /// pixel in from each edge so this border stays visible.
        /// </summary>
        private void namePanel_Paint( object sender, System.Windows.Forms.PaintEventArgs e )
        {
            base.OnPaint( e );
            Graphics g = e.Graphics;
            Rectangle r = e.ClipRectangle;
            r.Width -= 1;
            r.Height -= 1;
            g.DrawRectangle( Pens.DarkGray, r );
        }

        /// <summary>
        /// Each row shows a swatch in a 24-pixel column inset by 2 (20 by 12 pixels on a 16-pixel
        /// row) with a black outline, then the enum name from x+27. Selected rows use the Window
        /// color for text to contrast with the highlight that DrawBackground paints.
        /// </summary>
        private void lbColors_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();
            var items = lbColors.Items;
            if(e.Index >= 0 && e.Index < items.Count)
            {
                var kc = (KnownColor)lbColors.Items[e.Index];
                var s = kc.ToString();
                var c = Color.FromKnownColor(kc);

                var g = e.Graphics;
                var tc = Color.FromKnownColor(KnownColor.WindowText);

                if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    tc = Color.FromKnownColor(KnownColor.Window);
                }

                var r = e.Bounds;
                r.Width = 24;
                r.Inflate(-2, -2);

                var sb = new SolidBrush(c);
                g.FillRectangle(sb, r);
                sb.Dispose();

                r.Width--;
                r.Height--;
                g.DrawRectangle(Pens.Black, r);
                r = e.Bounds;
                if((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                    ControlPaint.DrawFocusRectangle(g, r);
                r.X += 27;
                r.Width -= 27;
                TextRenderer.DrawText(g, s, e.Font, r, tc, TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.TextBoxControl);
            }
        }

        /// <summary>
        /// Keyboard and right-click selections preview the color without closing; programmatic ones
        /// are skipped while _suppressed is set.
        /// </summary>
        private void lbColors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!_suppressed)
                SelectColor(lbColors.SelectedIndex, false);
        }

        /// <summary>
        /// A left click on a row selects and commits, closing the popup; clicks below the last row
        /// give -1 and do nothing.
        /// </summary>
        private void lbColors_MouseClick(object sender, MouseEventArgs e)
        {
            if((e.Button & MouseButtons.Left) == MouseButtons.Left)
                SelectColor(lbColors.IndexFromPoint(e.Location), true);
        }

        /// <summary>
        /// A right click only moves the selection, which previews through SelectedIndexChanged
        /// without committing.
        /// </summary>
        private void lbColors_MouseDown(object sender, MouseEventArgs e)
        {
            if((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                int index = lbColors.IndexFromPoint(e.Location);
                if(index >= 0)
                    lbColors.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Opaque and AllPaintingInWmPaint skip background erasing because the form's Paint handler
        /// covers the whole panel with the cached bitmap; the panel is not selectable, so focus
        /// stays elsewhere.
        /// </summary>
        private class PalPanel : System.Windows.Forms.Control
        {
            internal PalPanel()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.Opaque, true);
                SetStyle(ControlStyles.Selectable, false);
                SetStyle(ControlStyles.UserPaint, true);
            }
        }

        /// <summary>
        /// Draws the cached background, then a selection marker at the picker's current color and a
        /// hover marker at _hoveredColor, each only when that ARGB is a palette key. Marker points
        /// come DPI-scaled from _palColors, while the offsets are added unscaled.
        /// </summary>
        private void palPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if(_imgPanel == null)
                CreateImgPanel(palPanel.ClientRectangle);

            var g = e.Graphics;
            g.DrawImage(_imgPanel, 0, 0);

            int argb = _cp.Color.ToArgb();
            if(_palColors.ContainsKey(argb))
            {
                var pt = _palColors[argb];
                var img = (argb == unchecked((int)0xFFFFFFFF) || argb == unchecked((int)0xFF000000)) ? Preset.LargeSel : Preset.SmallSel;
                g.DrawImage(img, pt.X+_xOffset, pt.Y+_yOffset);
            }

            argb = _hoveredColor;
            if(_palColors.ContainsKey(argb))
            {
                var pt = _palColors[argb];
                var img = (argb == unchecked((int)0xFFFFFFFF) || argb == unchecked((int)0xFF000000)) ? Preset.LargeAim : Preset.SmallAim;
                g.DrawImage(img, pt.X+_xOffset, pt.Y+_yOffset);
            }
        }

        /// <summary>
        /// A left click commits only when the pixel under the cursor is exactly a palette key;
        /// background, borders and points outside the image are ignored.
        /// </summary>
        private void palPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                var color = ColorAt(e.Location);
                if(_palColors.ContainsKey(color.ToArgb()))
                {
                    _cp.Color = color;
                    Commit();
                }
            }
        }

        /// <summary>
        /// A right click previews a palette color and repaints the markers without committing.
        /// </summary>
        private void palPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                var color = ColorAt(e.Location);
                if(_palColors.ContainsKey(color.ToArgb()))
                {
                    _cp.Color = color;
                    palPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Tracks hover only while no button is held, and repaints only when the ARGB under the
        /// mouse changes, so moving within one cell causes no redraw.
        /// </summary>
        private void palPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.None)
            {
                var color = ColorAt(e.Location);
                var argb = color.ToArgb();
                if(_hoveredColor != argb)
                {
                    _hoveredColor = argb;
                    palPanel.Invalidate();
                }
            }
        }
        #endregion
    }
}
