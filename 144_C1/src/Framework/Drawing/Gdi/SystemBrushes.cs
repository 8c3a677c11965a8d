namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
	/// Provides utility method to get commonly used <see cref="Brush"/> according to window system settings.
	/// </summary>
	public static class SystemBrushes
	{
        /// <summary>
        /// Gets brush corresponding to 'Active Border Color' element. 
        /// </summary>
        /// <seealso cref="SystemColors.ActiveBorder"/>
        public static Brush ActiveBorder
		{
			// Each getter builds a new ColorBrush, so the colour is read from the current system
			// settings at call time. A brush fetched earlier keeps its old colour after the user
			// changes the theme.
			get
			{
				// Returns a fresh brush on every call. Callers own it and must not assume two
				// reads give the same instance.
				return new ColorBrush(System.Drawing.SystemColors.ActiveBorder);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Active Title Bar' element.
        /// </summary>
        /// <seealso cref="SystemColors.ActiveCaption"/>          
        public static Brush ActiveCaption
		{
			get
			{
				// Like every property in this class, this reads the system colour at call time, so
				// a brush fetched earlier keeps the old colour after a settings change.
				return new ColorBrush(System.Drawing.SystemColors.ActiveCaption);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Active Title Bar Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.ActiveCaptionText"/>          
        public static Brush ActiveCaptionText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ActiveCaptionText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Application Workspace' element.
        /// </summary>
        /// <seealso cref="SystemColors.AppWorkspace"/>          
        public static Brush AppWorkspace
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.AppWorkspace);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Button Face' element.
        /// </summary>
        /// <seealso cref="SystemColors.ButtonFace"/>          
        public static Brush ButtonFace
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ButtonFace);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Button Highlight' element.
        /// </summary>
        /// <seealso cref="SystemColors.ButtonHighlight"/>  
        public static Brush ButtonHighlight
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ButtonHighlight);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Button Shadow' element.
        /// </summary>
        /// <seealso cref="SystemColors.ButtonShadow"/>          
        public static Brush ButtonShadow
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ButtonShadow);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Control' element.
        /// </summary>
        /// <seealso cref="SystemColors.Control"/>          
        public static Brush Control
		{
			get
			{
				// Two reads of this property give two separate brushes, so compare colours, not
				// references.
				return new ColorBrush(System.Drawing.SystemColors.Control);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Dark Shadow of Control' element.
        /// </summary>
        /// <seealso cref="SystemColors.ControlDark"/>          
        public static Brush ControlDark
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ControlDark);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Control Edge Color' element.
        /// </summary>
        /// <seealso cref="SystemColors.ControlDarkDark"/>          
        public static Brush ControlDarkDark
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ControlDarkDark);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Light Color of Control' element.
        /// </summary>
        /// <seealso cref="SystemColors.ControlLight"/>          
        public static Brush ControlLight
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ControlLight);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Light Color of Control' element.
        /// </summary>
        /// <seealso cref="SystemColors.ControlLightLight"/>          
        public static Brush ControlLightLight
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ControlLightLight);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Control Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.ControlText"/>          
        public static Brush ControlText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ControlText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Desktop Background Color' element.
        /// </summary>
        /// <seealso cref="SystemColors.Desktop"/>          
        public static Brush Desktop
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.Desktop);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Active Title Bar Gradient' element.
        /// </summary>
        /// <seealso cref="SystemColors.GradientActiveCaption"/>          
        public static Brush GradientActiveCaption
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.GradientActiveCaption);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Inactive Title Bar Gradient' element.
        /// </summary>
        /// <seealso cref="SystemColors.GradientInactiveCaption"/>          
        public static Brush GradientInactiveCaption
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.GradientInactiveCaption);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Disabled Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.GrayText"/>          
        public static Brush GrayText
		{
			get
			{
				// Each call builds a new brush, so hold on to the result instead of reading this
				// property in a tight paint loop.
				return new ColorBrush(System.Drawing.SystemColors.GrayText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Item(s) Selected' element.
        /// </summary>
        /// <seealso cref="SystemColors.Highlight"/>          
        public static Brush Highlight
		{
			get
			{
				// The selection colour comes from current system settings, so fetch the brush
				// again after a theme change.
				return new ColorBrush(System.Drawing.SystemColors.Highlight);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Selected Test' element.
        /// </summary>
        /// <seealso cref="SystemColors.HighlightText"/>          
        public static Brush HighlightText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.HighlightText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Hot-Tracked Item' element.
        /// </summary>
        /// <seealso cref="SystemColors.HotTrack"/>          
        public static Brush HotTrack
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.HotTrack);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Inactive Border' element.
        /// </summary>
        /// <seealso cref="SystemColors.InactiveBorder"/>          
        public static Brush InactiveBorder
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.InactiveBorder);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Inactive Title Bar' element.
        /// </summary>
        /// <seealso cref="SystemColors.InactiveCaption"/>          
        public static Brush InactiveCaption
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.InactiveCaption);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Test of Inactive Title Bar' element.
        /// </summary>
        /// <seealso cref="SystemColors.InactiveCaptionText"/>          
        public static Brush InactiveCaptionText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.InactiveCaptionText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'ToolTip' element.
        /// </summary>
        /// <seealso cref="SystemColors.Info"/>          
        public static Brush Info
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.Info);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'ToolTip Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.InfoText"/>          
        public static Brush InfoText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.InfoText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Menu Background' element.
        /// </summary>
        /// <seealso cref="SystemColors.Menu"/>          
        public static Brush Menu
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.Menu);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Menu Bar' element.
        /// </summary>
        /// <seealso cref="SystemColors.MenuBar"/> 
        public static Brush MenuBar
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.MenuBar);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Menu Highlighting' element.
        /// </summary>
        /// <seealso cref="SystemColors.MenuHighlight"/>          
        public static Brush MenuHighlight
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.MenuHighlight);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Menu Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.MenuText"/>          
        public static Brush MenuText
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.MenuText);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Scroll Bar Gray Area' element.
        /// </summary>
        /// <seealso cref="SystemColors.ScrollBar"/>        
        public static Brush ScrollBar
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.ScrollBar);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Window Background' element.
        /// </summary>
        /// <seealso cref="SystemColors.Window"/>          
        public static Brush Window
		{
			get
			{
				// The background brush is built anew on each read and follows the current system
				// settings.
				return new ColorBrush(System.Drawing.SystemColors.Window);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Window Frame' element.
        /// </summary>
        /// <seealso cref="SystemColors.WindowFrame"/>          
        public static Brush WindowFrame
		{
			get
			{
				return new ColorBrush(System.Drawing.SystemColors.WindowFrame);
			}
		}

        /// <summary>
        /// Gets brush corresponding to 'Window Text' element.
        /// </summary>
        /// <seealso cref="SystemColors.WindowText"/>          
        public static Brush WindowText
		{
			get
			{
				// Built anew on each read; a brush held from an earlier call does not follow later
				// colour changes.
				return new ColorBrush(System.Drawing.SystemColors.WindowText);
			}
		}
	}
}
