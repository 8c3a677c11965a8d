/*
 * Editor view for the color picker, built on PickerView with its own editor element. When no Icon
 * is set, UpdateIcon puts a bordered color swatch into the icon panel and shows the grid column
 * that holds it. Layout then makes that swatch a square as tall as the content area. When an Icon
 * is set, the icon's color is changed instead.
 */
using System.Drawing;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Styles;
using C1.Win.Input.Pickers.Localization;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class ColorPickerView : PickerView, IPickerView, IAccessibleElementsHolder
    {
        public ColorPickerView() 
            : base(new ButtonsSettings(false, true, true, false))
        {
        }

        private GridPanel MainPanel
        {
            get
            {
                // The main panel is taken to be the first child, and this returns null when there
                // is none or it is not a GridPanel.
                return HasChildren ? Children[0] as GridPanel : null;
            }
        }

        bool IPickerView.Focused
        {
            get
            {
                return Focused;
            }
        }

        private Element IconElement
        {
            get
            {
                return IconPanel.HasChildren ? IconPanel.Children[0] : null;
            }
        }


        public void UpdateIcon(Color color, ColorPickerStyles styles)
        {
            if (Icon == null)
            {
                // The swatch is created only once. Later calls update the existing element in
                // place.
                if (!IconPanel.HasChildren)
                    IconPanel.Children.Add(new ColorElement(color, false));

                ColorElement colorElement = IconElement as ColorElement;
                if (colorElement != null)
                {
                    Thickness padding = styles.Padding;
                    colorElement.Color = color;
                    colorElement.Style.Border = new Thickness(1);
                    colorElement.Style.BorderColor = styles.Default.ForeColor;
                    // The margins come from the styles' padding and are then scaled to the device
                    // DPI along with the border.
                    colorElement.Style.Margins = new Thickness(padding.Top, padding.Top, padding.Bottom, padding.Bottom);

                    ScaleToDeviceDPI(colorElement.Style);

                    if (MainPanel != null && MainPanel.HasChildren)
                    {
                        // Column 1 is made visible only after a swatch exists, so that it can
                        // show.
                        MainPanel.Columns[1].Visible = true;
                    }
                }
            }
            else
            {
                C1.Framework.IconElement icon = IconElement as C1.Framework.IconElement;
                if (icon != null)
                    icon.Color = color;
            }
        }

        #region ILayout

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                base.Layout(g);

                if (Icon == null)
                {
                    ColorElement element = IconElement as ColorElement;
                    if (element != null)
                    {
                        // The swatch size comes from the content height of the first layout pass,
                        // so that pass must finish first. For example, a content height of 20
                        // gives a 20 by 20 swatch. A second pass runs only if resizing dirtied the
                        // view again.
                        int height = ContentBounds.Height;
                        element.Size = new Size(height, height);
                        if (IsDirty)
                            base.Layout(g);
                    }
                }
            }
        }

        #endregion

        protected override IInputEditorElement GetEditorElement()
        {
            return new ColorPickerEditorElement(this);
        }
    }
}
