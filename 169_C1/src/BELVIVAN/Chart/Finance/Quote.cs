using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// DO NOT USE THIS CLASS DIRECTLY.
    /// This type is hidden from intellisense, and is for the designer support only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Quote
    {
        /// <summary>
        /// The parameterless constructor lets XAML and the designer create instances before setting
        /// properties.
        /// </summary>
        public Quote()
        {
          
        }

        /// <summary>
        /// Date is stored as given, as a string, and is not parsed.
        /// </summary>
        public Quote(string date, double open, double high, double low, double close, double volume)
        {
            Date = date;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
        }

        public string Date { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Open { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }
    }

    // The elements of child QuoteCollection should be serialized and deserialized automatically and
    // saved in XAML property nodes
    /// <summary>
    /// DO NOT USE THIS CLASS DIRECTLY.
    /// This type is hidden from intellisense, and is for the designer support only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class QuoteCollection : ObservableCollection<Quote>
    {
        //hide the inherited property 'Items' of the ObservableCollection class
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ObservableCollection<Quote> Items
        {
            get
            {
                // Returns the collection itself. The Hidden attribute keeps the designer from
                // serializing it, so elements are written once as the collection's content.
                return this;
            }
        }
    }
}
