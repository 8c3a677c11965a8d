/*
 * Base control for editors that each handle one kind of theme background. Init stores the theme
 * handler, section, flags and allowed types, and subclasses read them back through the read-only
 * properties. The second Init overload takes these values from a BackgroundEditor and calls the
 * virtual Init, so overrides still run. Subclasses override Activated, IsValid, GetBackground and
 * DrawPreview. The base versions do nothing, accept everything and return null. Subclasses raise
 * Changed through OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Themes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Classes;
using GardeRel.Utils;

using NetPropGrid = C1.Win.Input.C1PropertyGrid;

namespace GardeRel.Controls.BackgroundEditor
{
    /// <summary>
    /// Kept out of the designer toolbox. It only supplies shared context and overridable hooks for
    /// concrete background editors.
    /// </summary>
    [ToolboxItem(false)]
    public class ThemeBackgroundEditorBase : BaseUserControl
    {
        #region Fields

        /// <summary>
        /// Only Init sets these four fields. Until Init runs, the matching properties return null
        /// or zero.
        /// </summary>
        private ThemeHandler _themeHandler;
        private ThemeSectionPropBag _themeSection;
        private BackgroundFlags _backgroundFlags;
        private ThemeBackgroundType _allowedTypes;

        /// <summary>
        /// Backing delegate for Changed. The event's explicit add and remove accessors combine
        /// handlers into it.
        /// </summary>
        private EventHandler _changed;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor & Destructor

        public ThemeBackgroundEditorBase()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Raises Changed with empty args, but only when at least one handler is attached.
        /// Subclasses call it after the user edits something.
        /// </summary>
        protected virtual void OnChanged()
        {
            if (_changed != null)
            {
                _changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only records the context. The base ignores themeBackground, so overrides must load it
        /// into their own controls; an override that calls this base gets the four properties
        /// filled.
        /// </summary>
        public virtual void Init(ThemeHandler themeHandler, ThemeSectionPropBag themeSection, BackgroundFlags backgroundFlags, ThemeBackgroundType allowedTypes, ThemeBackground themeBackground)
        {
            _themeHandler = themeHandler;
            _themeSection = themeSection;
            _backgroundFlags = backgroundFlags;
            _allowedTypes = allowedTypes;
        }

        /// <summary>
        /// Takes the handler and section from the owning BackgroundEditor and the flags and allowed
        /// types from its BackgroundProp. It then goes through the virtual Init, so a subclass
        /// override still receives the call.
        /// </summary>
        public void Init(BackgroundEditor backgroundEditor, ThemeBackground themeBackground)
        {
            Init(
                backgroundEditor.ThemeHandler,
                backgroundEditor.ThemeSection,
                backgroundEditor.BackgroundProp.Flags,
                backgroundEditor.BackgroundProp.AllowedTypes,
                themeBackground);
        }

        /// <summary>
        /// Empty hook; the base does nothing when activated.
        /// </summary>
        public virtual void Activated()
        {
        }

        /// <summary>
        /// Default validation always passes. Overrides return false to reject the current input.
        /// </summary>
        public virtual bool IsValid()
        {
            return true;
        }


        /// <summary>
        /// The base returns null, meaning no background. Concrete editors build the edited
        /// ThemeBackground here.
        /// </summary>
        public virtual ThemeBackground GetBackground()
        {
            return null;
        }

        /// <summary>
        /// Draws nothing by default. Overrides paint into bounds on the given graphics.
        /// </summary>
        public virtual void DrawPreview(Graphics graphics, Rectangle bounds)
        {
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThemeHandler ThemeHandler
        {
            get
            {
                return _themeHandler;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThemeSectionPropBag ThemeSection
        {
            get
            {
                return _themeSection;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public BackgroundFlags BackgroundFlags
        {
            get
            {
                return _backgroundFlags;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThemeBackgroundType AllowedTypes
        {
            get
            {
                return _allowedTypes;
            }
        }

        #endregion

        #region Events

        public event EventHandler Changed
        {
            add
            {
                _changed += value;
            }
            remove
            {
                _changed -= value;
            }
        }

        #endregion

        #region Standart control class code

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            this.Name = "ThemeBackgroundEditorBase";
            this.Size = new System.Drawing.Size(340, 345);

            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }

}
