/*
 * Sets up design-time defaults for a financial chart when it is created in the designer. It builds
 * a quote collection holding five sample quotes and replaces the chart's series with one financial
 * series bound to that collection. It then sets the chart type, size and name before handing over
 * to the base initializer. The control types are found by simple name in an assembly that is
 * looked up once and cached in a field.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.Chart.Finance.Design
{
    /// <summary>
    /// Provides methods to initialize designtime value.
    /// </summary>
    internal class FinancialChartInitializer : DefaultInitializer
    {
        /// <summary>
        /// Stays null until C1ControlAssembly is first read, then holds the resolved assembly for
        /// the rest of this instance's life.
        /// </summary>
        private Assembly _c1ControlAssembly;
        /// <summary>
        /// Compares only the simple Name, so it returns the first defined type with that name, or
        /// null if there is none. Callers read FullName straight away, so a missing name throws
        /// NullReferenceException.
        /// </summary>
        internal Type GetC1ControlType(string typeName)
        {
            return C1ControlAssembly.DefinedTypes.FirstOrDefault<TypeInfo>((TypeInfo t) => t.Name == typeName);
        }

        internal Assembly C1ControlAssembly
        {
            get
            {
                // The lookup runs once per initializer instance, and later reads return the cached
                // assembly.
                if (_c1ControlAssembly == null)
                {
                    // The control assembly is resolved from the assembly that holds this designer
                    // class.
                    _c1ControlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(this.GetType().Assembly);
                }

                return _c1ControlAssembly;
            }
        }

        /// <summary>
        /// Initializes default value in design mode.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, Microsoft.VisualStudio.DesignTools.Extensibility.EditingContext context)
        {
            // The types are resolved again on every call to InitializeDefaults. TypeIdentifier is
            // built from each type's full name so that ModelFactory can create model items of
            // those types.
            Type financialQuoteCollectionType = GetC1ControlType("QuoteCollection");
            TypeIdentifier financialQuote = new TypeIdentifier(GetC1ControlType("Quote").FullName);

            // The collection is a model item, not a live object, so the quotes are added through
            // its Items property collection.
            ModelItem quoteCollection = ModelFactory.CreateItem(context, new TypeIdentifier(financialQuoteCollectionType.FullName));
            ModelItem quote = ModelFactory.CreateItem(context, financialQuote);
            quote.Properties["Date"].SetValue("01/23/15");
            quote.Properties["Open"].SetValue(20.20);
            quote.Properties["High"].SetValue(24.73);
            quote.Properties["Low"].SetValue(20.16);
            quote.Properties["Close"].SetValue(23.23);
            quote.Properties["Volume"].SetValue(42593223);

            // The quote must be added before the variable is reused, because the next CreateItem
            // call replaces the reference.
            quoteCollection.Properties["Items"].Collection.Add(quote);

            quote = ModelFactory.CreateItem(context, financialQuote);
            quote.Properties["Date"].SetValue("01/26/15");
            quote.Properties["Open"].SetValue(23.67);
            quote.Properties["High"].SetValue(24.39);
            quote.Properties["Low"].SetValue(22.50);
            quote.Properties["Close"].SetValue(22.60);
            quote.Properties["Volume"].SetValue(8677164);
            quoteCollection.Properties["Items"].Collection.Add(quote);

            quote = ModelFactory.CreateItem(context, financialQuote);
            quote.Properties["Date"].SetValue("01/27/15");
            quote.Properties["Open"].SetValue(22);
            quote.Properties["High"].SetValue(22.47);
            quote.Properties["Low"].SetValue(21.17);
            quote.Properties["Close"].SetValue(22.30);
            quote.Properties["Volume"].SetValue(3272512);
            quoteCollection.Properties["Items"].Collection.Add(quote);

            quote = ModelFactory.CreateItem(context, financialQuote);
            quote.Properties["Date"].SetValue("01/28/15");
            quote.Properties["Open"].SetValue(21.62);
            quote.Properties["High"].SetValue(21.84);
            quote.Properties["Low"].SetValue(19.60);
            quote.Properties["Close"].SetValue(19.78);
            quote.Properties["Volume"].SetValue(5047364);
            quoteCollection.Properties["Items"].Collection.Add(quote);

            quote = ModelFactory.CreateItem(context, financialQuote);
            quote.Properties["Date"].SetValue("01/29/15");
            quote.Properties["Open"].SetValue(19.90);
            quote.Properties["High"].SetValue(19.95);
            quote.Properties["Low"].SetValue(18.51);
            quote.Properties["Close"].SetValue(18.80);
            quote.Properties["Volume"].SetValue(3419482);
            quoteCollection.Properties["Items"].Collection.Add(quote);

            //chart
            TypeIdentifier financialSeriesType = new TypeIdentifier(GetC1ControlType("FinancialSeries").FullName);
            // Clearing first leaves the chart with exactly one series, the one added below,
            // whatever series it had before.
            item.Properties["Series"].Collection.Clear();
            ModelItem financialSeries = ModelFactory.CreateItem(context, financialSeriesType);
            financialSeries.Properties["BindingX"].SetValue("Date");
            // Lists five comma-separated value fields in the order High, Low, Open, Close, Volume.
            // This order differs from the order in which the quote properties are set above.
            financialSeries.Properties["Binding"].SetValue("High,Low,Open,Close,Volume");
            // The series takes the collection model item itself, so it shows the five sample
            // quotes.
            financialSeries.Properties["ItemsSource"].SetValue(quoteCollection);
            item.Properties["Series"].Collection.Add(financialSeries);
            // The chart type is given by name as a string.
            item.Properties["ChartType"].SetValue("HeikinAshi");
            // Width and height are passed as double literals, 300 by 300.
            item.Properties["Width"].SetValue(300.0);
            item.Properties["Height"].SetValue(300.0);

            // The name and the other properties are set before the base initializer runs.
            item.Name = "financialChart";
            base.InitializeDefaults(item, context);
        }
    }
}
