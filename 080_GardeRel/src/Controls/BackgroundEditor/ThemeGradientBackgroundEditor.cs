/*
 * Edits a gradient theme background by pairing one colors editor (two-color or multi-color) with
 * one mode editor (linear or radial), plus a solid color. Two dictionaries map single
 * ThemeBackgroundType flags to a checkbox, a hidden-tab page and an editor, and the ColorsType and
 * ModeType setters use them to switch the active pair and keep the button states, icons and tabs
 * in step. Init loads all four editors from one background; GetBackground rebuilds a background
 * from whichever pair is active. Every event handler returns at once while UpdateLocked is set,
 * and BeginUpdate/EndUpdate bracket programmatic changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Utils;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    [System.Reflection.Obfuscation(ApplyToMembers = true,Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class ThemeGradientBackgroundEditor : ThemeBackgroundEditorBase
    {
        #region Ctor

        public ThemeGradientBackgroundEditor()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the localized strings replace the designer's text,
            // and the tooltips set next replace the ones the designer read from resources.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeGradientBackgroundEditor));

            cstTooltip.SetToolTip(cbTwoColor, Strings.ThemeGradientBackgroundEditor.TwoColorToolTip);
            cstTooltip.SetToolTip(cbMultiColor, Strings.ThemeGradientBackgroundEditor.MultiColorToolTip);
            cstTooltip.SetToolTip(cbLinear, Strings.ThemeGradientBackgroundEditor.LinearToolTip);
            cstTooltip.SetToolTip(cbRadial, Strings.ThemeGradientBackgroundEditor.RadialToolTip);
            cstTooltip.SetToolTip(cbAutoUpdateSolidColor, Strings.ThemeGradientBackgroundEditor.AutoUpdateSolidColorToolTip);

            // Each dictionary key is a single flag; the ColorsType, ModeType, ColorsEditor and
            // ModeEditor members rely on this to find the active entry.
            _colorEditors.Add(ThemeBackgroundType.TwoColors, new EditorInfo<GradientColorsEditor>()
            {
                CheckBox = cbTwoColor,
                TabPage = dtpTwoColor,
                Editor = tceTwoColor
            });

            _colorEditors.Add(ThemeBackgroundType.MultiColors, new EditorInfo<GradientColorsEditor>()
            {
                CheckBox = cbMultiColor,
                TabPage = dtpMultiColor,
                Editor = mceMultiColor
            });


            _modeEditors.Add(ThemeBackgroundType.Linear, new EditorInfo<GradientModeEditor>()
            {
                CheckBox = cbLinear,
                TabPage = dtpLinear,
                Editor = lgeLinear
            });

            _modeEditors.Add(ThemeBackgroundType.Radial, new EditorInfo<GradientModeEditor>()
            {
                CheckBox = cbRadial,
                TabPage = dtpRadial,
                Editor = rgeRadial
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pushes the active colors editor's colors into both mode editors, not just the visible
        /// one, so switching mode later shows the current colors without another refresh.
        /// </summary>
        private void UpdateColors()
        {
            GradientColors colors = ColorsEditor.GetColors();
            lgeLinear.UpdateColors(colors);
            rgeRadial.UpdateColors(colors);
        }

        /// <summary>
        /// Keyed by a colors flag combined with a mode flag; holds all four combinations, and any
        /// other key would throw on lookup in UpdateIcons.
        /// </summary>
        private static Dictionary<ThemeBackgroundType, string> _images
            = new Dictionary<ThemeBackgroundType, string>();

        static ThemeGradientBackgroundEditor()
        {
            _images.Add(ThemeBackgroundType.TwoColors | ThemeBackgroundType.Linear, "TwoColorLinear.png");
            _images.Add(ThemeBackgroundType.TwoColors | ThemeBackgroundType.Radial, "TwoColorRadial.png");
            _images.Add(ThemeBackgroundType.MultiColors | ThemeBackgroundType.Linear, "MultiColorLinear.png");
            _images.Add(ThemeBackgroundType.MultiColors | ThemeBackgroundType.Radial, "MultiColorRadial.png");
        }


        /// <summary>
        /// Each button shows its own flag combined with the other group's current choice. For
        /// example, with MultiColors and Radial active, the Linear button gets MultiColorLinear.png
        /// and the TwoColors button gets TwoColorRadial.png.
        /// </summary>
        private void UpdateIcons()
        {
            _modeEditors[ThemeBackgroundType.Linear].CheckBox.ImageKey = _images[ThemeBackgroundType.Linear | _colorsType];
            _modeEditors[ThemeBackgroundType.Radial].CheckBox.ImageKey = _images[ThemeBackgroundType.Radial | _colorsType];
            _colorEditors[ThemeBackgroundType.TwoColors].CheckBox.ImageKey = _images[ThemeBackgroundType.TwoColors | _modeType];
            _colorEditors[ThemeBackgroundType.MultiColors].CheckBox.ImageKey = _images[ThemeBackgroundType.MultiColors | _modeType];
        }
        #endregion

        #region Overrides

        public override void Init(ThemeHandler themeHandler, ThemeSectionPropBag themeSection, BackgroundFlags backgroundFlags, ThemeBackgroundType allowedTypes, ThemeBackground themeBackground)
        {
            base.Init(themeHandler, themeSection, backgroundFlags, allowedTypes, themeBackground);

            BeginUpdate();

            // The solid color editor gets a fresh link to the current handler and section on every
            // Init.
            ceSolidColor.Link =
                new ThemeTree.Editors.SimpleLink(ThemeHandler, ThemeSection,
                                                 ValueConverter.Color, ThemeValueInfo.NoValue);

            //Enable only allowed types
            foreach (var pair in _colorEditors)
            {
                // A button stays enabled only if its flag appears in allowedTypes; for example,
                // allowedTypes of TwoColors|Linear disables the MultiColors and Radial buttons.
                pair.Value.CheckBox.Enabled = (pair.Key & allowedTypes) != ThemeBackgroundType.None;
            }
            foreach (var pair in _modeEditors)
            {
                pair.Value.CheckBox.Enabled = (pair.Key & allowedTypes) != ThemeBackgroundType.None;
            }

            // The background is converted twice, so the two-color/linear editors and the
            // multi-color/radial editors all start from values derived from the same background,
            // whatever its own type is.
            var gradientTwoColor = (ThemeGradientBackground)themeBackground.Convert(ThemeBackgroundType.TwoColors | ThemeBackgroundType.Linear);

            //Initialize two color editor and linear editor
            tceTwoColor.Init(this, gradientTwoColor.Colors);
            lgeLinear.Init(this, gradientTwoColor.Mode);

            //Initialize multi color editor and radial editor
            var gradientMultiColor = (ThemeGradientBackground)themeBackground.Convert(ThemeBackgroundType.MultiColors | ThemeBackgroundType.Radial);
            mceMultiColor.Init(this, gradientMultiColor.Colors);
            rgeRadial.Init(this, gradientMultiColor.Mode);

            // The masked type must match exactly one dictionary key; a value with both color flags
            // set would make the ColorsType setter throw.
            if ((themeBackground.BackgroundType & ThemeBackgroundType.GradientColorsMask) != 0)
            {
                ColorsType = themeBackground.BackgroundType & ThemeBackgroundType.GradientColorsMask;
            }
            else
            {
                // With no colors flag in the background, the first allowed key found is used; if
                // none is allowed, ColorsType keeps its current value.
                foreach (var pair in _colorEditors)
                {
                    if ((pair.Key & allowedTypes) != 0)
                    {
                        ColorsType = pair.Key;
                        break;
                    }
                }
            }

            if ((themeBackground.BackgroundType & ThemeBackgroundType.GradientModeMask) != 0)
            {
                ModeType = themeBackground.BackgroundType & ThemeBackgroundType.GradientModeMask;
            }
            else
            {
                foreach (var pair in _modeEditors)
                {
                    if ((pair.Key & allowedTypes) != 0)
                    {
                        ModeType = pair.Key;
                        break;
                    }
                }
            }
            // Set after ColorsType and ModeType on purpose: their setters may call
            // UpdateSolidColor, which can overwrite the solid color, and this restores the stored
            // one.
            ceSolidColor.ThemeValue = gradientMultiColor.SolidColor;
            // Auto-update starts checked only when the stored solid color equals the default
            // derived from the colors, so a custom solid color is not overwritten later.
            cbAutoUpdateSolidColor.Checked = gradientMultiColor.SolidColor.Equals(gradientMultiColor.Colors.GetDefSolidColor());

            UpdateColors();
            EndUpdate();
        }

        /// <summary>
        /// Checks the active colors editor first, then the active mode editor, then requires a
        /// solid color, focusing that editor before showing the error.
        /// </summary>
        public override bool IsValid()
        {
            if (!ColorsEditor.IsValid()) return false;
            if (!ModeEditor.IsValid()) return false;
            if (ceSolidColor.Value == null)
            {
                ceSolidColor.Focus();
               Utils.Utils.MError(this, Strings.BackgroundEditor.AlternateColorNotSpecified);
               return false;
            }

            return base.IsValid();
        }

        /// <summary>
        /// Returns null as soon as any of the three parts is missing; only the active colors and
        /// mode editors contribute.
        /// </summary>
        public override ThemeBackground GetBackground()
        {
            GradientColors colors = ColorsEditor.GetColors();
            if (colors == null) return null;

            GradientModeBase mode = ModeEditor.GetMode();
            if (mode == null) return null;

            ThemeColorValue solidColor = ceSolidColor.ThemeValue;
            if (solidColor == null) return null;

            return new ThemeGradientBackground(solidColor, colors, mode);
        }

        /// <summary>
        /// Wrapped in BeginUpdate/EndUpdate so the solid color editor's change handler, which would
        /// turn auto-update off, returns early for this programmatic change.
        /// </summary>
        private void UpdateSolidColor()
        {
            BeginUpdate();
            if (cbAutoUpdateSolidColor.Checked)
            {
                var colors = ColorsEditor.GetColors();
                if (colors != null) ceSolidColor.ThemeValue = colors.GetDefSolidColor();
            }
            EndUpdate();
        }

        #endregion

        #region Events

        /// <summary>
        /// Wired to both colors editors. The solid color is refreshed first, then the mode editors
        /// get the new colors, then listeners are told.
        /// </summary>
        private void tceTwoColor_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            UpdateSolidColor();
            UpdateColors();
            OnChanged();
        }

        #endregion

        #region Public properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeBackgroundType ColorsType
        {
            get { return _colorsType; }
            set
            {
                // Returning on an equal value means assigning the current type never refreshes
                // colors or raises Changed.
                if(_colorsType == value) return;
                _colorsType = value;

                EditorInfo<GradientColorsEditor> info;
                // The field is assigned before this lookup, so after a throw it holds the rejected
                // value.
                if (!_colorEditors.TryGetValue(_colorsType, out info))
                    throw new EShouldNeverBeHere();

                // The buttons have AutoCheck off, so this loop alone keeps exactly one colors
                // button checked.
                info.CheckBox.Checked = true;
                foreach (var pair in _colorEditors)
                {
                    if(pair.Value != info) pair.Value.CheckBox.Checked = false;
                }
                // The tab control hides its tabs, so this is the only way the visible colors
                // editor changes.
                dtColors.SelectedTab = info.TabPage;
                UpdateColors();
                UpdateSolidColor();
                UpdateIcons();

                OnChanged();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeBackgroundType ModeType
        {
            get { return _modeType; }
            set
            {
                if (_modeType == value) return;
                _modeType = value;

                EditorInfo<GradientModeEditor> info;
                if (!_modeEditors.TryGetValue(_modeType, out info))
                    throw new EShouldNeverBeHere();

                info.CheckBox.Checked = true;
                foreach (var pair in _modeEditors)
                {
                    if (pair.Value != info) pair.Value.CheckBox.Checked = false;
                }
                dtMode.SelectedTab = info.TabPage;
                // No color refresh is needed here because UpdateColors already feeds both mode
                // editors.
                UpdateIcons();
                OnChanged();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientColorsEditor ColorsEditor
        {
            get
            {
                EditorInfo<GradientColorsEditor> info;
                if (!_colorEditors.TryGetValue(_colorsType, out info))
                    throw new EShouldNeverBeHere();
                return info.Editor;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientModeEditor ModeEditor
        {
            get
            {
                EditorInfo<GradientModeEditor> info;
                if (!_modeEditors.TryGetValue(_modeType, out info))
                    throw new EShouldNeverBeHere();
                return info.Editor;
            }
        }

        #endregion

        #region Private classes and fields

        /// <summary>
        /// Ties one button, its page and its editor together so a selection can update all three
        /// from one lookup.
        /// </summary>
        private class EditorInfo<T> where T: GradientPartEditor
        {
            public C1.Win.GaldaZo.C1CheckBox CheckBox;
            public C1DockingTabPage TabPage;
            public T Editor;
        }

        /// <summary>
        /// Default matches the designer, where cbTwoColor starts checked.
        /// </summary>
        private ThemeBackgroundType _colorsType = ThemeBackgroundType.TwoColors;
        private readonly Dictionary<ThemeBackgroundType, EditorInfo<GradientColorsEditor>> _colorEditors
            = new Dictionary<ThemeBackgroundType, EditorInfo<GradientColorsEditor>>();

        /// <summary>
        /// Default matches the designer, where cbLinear starts checked.
        /// </summary>
        private ThemeBackgroundType _modeType = ThemeBackgroundType.Linear;
        private readonly Dictionary<ThemeBackgroundType, EditorInfo<GradientModeEditor>> _modeEditors
            = new Dictionary<ThemeBackgroundType, EditorInfo<GradientModeEditor>>();

        #endregion

        /// <summary>
        /// Wired to both mode editors; a mode change affects nothing else here, so it only raises
        /// Changed.
        /// </summary>
        private void lgeLinear_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            OnChanged();
        }

        /// <summary>
        /// A manual solid color edit turns auto-update off; the update bracket keeps
        /// cbAutoUpdateSolidColor_CheckedChanged from reacting to that change.
        /// </summary>
        private void ceAlternateColor_ThemeValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            BeginUpdate();
            cbAutoUpdateSolidColor.Checked = false;
            EndUpdate();
            OnChanged();
        }

        private void cbTwoColor_Click(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            // Clicks do not toggle the button themselves; the setter sets every button's checked
            // state.
            ColorsType = ThemeBackgroundType.TwoColors;
        }

        private void cbMultiColor_Click(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            ColorsType = ThemeBackgroundType.MultiColors;
        }

        private void cbLinear_Click(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            ModeType = ThemeBackgroundType.Linear;
        }

        private void cbRadial_Click(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            ModeType = ThemeBackgroundType.Radial;
        }

        /// <summary>
        /// Only checking the box recomputes the solid color; unchecking keeps the current value and
        /// raises no Changed.
        /// </summary>
        private void cbAutoUpdateSolidColor_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            if (cbAutoUpdateSolidColor.Checked)
            {
                UpdateSolidColor();
                OnChanged();
            }
        }
    }
}
