using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using C1.Win.Themes;

using GardeRel.Classes;

#if _SMARTASSEMBLY
using SmartAssembly.Attributes;
#endif

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    #if _SMARTASSEMBLY
    [DoNotObfuscateType]
    #endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class ThemeGradientBackgroundEditor : ThemeBackgroundEditorBase
    {
        private ThemeBackgroundType _colorsType = ThemeBackgroundType.GradientTwoColors;
        private ThemeBackgroundType _modeType = ThemeBackgroundType.GradientLinear;
        private Dictionary<ThemeBackgroundType, EditorInfo<GradientColorsEditor>> _colorEditors = new Dictionary<ThemeBackgroundType, EditorInfo<GradientColorsEditor>>();
        private Dictionary<ThemeBackgroundType, EditorInfo<GradientModeEditor>> _modeEditors = new Dictionary<ThemeBackgroundType, EditorInfo<GradientModeEditor>>();
        //--------------------------------------------------------------------
        private class EditorInfo<T> where T: GradientPartEditor
        {
            public C1.Win.Input.C1CheckBox CheckBox;
            public C1.Win.Command.C1DockingTabPage TabPage;
            public T Editor;
        }
        //--------------------------------------------------------------------
        private static Dictionary<ThemeBackgroundType, string> _images;

        //--------------------------------------------------------------------
        // construction
        static ThemeGradientBackgroundEditor()
        {
            _images = new Dictionary<ThemeBackgroundType, string>();
            // first parameter: mode = linear/radial, second: colors = two/multi
            _images.Add(ThemeBackgroundType.GradientLinear | ThemeBackgroundType.GradientTwoColors, "TwoColorLinear.png");
            _images.Add(ThemeBackgroundType.GradientRadial | ThemeBackgroundType.GradientTwoColors, "TwoColorRadial.png");
            _images.Add(ThemeBackgroundType.GradientLinear | ThemeBackgroundType.GradientMultiColors, "MultiColorLinear.png");
            _images.Add(ThemeBackgroundType.GradientRadial | ThemeBackgroundType.GradientMultiColors, "MultiColorRadial.png");
        }
        public ThemeGradientBackgroundEditor()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeGradientBackgroundEditor));

            ceSolidColor.ButtonsSettings.CustomButton.Visible = false;

            // initialize tooltips
            cstTooltip.SetToolTip(cbTwoColor,               Strings.ThemeGradientBackgroundEditor.TwoColorToolTip);
            cstTooltip.SetToolTip(cbMultiColor,             Strings.ThemeGradientBackgroundEditor.MultiColorToolTip);
            cstTooltip.SetToolTip(cbLinear,                 Strings.ThemeGradientBackgroundEditor.LinearToolTip);
            cstTooltip.SetToolTip(cbRadial,                 Strings.ThemeGradientBackgroundEditor.RadialToolTip);
            cstTooltip.SetToolTip(cbAutoUpdateSolidColor,   Strings.ThemeGradientBackgroundEditor.AutoUpdateSolidColorToolTip);

            // initialize _colorEditors
            _colorEditors.Add(
                ThemeBackgroundType.GradientTwoColors, 
                new EditorInfo<GradientColorsEditor> 
                { 
                    CheckBox = cbTwoColor,
                    TabPage = dtpTwoColor,
                    Editor = tceTwoColor,
                });
            _colorEditors.Add(
                ThemeBackgroundType.GradientMultiColors,
                new EditorInfo<GradientColorsEditor> 
                { 
                    CheckBox = cbMultiColor,
                    TabPage = dtpMultiColor,
                    Editor = mceMultiColor,
                });

            // initialize _modeEditors
            _modeEditors.Add(
                ThemeBackgroundType.GradientLinear,
                new EditorInfo<GradientModeEditor> 
                { 
                    CheckBox = cbLinear,
                    TabPage = dtpLinear,
                    Editor = lgeLinear,
                });
            _modeEditors.Add(
                ThemeBackgroundType.GradientRadial,
                new EditorInfo<GradientModeEditor> 
                { 
                    CheckBox = cbRadial,
                    TabPage = dtpRadial,
                    Editor = rgeRadial,
                });
        }
        //--------------------------------------------------------------------
        private void UpdateColors()
        {
            GradientColors colors = ColorsEditor.GetColors();
            lgeLinear.UpdateColors(colors);
            rgeRadial.UpdateColors(colors);
        }
        //--------------------------------------------------------------------
        private void UpdateIcons()
        {
            _modeEditors[ThemeBackgroundType.GradientLinear].CheckBox.ImageKey 
                = _images[ThemeBackgroundType.GradientLinear | _colorsType];
            _modeEditors[ThemeBackgroundType.GradientRadial].CheckBox.ImageKey
                = _images[ThemeBackgroundType.GradientRadial | _colorsType];

            _colorEditors[ThemeBackgroundType.GradientTwoColors].CheckBox.ImageKey 
                = _images[ThemeBackgroundType.GradientTwoColors | _modeType];
            _colorEditors[ThemeBackgroundType.GradientMultiColors].CheckBox.ImageKey
                = _images[ThemeBackgroundType.GradientMultiColors | _modeType];
        }
        //--------------------------------------------------------------------
        // overrides - ThemeBackgroundEditor
        public override void Init(ThemeHandler themeHandler, ThemeSectionPropBag themeSection, BackgroundFlags backgroundFlags, ThemeBackgroundType allowedTypes, ThemeBackground themeBackground)
        {
            base.Init(themeHandler, themeSection, backgroundFlags, allowedTypes, themeBackground);
            BeginUpdate();

            // set link for the solid color editor and enable/disable different editors
            ceSolidColor.Link = new ThemeTree.Editors.SimpleLink(ThemeHandler, ThemeSection, ValueConverter.Color, ThemeValueInfo.NoValue);
            // various background type editor initialization
            foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientColorsEditor>> item in _colorEditors)
            {
                item.Value.CheckBox.Enabled = ((item.Key & allowedTypes) != 0);
            }
            foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientModeEditor>> item in _modeEditors)
            {
                item.Value.CheckBox.Enabled = ((item.Key & allowedTypes) != 0);
            }

            ThemeGradientBackground gb;
            gb = (ThemeGradientBackground)themeBackground.Convert(ThemeBackgroundType.GradientLinear | ThemeBackgroundType.GradientTwoColors);
            tceTwoColor.Init(this, gb.Colors);
            lgeLinear.Init(this, gb.Mode);

            gb = (ThemeGradientBackground)themeBackground.Convert(ThemeBackgroundType.GradientRadial | ThemeBackgroundType.GradientMultiColors);
            mceMultiColor.Init(this, gb.Colors);
            rgeRadial.Init(this, gb.Mode);

            // check if a background colors type flag is set
            // if not, activate the first allowed
            if ((themeBackground.BackgroundType & ThemeBackgroundType.AllGradientColors) != 0)
            {
                ColorsType = themeBackground.BackgroundType & ThemeBackgroundType.AllGradientColors;
            }
            else
            {
                foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientColorsEditor>> item in _colorEditors)
                {
                    if ((item.Key & allowedTypes) != 0)
                    {
                        ColorsType = item.Key;
                        break;
                    }
                }
            }

            // same as above, for the mode flag.
            if ((themeBackground.BackgroundType & ThemeBackgroundType.AllGradientModes) != 0)
            {
                ModeType = themeBackground.BackgroundType & ThemeBackgroundType.AllGradientModes;
            }
            else
            {
                foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientModeEditor>> item in _modeEditors)
                {
                    if ((item.Key & allowedTypes) != 0)
                    {
                        ModeType = item.Key;
                        break;
                    }
                }
            }

            ceSolidColor.ThemeValue = gb.SolidColor;
            cbAutoUpdateSolidColor.Checked = gb.SolidColor.Equals(gb.Colors.GetDefSolidColor());
            UpdateColors();

            EndUpdate();
        }
        //--------------------------------------------------------------------
        public override bool IsValid()
        {
            if (!ColorsEditor.IsValid())
                return false;
            if (!ModeEditor.IsValid())
                return false;
            if (!ceSolidColor.Value.HasValue)
            {
                ceSolidColor.Focus();
                Utils.Utils.MError(this, Strings.BackgroundEditor.AlternateColorNotSpecified);
                return false;
            }
            return base.IsValid();
        }
        //--------------------------------------------------------------------
        public override ThemeBackground GetBackground()
        {
            GradientColors colors = ColorsEditor.GetColors();
            if (colors == null)
                return null;
            GradientModeBase mode = ModeEditor.GetMode();
            if (mode == null)
                return null;
            ThemeColorValue solidColor = ceSolidColor.ThemeValue;
            if (solidColor == null)
                return null;

            return new ThemeGradientBackground(solidColor, colors, mode);
        }
        //--------------------------------------------------------------------
        private void UpdateSolidColor()
        {
            BeginUpdate();
            
            // update the solid color - if enabled
            if (cbAutoUpdateSolidColor.Checked)
            {
                GradientColors colors = ColorsEditor.GetColors();
                if (colors != null)
                {
                    ceSolidColor.ThemeValue = colors.GetDefSolidColor();
                }
            }
            EndUpdate();
        }
        //--------------------------------------------------------------------
        private void tceTwoColor_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            // update all other controls
            UpdateSolidColor();
            UpdateColors();
            OnChanged();
        }
        //--------------------------------------------------------------------
        // properties
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeBackgroundType ColorsType
        {
            get { return _colorsType; }
            set
            {
                if (_colorsType == value)
                    return;

                _colorsType = value;
                // find editor 
                EditorInfo<GradientColorsEditor> editorInfo;
                if (!_colorEditors.TryGetValue(_colorsType, out editorInfo))
                    throw new EShouldNeverBeHere();

                editorInfo.CheckBox.Checked = true;

                // uncheck all other schemes.
                foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientColorsEditor>> item in _colorEditors)
                {
                    if (item.Value != editorInfo)
                    {
                        item.Value.CheckBox.Checked = false;
                    }
                }
                
                // show tab
                dtColors.SelectedTab = editorInfo.TabPage;
                UpdateColors();
                UpdateSolidColor();

                UpdateIcons();

                OnChanged();
            }
        }
        //--------------------------------------------------------------------
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeBackgroundType ModeType
        {
            get { return _modeType; }
            set
            {
                if (_modeType == value)
                    return;

                _modeType = value;
                // find editor 
                EditorInfo<GradientModeEditor> editorInfo;
                if (!_modeEditors.TryGetValue(_modeType, out editorInfo))
                    throw new EShouldNeverBeHere();

                editorInfo.CheckBox.Checked = true;

                // uncheck all other schemes.
                foreach (KeyValuePair<ThemeBackgroundType, EditorInfo<GradientModeEditor>> item in _modeEditors)
                {
                    if (item.Value != editorInfo)
                    {
                        item.Value.CheckBox.Checked = false;
                    }
                }
                
                // show tab
                dtMode.SelectedTab = editorInfo.TabPage;
                UpdateIcons();

                OnChanged();
            }
        }
        //--------------------------------------------------------------------
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientColorsEditor ColorsEditor
        {
            get
            {
                EditorInfo<GradientColorsEditor> editorInfo;
                if (!_colorEditors.TryGetValue(_colorsType, out editorInfo))
                    throw new EShouldNeverBeHere();

                return editorInfo.Editor;
            }
        }
        //--------------------------------------------------------------------
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientModeEditor ModeEditor
        {
            get
            {
                EditorInfo<GradientModeEditor> editorInfo;
                if (!_modeEditors.TryGetValue(_modeType, out editorInfo))
                    throw new EShouldNeverBeHere();

                return editorInfo.Editor;
            }
        }

        //--------------------------------------------------------------------
        // event handlers

        //--------------------------------------------------------------------
        private void lgeLinear_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            OnChanged();
        }
        //--------------------------------------------------------------------
        private void ceAlternateColor_ThemeValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            BeginUpdate();
            // uncheck Automatic button
            cbAutoUpdateSolidColor.Checked = false;
            EndUpdate();

            OnChanged();
        }
        //--------------------------------------------------------------------
        private void cbTwoColor_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            ColorsType = ThemeBackgroundType.GradientTwoColors;
        }
        //--------------------------------------------------------------------
        private void cbMultiColor_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            ColorsType = ThemeBackgroundType.GradientMultiColors;
        }
        //--------------------------------------------------------------------
        private void cbLinear_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            ModeType = ThemeBackgroundType.GradientLinear;
        }
        //--------------------------------------------------------------------
        private void cbRadial_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            ModeType = ThemeBackgroundType.GradientRadial;
        }
        //--------------------------------------------------------------------
        private void cbAutoUpdateSolidColor_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            if (cbAutoUpdateSolidColor.Checked)
            {
                UpdateSolidColor();
                OnChanged();
            }
        }
        //--------------------------------------------------------------------
    }
}
