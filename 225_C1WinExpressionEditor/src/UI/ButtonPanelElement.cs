/*
 * Shows a row of operator buttons for the expression editor, built from a fixed table in which
 * each entry gives a name, the glyph drawn on the button and the text inserted when it is clicked.
 * Initialize fills the table and creates one ImgBtnElement per entry, with a click delegate that
 * passes that entry's insert text to the owner's view model. Theme and ViewModel are read through
 * the owner on every access, so styling and insertion follow whatever the owner holds at that
 * moment. UpdateStyle reapplies the theme to the panel and each button, and the dynamic-style
 * override colors each glyph by its button's pressed or hot state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ButtonPanelElement : RowPanel, IStyledPanelElement
    {
        #region fields

        /// <summary>
        /// Only GetBtnImage uses this, to produce tinted copies of button images for colors other
        /// than black.
        /// </summary>
        private ImageWorkerService _imageWorker;
        private ExpressionEditorPanelElement _owner;
        /// <summary>
        /// Each array is name, displayed glyph, inserted text, in that order; list order is the
        /// left-to-right button order.
        /// </summary>
        private List<String[]> _imageDic;

        #endregion //fields

        #region ctor

        public ButtonPanelElement(ExpressionEditorPanelElement owner)
        {
            _owner = owner;
            Initialize();
        }

        #endregion //ctor

        /// <summary>
        /// Theme for the panel
        /// </summary>
        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        /// <summary>
        /// The ViewModel for the ExpressionEditorPanelElement
        /// </summary>
        public ExpressionEditorPanelViewModel ViewModel
        {
            get
            {
                return _owner.ViewModel;
            }
        }

        #region methods

        public void UpdateStyle()
        {
            if (Style == null)
                Style = new Style();
            Theme.ButtonPanel.ApplyToStyle(Style);

            // Every child added in Initialize is an ImgBtnElement, so each button restyles itself
            // here after the panel style is set.
            foreach (ImgBtnElement element in Children)
            {
                if (element != null)
                    element.UpdateStyle();
            }
            SetDirty();
        }

        #endregion

        #region private methods

        private void UpdateImageDic()
        {
            _imageDic = new List<string[]>();
            // Operator inserts are padded with spaces so they stay apart from neighbouring tokens;
            // the quote entry inserts a bare quote with no padding.
            _imageDic.Add(new string[] { "Plus", "+", " + " });
            _imageDic.Add(new string[] { "Minus", "-", " - " });
            _imageDic.Add(new string[] { "Multiply", "×", " * " });
            _imageDic.Add(new string[] { "Divide", "÷", " / " });
            _imageDic.Add(new string[] { "Modulus", "%", " Mod " });
            _imageDic.Add(new string[] { "Equal", "=", " = " });
            _imageDic.Add(new string[] { "NotEqual", "≠", " <> " });
            _imageDic.Add(new string[] { "LessOrEqual", "≤", " <= " });
            _imageDic.Add(new string[] { "LessThan", "<", " < " });
            _imageDic.Add(new string[] { "GreaterThan", ">", " > " });
            _imageDic.Add(new string[] { "GreaterOrEqual", "≥", " >= " });
            _imageDic.Add(new string[] { "Concatenation", "&", " & " });
            _imageDic.Add(new string[] { "Quotes", "”", "\"" });
        }

        private Image GetBtnImage(string imageName, Color color)
        {
            Image img;
            // Black uses the stock resource image named imageName plus ".png"; any other color
            // asks the image worker for a recolored version.
            if (color == Color.Black)
                img = ImageWorkerService.GetImageFromResource(imageName + ".png");
            else
                img = _imageWorker.GetColoredImage(imageName, color);

            return img;
        }

        private void Initialize()
        {
            _imageWorker = new ImageWorkerService();

            if (Style == null)
                Style = new Style();
            _owner.Theme.ButtonPanel.ApplyToStyle(Style);

            // The table must exist before the loop below, which turns each entry into a button.
            UpdateImageDic();

            foreach (var image in _imageDic)
            {
                // The foreach variable is fresh on each pass, so each delegate inserts its own
                // entry's third string, e.g. the Divide button inserts " / ".
                var btnElement = new ImgBtnElement(image[0], image[1], this, delegate { InsertStringToExpression(image[2]); });
                Children.Add(btnElement);
            }
        }

        private void InsertStringToExpression(string str)
        {
            // With no view model a click does nothing.
            if (ViewModel != null)
            {
                ViewModel.InsertStringToExpression(str);
            }
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // "ImgeCell" is the style name ImgBtnElement gives its icon cell, so the target is the
            // glyph and its Parent is the button; pressed takes priority over hot.
            if (ds.Name == "ImgeCell")
            {
                ImgBtnElement element = targetElement.Parent as ImgBtnElement;
                if (element != null)
                {
                    BaseImageButtonStyle buttonStyle = Theme.ImageButton;
                    if (element.IsPressed)
                    {
                        buttonStyle = Theme.ImageButton.Pressed;
                    }
                    else if (element.IsHot)
                    {
                        buttonStyle = Theme.ImageButton.Hot;
                    }
                    ds.ForeColor = buttonStyle.ForeColor;
                    return true;
                }
            }
            // Any other element falls back to the base styling.
            return base.UpdateStyle(ds, targetElement);
        }

        #endregion //private methods
    }
}
