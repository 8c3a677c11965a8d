/*
 * Engine factories for the RSS family, DataMatrix, MicroPDF417 and the CCA and CCB parts, one
 * BarCodeBase subclass per symbology. Each overrides OnCreateBarCode, which BarCodeBase calls
 * whenever the cached engine is stale, and copies its settings onto a fresh engine. The RSS
 * classes pass the GS1CompositeType set on the base class, so changing it rebuilds the engine. A
 * value other than None makes the base conversion mark the engine as linked. Classes with options
 * register with SetNotify in their constructor, so option edits also trigger a rebuild.
 */
using System.Text;

namespace C1.BarCode
{
    internal class RSS14 : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            // ASCII is fixed here. This class defines no options object, so its Options property
            // returns null.
            return new InnerRSS14 { GS1CompositeType = GS1CompositeType, Encoding = Encoding.ASCII };
        }
    }

    internal class RSS14Truncated : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            return new InnerRSS14Truncated
                   {
                       GS1CompositeType = GS1CompositeType, 
                       Encoding = Encoding.ASCII
                   };
        }
    }

    internal class RSS14Stacked : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            return new InnerRSS14Stacked
                   {
                       GS1CompositeType = GS1CompositeType, 
                       Encoding = Encoding.ASCII
                   };
        }
    }

    internal class RSS14StackedOmnidirectional : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            return new InnerRSS14StackedOmnidirectional
                   {
                       GS1CompositeType = GS1CompositeType, 
                       Encoding = Encoding.ASCII
                   };
        }

        internal class RSSExpanded : BarCodeBase
        {
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                return new InnerRSSExpanded
                       {
                           GS1CompositeType = GS1CompositeType, 
                           Encoding = Encoding.ASCII
                       };
            }
        }

        internal class RSSExpandedStacked : BarCodeBase
        {
            public RSSExpandedStacked()
            {
                RssExpandedStackedOptions rssExpandedStackedOptions = new RssExpandedStackedOptions();
                rssExpandedStackedOptions.SetNotify(this);
                m_Options = rssExpandedStackedOptions;
            }

            protected override InnerBarCodeBase OnCreateBarCode()
            {
                RssExpandedStackedOptions expandedOptions = (RssExpandedStackedOptions)Options;

                // MinHeight is forced to 1 instead of the base default of -1, and RowCount comes
                // from the options; the other RSS classes here leave MinHeight alone.
                InnerRSSExpandedStacked barCode = new InnerRSSExpandedStacked
                                                  {
                                                      GS1CompositeType = GS1CompositeType, 
                                                      MinHeight = 1, 
                                                      Encoding = Encoding.ASCII,
                                                      RowCount = expandedOptions.RowCount,
                                                  };

                return barCode;
            }
        }

        internal class RSSLimited : BarCodeBase
        {
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                return new InnerRSSLimited
                       {
                           GS1CompositeType = GS1CompositeType, 
                           Encoding = Encoding.ASCII
                       };
            }
        }

        internal class DataMatrix : BarCodeBase
        {
            public DataMatrix()
            {
                DataMatrixOptions options = new DataMatrixOptions();
                options.SetNotify(this);
                m_Options = options;
            }
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                DataMatrixOptions options = (DataMatrixOptions)Options;
                InnerDataMatrix barCode;

                // Only ECC200 selects the ECC200 engine, and any other EccMode value uses the 140
                // engine. Both engines receive every option, including the symbol size setting of
                // the mode they do not use.
                if (options.EccMode != DataMatrixEccMode.ECC200)
                {
                    barCode = new InnerDataMatrix140();
                }
                else
                {
                    barCode = new InnerDataMatrix200();
                }

                barCode.Ecc200SymbolSize = options.Ecc200SymbolSize;
                barCode.Ecc000_140SymbolSize = options.Ecc000_140SymbolSize;
                barCode.Ecc200EncodingMode = options.Ecc200EncodingMode;
                barCode.EccMode = options.EccMode;
                barCode.FileIdentifier = options.FileIdentifier;
                barCode.StructuredAppend = options.StructuredAppend;
                barCode.StructureNumber = options.StructureNumber;
                // The encoding comes from the options here, unlike the RSS classes, which fix
                // ASCII.
                barCode.Encoding = options.Encoding;

                return barCode;
            }
        }

        internal class MicroPDF417 : BarCodeBase
        {
            public MicroPDF417()
            {
                MicroPDF417Options options = new MicroPDF417Options();
                options.SetNotify(this);
                m_Options = options;
            }
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                InnerMicroPDF417 barCode = new InnerMicroPDF417();

                MicroPDF417Options options = (MicroPDF417Options)Options;
                // Copies compaction mode, file ID, segment count and index, version and encoding
                // straight from the options.
                barCode.CompactionMode = options.CompactionMode;
                barCode.FileID = options.FileID;
                barCode.SegmentCount = options.SegmentCount;
                barCode.SegmentIndex = options.SegmentIndex;
                barCode.SymbolVersion = options.Version;
                barCode.Encoding = options.Encoding;

                return barCode;
            }
        }

        internal class CCA : BarCodeBase
        {
            /// <summary>
            /// Column count fixed at construction and handed to every engine this instance builds;
            /// a different column needs a new instance.
            /// </summary>
            private readonly int _column;

            public CCA(int column)
            {
                _column = column;
                GS1CompositeOptions options = new GS1CompositeOptions();
                options.SetNotify(this);
                m_Options = options;
            }
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                // The engine receives the constructor's column and ASCII encoding; option changes
                // still mark it stale through the registration above.
                return new InnerCCA(_column) {Encoding = System.Text.Encoding.ASCII};
            }
        }

        internal class CCB : BarCodeBase
        {
            /// <summary>
            /// Same role as in CCA: a fixed column count handed to each InnerCCB this instance
            /// builds.
            /// </summary>
            private readonly int _column;
            public CCB(int column)
            {
                _column = column;
                GS1CompositeOptions options = new GS1CompositeOptions();
                options.SetNotify(this);
                m_Options = options;
            }
            protected override InnerBarCodeBase OnCreateBarCode()
            {
                return new InnerCCB(_column) {Encoding = System.Text.Encoding.ASCII};
            }
        }
    }
}
