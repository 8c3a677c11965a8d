/*
 * Builds the accordion's starting theme: it creates an AccordionTheme and copies colors, brushes
 * and spacing into it from the shared BaseThemeProperties templates. The Control and Header
 * templates feed the control background and border color. The Clickable template feeds the page
 * header's normal and hot states. The Content template feeds the page bodies and every disabled
 * state. Values placed on a Default state are what the other states of the same owner fall back
 * to, so Hot and Disabled only receive what differs.
 */
using System.Drawing;
using C1.Win.Themes;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Accordion.Styles
{
    internal class AccordionThemeProvider : BaseThemeProvider
    {
        public AccordionThemeProvider(Control control) : base(control) { }
        protected override BaseStyle CreateEmptyTheme()
        {
            // Each call builds a new theme; its constructor already creates the Common, Pages and
            // ActivePage style objects that the steps below fill in.
            AccordionTheme result = new AccordionTheme(this);

            // Manualy assign style attrs

            StyleTemplate StyleControl = BaseThemeProperties.Instance.Control;
            StyleTemplate StyleHeader = BaseThemeProperties.Instance.Header;
            StyleTemplate StyleContent = BaseThemeProperties.Instance.Content;
            StyleTemplate StyleClickable = BaseThemeProperties.Instance.Clickable;
            StyleTemplate label = BaseThemeProperties.Instance.Label;

            AccordionStyle Common = result.Common;

            Common.Default.SetBackBrush(StyleControl.Background);
            Common.Default.BackColor = StyleControl.Background.BackColor;
            Common.ShowBorder = true;
            // The control border takes the Header template's border color, not the Control
            // template's.
            Common.Default.BorderColor = StyleHeader.BorderColor;
            // Template spacing values are cast to Thickness before they are stored on the style.
            Common.Margins = (Thickness)StyleControl.Margins;
            Common.Padding = (Thickness)StyleControl.Padding;

            // The disabled control reuses the Content template's disabled background, the same
            // source used for disabled page headers and disabled pages below.
            Common.Disabled.SetBackBrush(StyleContent.Disabled.Background);
            Common.Disabled.BackColor = StyleContent.Disabled.Background.BackColor;
            Common.Disabled.BorderColor = StyleContent.Disabled.BorderColor;

            // This is the Header object owned by result.Pages, so the assignments below edit the
            // theme directly.
            AccordionPageHeaderStyle pagesHeader = result.Pages.Header;
            pagesHeader.Default.SetBackBrush(StyleClickable.Background);
            pagesHeader.Default.BackColor = StyleClickable.BackColor;
            pagesHeader.Default.ForeColor = StyleClickable.ForeColor;

            // Header text is set to stay on one line with no trimming, aligned to the left.
            HeaderTextItemStyle headerText = pagesHeader.HeaderText;
            headerText.Padding = Consts.HeaderItemsPadding;
            headerText.WordWrap = false;
            headerText.Trimming = StringTrimming.None;
            headerText.TextDirection = TextDirection.Left;

            BasePageHeaderStyle pagesHeaderHot = pagesHeader.Hot;
            pagesHeaderHot.SetBackBrush(StyleClickable.Hot.Background);
            pagesHeaderHot.BackColor = StyleClickable.Hot.BackColor;
            pagesHeaderHot.ForeColor = StyleClickable.Hot.ForeColor;

            BasePageHeaderStyle pagesHeaderDisabled = pagesHeader.Disabled;
            pagesHeaderDisabled.SetBackBrush(StyleContent.Disabled.Background);
            pagesHeaderDisabled.BackColor = StyleContent.Disabled.BackColor;
            pagesHeaderDisabled.ForeColor = StyleContent.Disabled.ForeColor;

            AccordionPageStyle pages = result.Pages;
            // These match the defaults that AccordionPageStyle's constructor sets: border 1,
            // margins 5.
            pages.Border = (Thickness)1;
            pages.Margins = new Thickness(5);
            pages.Header = pagesHeader;

            pages.Default.SetBackBrush(StyleContent.Background);
            pages.Default.BackColor = StyleContent.BackColor;
            pages.Default.BorderColor = StyleHeader.BorderColor;
            pages.Default.ForeColor = StyleContent.ForeColor;

            pages.Disabled.SetBackBrush(StyleContent.Disabled.Background);
            pages.Disabled.BackColor = StyleContent.Disabled.BackColor;
            pages.Disabled.BorderColor = StyleContent.Disabled.BorderColor;
            pages.Disabled.ForeColor = StyleContent.Disabled.ForeColor;

            return result;
        }
    }
}
