/*
 * Base for chart property bags that persist themselves as XML text. Save serializes the whole
 * object through Serializer into a memory stream and reads it back as a string, indented by two
 * spaces on request. Load deserializes a string into a new object of this instance's runtime type
 * and passes it to initChart, with endLoad run afterwards even on failure. Derived classes hook in
 * through adjustSerializer, initChart and endLoad, and the file methods only wrap Save and Load.
 */
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Win.C1ChartBase
{
    //------------------------------------------------------------------
    // baseChartPropBag
    //
    // Base class that is serializable to XML

    [Browsable(false)]
    internal class baseChartPropBag
    {
        /// <summary>
        /// Write-only; stages the text that the parameterless Load deserializes.
        /// </summary>
        public string Data { set { m_data = value; } }
        // fields
        private string m_data = string.Empty;

        // construction
        public baseChartPropBag(){}

        // adjust the serializer so that no assembly names will be printed
        // if not then XmlSerializer will need to load this assembly when serializing/deserializing
        public virtual void adjustSerializer(Serializer sz)	{	}

        /// <summary>
        /// SaveToFile passes true for indented output, while Save() passes false for compact text.
        /// </summary>
        public virtual string Save(bool withFormat)
        {
            MemoryStream ms = new MemoryStream();
            Serializer sz = new Serializer();
            if (withFormat)
            {
                sz.Formatting = System.Xml.Formatting.Indented;
                sz.Indentation = 2;
            }
            adjustSerializer(sz);

            XmlTextWriter xtw;
            string retStr = ""; // return val
            sz.Serialize(ms, this, null, out xtw);
            // The stream must be rewound after writing, or ReadToEnd would start at the end and
            // return an empty string.
            ms.Seek(0, SeekOrigin.Begin);

            StreamReader sr = new StreamReader(ms);
            retStr = sr.ReadToEnd();
            sr.Close();
            xtw.Close();
            return retStr;
        }
        public virtual string Save()
        {
            return Save(false);
        }
        public virtual void Load(string s)
        {
            // A null or empty string returns here, before the try, so endLoad is not called in
            // that case.
            if (s == null || (s.Length == 0))
                return;
            // The finally runs endLoad even when deserialization throws, and the exception still
            // reaches the caller.
            try
            {
                      MemoryStream ms = new MemoryStream();
                      StreamWriter sw = new StreamWriter(ms);
                      sw.Write(s);
                      sw.Flush();
                      ms.Seek(0, SeekOrigin.Begin);
                      Serializer sz = new Serializer();
                      adjustSerializer(sz);
                      // Deserializing as this.GetType() lets a derived bag read its own type. The
                      // result is a separate object, so this instance receives the values only
                      // through an initChart override.
                      baseChartPropBag bpb = (baseChartPropBag)sz.Deserialize(ms, this.GetType());
                      sw.Close();
                      ms.Close();
                      initChart(bpb);
            }
            finally { endLoad(); }
        }
        /// <summary>
        /// Uses the text last given to Data, or the empty default, which makes Load return at once.
        /// </summary>
        public virtual void Load()
        {
            Load(m_data);
        }
        protected virtual void initChart(baseChartPropBag bag) { }
        protected virtual void endLoad() { }

        /// <summary>
        /// Reads the whole file as text and then follows the same path as Load(string).
        /// </summary>
        public virtual void LoadFromFile(string filename)
        {
            StreamReader sr = File.OpenText(filename);
            string str = sr.ReadToEnd();
            sr.Close();
            Load(str);
        }
        public virtual void SaveToFile(string filename)
        {
            StreamWriter sw = File.CreateText(filename);
            sw.Write(Save(true));
            sw.Close();
        }
    }
}
