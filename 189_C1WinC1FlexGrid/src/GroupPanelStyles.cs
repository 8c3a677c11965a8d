/*
 * Groups the three group panel styles (common area, group elements and clear button) into one
 * theme. It also supplies a theme provider that builds default values from system colors and
 * fonts. Each style property hands out a new wrapper around the stored framework style, so edits
 * made through a wrapper change the theme itself. Copying, Reset and ApplyTheme clear FiresEvent,
 * process all three styles, set it again and raise one PropertyChanged named GroupPanelStyles. The
 * provider keeps its own GroupPanelStyles built from the theme assigned to it and listens to that
 * object's changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Class contains member which define style for various elements of control.
    /// </summary>
    public class GroupPanelStyles : BaseTheme
    {
        #region ** ctors
        /// <summary>
        /// Used by the provider to build its empty theme, whose values are then filled in by an
        /// object initializer.
        /// </summary>
        internal GroupPanelStyles(GroupPanelThemeProvider themeProvider) : base(themeProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupPanelStyles class by copying
        /// an existing instance.
        /// </summary>
        /// <param name="prototype">GroupPanelStyles to copy.</param>
        public GroupPanelStyles(GroupPanelStyles prototype) : base(prototype)
        {
            // Copies the prototype by merging each of its three styles into this instance's stored
            // styles.
            CloneProperties(prototype);
        }

        internal GroupPanelStyles(GroupPanelStyles prototype, GroupPanelThemeProvider provider) : base(prototype, provider)
        {
            CloneProperties(prototype);
        }
        #endregion

        #region ** public properties

        /// <summary>
        ///  Gets or sets style contains display attributes that determine the appearance of C1FlexGridGroupPanel control on the screen.
        /// </summary>
        [C1Description("GroupPanelStyles.Common", "Gets or sets style contains display attributes that determine the appearance of C1FlexGridGroupPanel control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupPanelCommonStyle Common
        {
            // A new wrapper is built on each read over the style stored under the key Common. The
            // setter passes the given wrapper's framework style to SetStyle under the same key.
            get { return new GroupPanelCommonStyle(GetStyle("Common")) { ThemeProvider = ThemeProvider }; }
            set { SetStyle(value.Style, "Common"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCommon()
        {
            return (!Common.IsDefault);
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCommon()
        {
            Common.Reset();
        }

        /// <summary>
        ///  Gets or sets style contains display attributes that determine the appearance of group element on the screen.
        /// </summary>
        [C1Description("GroupPanelStyles.Group", "Gets or sets style contains display attributes that determine the appearance of group element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupStyle Group
        {
            get { return new GroupStyle(GetStyle("Group")) { ThemeProvider = ThemeProvider }; }
            set { SetStyle(value.Style, "Group"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeGroup()
        {
            return (!Group.IsDefault);
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetGroup()
        {
            Group.Reset();
        }

        /// <summary>
        ///  Gets or sets style contains display attributes that determine the appearance of ClearButton element on the screen.
        /// </summary>
        [C1Description("GroupPanelStyles.ClearButton", "Gets or sets style contains display attributes that determine the appearance of ClearButton element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClearButtonStyle ClearButton
        {
            get { return new ClearButtonStyle(GetStyle("ClearButton")) { ThemeProvider = ThemeProvider }; }
            set { SetStyle(value.Style, "ClearButton"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeClearButton()
        {
            return (!ClearButton.IsDefault);
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetClearButton()
        {
            ClearButton.Reset();
        }
        #endregion

        #region ** internal properties

        private void CloneProperties(GroupPanelStyles prototype)
        {
            // The three merges run with FiresEvent cleared. One PropertyChanged for
            // GroupPanelStyles is raised after FiresEvent is set again.
            FiresEvent = false;

            this.Common.Merge(prototype.Common.Style);
            this.Group.Merge(prototype.Group.Style);
            this.ClearButton.Merge(prototype.ClearButton.Style);

            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("GroupPanelStyles"));
        }
        #endregion

        #region ** internal methods
        internal override void SetFont(System.Drawing.Font font)
        {
            // Only the common style receives the font; the group and clear button styles are not
            // touched here.
            Common.Font = font;
        }

        internal override bool IsDefault
        {
            get
            {
                // The theme is default only when all three styles are.
                return Common.IsDefault && Group.IsDefault && ClearButton.IsDefault;
            }
        }

        #endregion

        #region ** publice methods
        /// <summary>
        /// Resets certain value to their defaults. 
        /// </summary>
        public override void Reset()
        {
            // Same pattern as copying: FiresEvent is cleared, each style is reset, FiresEvent is
            // set again and one PropertyChanged follows.
            FiresEvent = false;
            Common.Reset();
            Group.Reset();
            ClearButton.Reset();
            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("GroupPanelStyles"));
        }
        #endregion

        #region ** theming
        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            FiresEvent = false;
            // Each style themes its own substates and then copies its normal layout values back
            // into them.
            Common.ApplyTheme(tp);
            Group.ApplyTheme(tp);
            ClearButton.ApplyTheme(tp);
            FiresEvent = true;
            OnPropertyChanged(this, new PropertyChangedEventArgs("GroupPanelStyles"));
        }
        #endregion
    }

    internal class GroupPanelThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// Builds a new theme on every read. The initializer goes through the property setters, so
        /// Common, Group and ClearButton are stored via SetStyle. Each Hot, Pressed or Disabled
        /// assignment is merged into the existing substate rather than replacing it.
        /// </summary>
        public override BaseTheme EmptyTheme => new GroupPanelStyles(this)
        {
            #region ** common style

            Common = new GroupPanelCommonStyle("Common")
            {
                BackColor = SystemColors.Window,
                Border = 1,
                BorderColor = SystemColors.ActiveBorder,
                ForeColor = SystemColors.ControlText,
                DragMarkerColor = SystemColors.Highlight, 
                BackgroundImage = null, 
                BackImageScaling = C1.Framework.ImageScaling.Uniform,
                BackImageAlignment = C1.Framework.ImageAlignment.North,
                Font = SystemFonts.DefaultFont,
                Margins = C1.Framework.Thickness.Empty, 
                Padding = new C1.Framework.Thickness(1),

                Hot = new BaseGroupPanelCommonStyle("Common\\Hot")
                {
                    BackColor = SystemColors.Window,
                    Border = 1,
                    BorderColor = SystemColors.ActiveBorder,
                    ForeColor = SystemColors.ControlText
                },

                Disabled = new BaseGroupPanelCommonStyle("Common\\Disabled")
                {
                    BackColor = SystemColors.Control,
                    Border = 1,
                    BorderColor = SystemColors.InactiveBorder,
                    ForeColor = SystemColors.InactiveCaptionText
                }
            },
            #endregion

            #region ** group style
            Group = new GroupStyle("Group")
            {
                BackColor = SystemColors.Control,
                Border = 1,
                BorderColor = SystemColors.ActiveBorder,
                ForeColor = SystemColors.ControlText,
                Corners = 0, 
                Margins = new C1.Framework.Thickness(6, 1, 6, 2), 
                Padding = new C1.Framework.Thickness(4, 1, 2, 1),
                

                Hot = new BaseGroupStyle("Group\\Hot")
                {
                    BackColor = SystemColors.ControlLight,
                    Border = 1,
                    BorderColor = SystemColors.ActiveBorder,
                    ForeColor = SystemColors.ControlText
                },
                
                Pressed = new BaseGroupStyle("Group\\Pressed")
                {
                    BackColor = SystemColors.ControlDark,
                    Border = 1,
                    BorderColor = SystemColors.ActiveBorder,
                    ForeColor = SystemColors.ControlText
                },

                Disabled = new BaseGroupStyle("Group\\Disabled")
                {
                    BackColor = SystemColors.Control,
                    Border = 1,
                    BorderColor = SystemColors.InactiveBorder,
                    ForeColor = SystemColors.InactiveCaptionText
                }
            },
            #endregion

            #region ** clearbutton style
            ClearButton = new ClearButtonStyle("ClearButton")
            {
                BackColor = System.Drawing.Color.Transparent,
                Border = C1.Framework.Thickness.Empty,
                BorderColor = SystemColors.ActiveBorder,
                ForeColor = SystemColors.ControlText,
                Margins = new C1.Framework.Thickness(3, 1, 1, 1),
                Padding = C1.Framework.Thickness.Empty,
                Corners = 0,
                Image = null,

                Hot = new BaseClearButtonStyle(@"ClearButton\Hot")
                {
                    BackColor = System.Drawing.Color.Transparent,
                    Border = C1.Framework.Thickness.Empty,
                    BorderColor = SystemColors.ActiveBorder,
                    ForeColor = SystemColors.ControlText
                },

                Disabled = new BaseClearButtonStyle(@"ClearButton\Disabled")
                {
                    BackColor = System.Drawing.Color.Transparent,
                    Border = C1.Framework.Thickness.Empty,
                    BorderColor = SystemColors.InactiveBorder,
                    ForeColor = SystemColors.InactiveCaptionText
                }
            }
            #endregion
        };

        public override BaseTheme CurrentTheme
        {
            get { return base.CurrentTheme; }
            set
            {
                // Anything other than a GroupPanelStyles, including null, resets the default theme
                // to a fresh empty theme. If the current theme is not default, that default is
                // then assigned back through this setter, which takes the copying path below.
                if (!(value is GroupPanelStyles gpgStyle))
                {
                    DefaultTheme = EmptyTheme;
                    if (!CurrentTheme.IsDefault)
                    {
                        CurrentTheme = DefaultTheme;
                    }
                    return;
                }

                // Assigning the object already held does nothing. For another object, the provider
                // stops listening to the old theme before it starts listening to the new one.
                if (CurrentTheme != gpgStyle)
                {
                    if (CurrentTheme != null)
                        CurrentTheme.PropertyChanged -= OnPropertyChanged;
                    // The provider stores a new GroupPanelStyles built from the value, not the
                    // value itself, so reading CurrentTheme back returns the new object.
                    base.CurrentTheme = new GroupPanelStyles(gpgStyle, this);
                    CurrentTheme.PropertyChanged += OnPropertyChanged;
                    // Listeners of the provider get one notification, named GroupPanelStyles, for
                    // the switch.
                    OnPropertyChanged("GroupPanelStyles");
                }
            }
        }
    }
}
