/*
 * Supplies a shared set of default style templates for control, header, content, highlight,
 * clickable and label appearance. A single instance is created lazily through Instance. Each
 * template is also built lazily on its first read and then cached, so every caller gets the same
 * StyleTemplate object and any change made to it is seen by all later readers. Backgrounds come
 * from GetSolidBackground, which wraps a single color in a new brush provider.
 */
using C1.Framework;
using System.Drawing;

namespace C1.Win.Themes
{
    ///<exclude/>
    /// <summary>
    /// Holds C1 common visual style template definitions
    /// </summary>
    internal class BaseThemeProperties
    {
        /// <summary>
        /// Each field stays null until its property is first read; after that, the cached template
        /// is returned.
        /// </summary>
        private StyleTemplate _control;
        private StyleTemplate _header;
        private StyleTemplate _content;
        private StyleTemplate _highlight;
        private StyleTemplate _clickable;
        private StyleTemplate _text;

        #region ** ctor
        /// <summary>
        /// Protected, so an instance comes from Instance or from a subclass.
        /// </summary>
        protected BaseThemeProperties()
        {
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static BaseThemeProperties _instance;
        public static BaseThemeProperties Instance
        { 
            get
            {
                if (_instance == null)
                    _instance = new BaseThemeProperties();

                return _instance; 
            }
        }

        /// <summary>
        /// A solid background with the template arguments filled in and null passed in all four
        /// trailing slots.
        /// </summary>
        public StyleTemplate Control
        {
            get
            {
                if (_control == null)
                    _control = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(240, 240, 240)),
                        Color.FromArgb(100, 100, 100),
                        Color.FromArgb(0, 0, 0),
                        TextAlignment.BottomLeft,
                        StringTrimming.None,
                        null,
                        null,
                        null,
                        null
                        );

                return _control;
            }
        }

        /// <summary>
        /// The only template besides Label that passes null for the background, so no background
        /// brush is supplied.
        /// </summary>
        public StyleTemplate Header
        {
            get
            {
                if (_header == null)
                    _header = new StyleTemplate(
                        null,
                        Color.FromArgb(100, 100, 100),
                        Color.FromArgb(0, 0, 0),
                        TextAlignment.MiddleLeft,
                        StringTrimming.None,
                        null,
                        null,
                        null,
                        null
                        );

                return _header;
            }
        }

        /// <summary>
        /// Unlike the flat templates, four nested StyleTemplate values fill the trailing slots,
        /// each with its own freshly made background provider.
        /// </summary>
        public StyleTemplate Content
        {
            get
            {
                if (_content == null)
                    _content = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(255, 255, 255)),
                        Color.FromArgb(122, 122, 122),
                        Color.FromArgb(0, 0, 0),
                        TextAlignment.BottomLeft,
                        StringTrimming.None,
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(255, 255, 255)),
                                Color.FromArgb(23, 23, 23),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(255, 255, 255)),
                                Color.FromArgb(0, 120, 215),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(255, 255, 255)),
                                Color.FromArgb(0, 120, 215),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(240, 240, 240)),
                                Color.FromArgb(0, 0, 0),
                                Color.FromArgb(244, 247, 252),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        )
                        );

                return _content;
            }
        }

        /// <summary>
        /// Built from SystemColors values instead of fixed RGB colors.
        /// </summary>
        public StyleTemplate Highlight
        {
            get
            {
                if (_highlight == null)
                    _highlight = new StyleTemplate(
                        GetSolidBackground(SystemColors.Highlight),
                        SystemColors.WindowFrame,
                        SystemColors.HighlightText,
                        TextAlignment.BottomLeft,
                        StringTrimming.None,
                        null,
                        null,
                        null,
                        null
                        );

                return _highlight;
            }
        }

        /// <summary>
        /// Three nested templates fill the trailing slots and the fourth slot is null, whereas
        /// Content fills all four.
        /// </summary>
        public StyleTemplate Clickable
        {
            get
            {
                if (_clickable == null)
                    _clickable = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(225, 225, 225)),
                        Color.FromArgb(100, 100, 100),
                        Color.FromArgb(0, 0, 0),
                        TextAlignment.BottomLeft,
                        StringTrimming.None,
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(229, 241, 251)),
                                Color.FromArgb(0, 120, 215),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(225, 225, 225)),
                                Color.FromArgb(0, 120, 215),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        new StyleTemplate(
                                GetSolidBackground(Color.FromArgb(204, 228, 247)),
                                Color.FromArgb(0, 84, 153),
                                Color.FromArgb(0, 0, 0),
                                TextAlignment.BottomLeft,
                                StringTrimming.None,
                                null, null, null, null
                        ),
                        null
                        );

                return _clickable;
            }
        }

        /// <summary>
        /// Cached in the field named _text even though the property is Label.
        /// </summary>
        public StyleTemplate Label
        {
            get
            {
                if (_text == null)
                    _text = new StyleTemplate(
                        null,
                        Color.FromArgb(100, 100, 100),
                        Color.FromArgb(0, 0, 0),
                        TextAlignment.BottomLeft,
                        StringTrimming.None,
                        null,
                        null,
                        null,
                        null
                        );

                return _text;
            }
        }
        #endregion
        
        #region ** static helpers

        /// <summary>
        /// Returns a new provider on each call, so no two templates share a background object.
        /// </summary>
        private static BackgroundBrushProvider GetSolidBackground(Color c)
        {
            return new BackgroundBrushProvider
            {
                BackColor = c
            };
        }

        #endregion
    }
}
