/*
 * Shows one Filter as a column made of a header and a filter element, and keeps the header and the
 * Filter in step in both directions: header clicks reset or expand the Filter, and Filter property
 * changes update the header. The constructor adds the header as Children[0], and FilterElement is
 * Children[1]. ApplyStyle, UpdateExpandedState and the expand handler read FilterElement without a
 * null check, so it has to be assigned before any of them runs.
 */
using System.Drawing;
using System.ComponentModel;
using C1.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.Themes;
using C1.Framework;
using C1.Win;
using Point = System.Drawing.Point;

namespace C1.Win.DataFilter.View
{
    internal class AccordionElement : ColumnPanel
    {
        public AccordionElement(Filter filter)
        {
            Filter = filter;
            Filter.PropertyChanged += Filter_PropertyChanged;
            Header = new AccordionElementHeader
                         {
                             Expanded = Filter.Expanded,
                             HeaderText = Filter.HeaderText,
                             Visible = Filter.ShowHeader
                         };
            Header.ExpandedChanged += Header_ExpandedChanged;
            Header.ClearClick += Header_ClearClick;
            Children.Add(Header);

            Style=new Style{HorizontalAlignment = Alignment.Stretch};
        }

        public AccordionElementHeader Header { get; private set; }
        public Filter Filter { get; private set; }

        /// <summary>
        /// Reads or writes the second child: the first assignment appends it after the header,
        /// later assignments replace it in place, and it reads null until assigned.
        /// </summary>
        public Element FilterElement
        {
            get
            {
                if (Children.Count > 1)
                    return Children[1];
                return null;
            }
            set
            {
                if (Children.Count>1)
                    Children[1] = value;
                else
                    Children.Add(value);
            }
        }
        
        public override void Layout(Graphics g)
        {
            base.Layout(g);
        }

        /// <summary>
        /// The provider's current theme has to be a DataFilterTheme, or the cast throws. The filter
        /// element's own theme is applied only when themeApplied is true.
        /// </summary>
        public virtual void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
        {
            DataFilterTheme dataFilterTheme = (DataFilterTheme)provider.CurrentTheme;

            Header.ApplyStyle(dataFilterTheme);
            dataFilterTheme.Filter.ApplyToStyle(FilterElement.Style);
            Style.BackColor = dataFilterTheme.Filter.BackColor;
            Style.Margins=new Thickness(2);
            if (FilterElement is IElementWithStyle) ((IElementWithStyle)FilterElement).ApplyStyle(dataFilterTheme);
            if (FilterElement is IElementWithTheme && themeApplied) ((IElementWithTheme)FilterElement).ApplyTheme(provider);
        }

        /// <summary>
        /// Pushes Filter.Expanded to both the header and the filter element's visibility, whereas
        /// Filter_PropertyChanged updates only the header.
        /// </summary>
        public void UpdateExpandedState()
        {
            FilterElement.Visible = Header.Expanded = Filter.Expanded;
        }

        private void Header_ClearClick(object sender, System.EventArgs e)
        {
            Filter.Reset(true);
        }
        private void Header_ExpandedChanged(object sender, System.EventArgs e)
        {
            FilterElement.Visible = Filter.Expanded = Header.Expanded;
        }

        void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Expanded": Header.Expanded = Filter.Expanded; break;
                case "HeaderText": Header.HeaderText = Filter.HeaderText; break;
                case "ShowHeader": Header.Visible = Filter.ShowHeader; break;
            }
        }
    }
}
