/*
 * Theme-tree editor cell for background values. It offers a drop-down and a modal button, shows
 * the current background as a caption, a tooltip and a small mark icon, and refuses typed text.
 * When its link changes, it copies Flags and AllowedTypes from the link's BackgroundProp. The
 * drop-down is a BackgroundDropDownForm owned by this editor, and the modal button opens
 * BackgroundEditorDialog on the same BackgroundProp. Value reads the background from
 * ThemeValueInfo and gives null when none is stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input;
using GardeRel.Dialogs;
using GardeRel.Utils;
using SmartAssembly.Attributes;
using C1.Win.Themes;
using GardeRel.Controls.BackgroundEditor;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>
    /// Editor for ThemeBackground value type.
    /// </summary>
    public class BackgroundEditor : ThemeTreeEditor
    {
        #region Constructor

        public BackgroundEditor()
        {
            // Both buttons start visible for every instance of this editor.
            ButtonsSettings.DropDownButton.Visible = true;
            ButtonsSettings.ModalButton.Visible = true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Default value for AllowedTypes.
        /// </summary>
        private const ThemeBackgroundType c_DefAllowedTypes = ThemeBackgroundType.Solid |
            ThemeBackgroundType.HorizontalGradient |
            ThemeBackgroundType.VerticalGradient |
            ThemeBackgroundType.VertDiagonalGradient |
            ThemeBackgroundType.None;

        /// <summary>
        /// Default value for BackgroundFlags.
        /// </summary>
        private const BackgroundFlags c_DefBackgroundFlags = BackgroundFlags.MouseInteraction;

        /// <summary>
        /// Starts with the same flags as c_DefBackgroundFlags and is overwritten from the link's
        /// BackgroundProp in OnLinkChanged.
        /// </summary>
        private BackgroundFlags _backgroundFlags = BackgroundFlags.MouseInteraction;
        /// <summary>
        /// Allows solid, three gradient kinds and None until a linked BackgroundProp supplies its
        /// own set.
        /// </summary>
        private ThemeBackgroundType _allowedTypes = c_DefAllowedTypes;

        /// <summary>
        /// Create the actual drop down form.
        /// </summary>
        /// <returns></returns>
        protected override IDropDownForm CreateDropDownForm()
        {
            // Passing this is what makes the form's OwnerControl cast to BackgroundEditor succeed.
            return new BackgroundDropDownForm(this);
        }

        protected override void OnLinkChanged()
        {
            base.OnLinkChanged();

            // With no link, or with a link whose property is not a BackgroundProp, the previous
            // flags and allowed types are kept unchanged.
            if (Link != null)
            {
                var backgroundProp = Link.ThemeProp as BackgroundProp;
                if (backgroundProp != null)
                {
                    BackgroundFlags = backgroundProp.Flags;
                    AllowedTypes = backgroundProp.AllowedTypes;
                }
            }
        }

        protected override void UpdateTooltip()
        {
            // Built from Value, so the tooltip receives null when the cell holds no value.
            Utils.Utils.SetBackgroundTooltip(Tooltip, this, Value);
        }

        protected override void ValueToText(ref ValueToTextArgs e)
        {
            // A direct cast: a null value passes through as null, while any object that is not a
            // ThemeBackground throws InvalidCastException.
            e.Text = Utils.Utils.GetThemeBackgroundCaption((ThemeBackground)e.Value);
        }

        protected override void OnModalButtonClick(EventArgs e)
        {
            // Does nothing without a link, or when the link's property is not a BackgroundProp,
            // because the dialog is opened on that property.
            if (Link == null) { return; }
            var backgroundProp = Link.ThemeProp as BackgroundProp;
            if (backgroundProp == null) { return; }
            BackgroundEditorDialog.DoEdit(this, ThemeHandler, backgroundProp);
        }

        protected override int GetIconWidth()
        {
            // Fixed width reserved for the mark that DrawIcon paints.
            return 20;
        }

        protected override void DrawIcon(Graphics g, Rectangle bounds)
        {
            var back = Value;

            // back is null when the cell has no value and is passed on unchanged.
            Utils.Utils.DrawBackgroundMark(g, back, bounds);
        }

        protected override bool EnterUpdatesValue
        {
            get
            {
                // Enter does not commit a value in this editor; the drop-down form handles Enter
                // itself, closing only on a valid reference.
                return false;
            }
        }

        #endregion

        #region Options

        /// <summary>
        /// Gets or sets the background flags used by the editor.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public BackgroundFlags BackgroundFlags
        {
            get { return _backgroundFlags; }
            set
            {
                _backgroundFlags = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the type(s) of values that are allowed in the editor.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ThemeBackgroundType AllowedTypes
        {
            get
            {
                return _allowedTypes;
            }
            set
            {
                // Assigning the same set returns early; the setter only stores the value, so
                // nothing else reacts to a change.
                if (_allowedTypes == value) { return; }
                _allowedTypes = value;
            }
        }

        /// <summary>
        /// Returns whether the control suppresses input text for its text editor.
        /// </summary>
        public override bool SuppressTextInput
        {
            get
            {
                // Always true, so typed text is never turned into a value; changes come through
                // the drop-down, the dialog or a reference.
                return true;
            }
        }

        /// <summary>
        /// Gets the value of the editor.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ThemeBackground Value
        {
            get
            {
                // Null covers both a missing info object and info without a value; otherwise the
                // stored object is cast directly and throws if it is not a ThemeBackground.
                if (ThemeValueInfo == null || !ThemeValueInfo.HasValue) { return null; }
                return (ThemeBackground)ThemeValueInfo.Value;
            }
        }

        #endregion

    }
}
