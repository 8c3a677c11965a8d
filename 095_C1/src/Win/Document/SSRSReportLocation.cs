using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using C1.Win.Ssrs;
using C1.Win.Document.Serialization;

#nullable enable

namespace C1.Win.Document
{
    /// <summary>
    /// Provides the base class for the helper classes providing SSRS report connection info:
    /// the <see cref="SSRSReportLocation"/> and the <see cref="SSRSDrillthroughReportLocation"/> classes.
    /// </summary>
    public abstract class SSRSReportLocationBase : IC1Serializable
    {
        /// <summary>
        /// May be null, for example after reading data that omitted it.
        /// </summary>
        private string? _reportServer;

        /// <summary>
        /// Each subclass returns one static table. Its key names are the persisted form, and
        /// renaming them stops existing data from being read back.
        /// </summary>
        internal abstract IC1PropsTable GetPropsTable();
        internal abstract ReportAddressBase GetReportAddress();

        /// <summary>
        /// Leaves the server null until Deserialize fills it.
        /// </summary>
        internal SSRSReportLocationBase() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Document.SSRSReportLocationBase"/> class.
        /// </summary>
        /// <param name="reportServer">
        /// The address of a computer running SQL Server Reporting Services.
        /// </param>
        public SSRSReportLocationBase(string reportServer)
        {
            _reportServer = reportServer;
        }

        /// <summary>
        /// Values go through the subclass table. Null or empty values are not written, so an empty
        /// string reads back as null.
        /// </summary>
        internal virtual void Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        internal virtual void Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        #region ** Object methods
        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any subclass instance with the same server matches here. Subclasses add their own
            // type check and fields.
            var src = obj as SSRSReportLocationBase;
            if (src == null) return false;

            // Ordinal comparison that ignores case. Two nulls compare equal; null and non-null do
            // not.
            return String.Compare(_reportServer, src._reportServer, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // A null server hashes to 0.
            if (_reportServer != null) return StringComparer.OrdinalIgnoreCase.GetHashCode(_reportServer);
            return 0;
        }
        #endregion

        /// <summary>
        /// Gets the address of a computer running SQL Server Reporting Services.
        /// </summary>
        public string? ReportServer { get { return _reportServer; } }

        #region ** IC1Serializable
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Deserialize(reader);
        }

        /// <summary>
        /// Nothing to read here, because properties are read through the table in Deserialize.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion

        #region ** Properties table
        internal abstract class PropsTable<T> : C1PropsTable<T> where T : SSRSReportLocationBase
        {
            /// <summary>
            /// This key is shared by every subclass table, so subclass keys must differ from it.
            /// </summary>
            private const string c_ReportServer = "RS";

            public PropsTable()
            {
                RegisterProp(c_ReportServer,
                    (C1WriterBase w, T o) => { w.WriteIfNotNullOrEmpty(c_ReportServer, o._reportServer); },
                    (C1ReaderBase r, T o) => { o._reportServer = r.ReadString(); });
            }
        }
        #endregion
    }

    /// <summary>
    /// Determines an SSRS report with Open SSRS Report action via an URI.
    /// </summary>
    [TypeConverter(typeof(SSRSReportLocation.TypeConverter))]
    public class SSRSReportLocation : SSRSReportLocationBase
    {
        private string? _reportPath;

        internal SSRSReportLocation() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Document.SSRSReportLocation"/> class.
        /// </summary>
        /// <param name="reportServer">
        /// The address of a computer running SQL Server Reporting Services.
        /// </param>
        /// <param name="reportPath">
        /// The path to the report on the server running SSRS.
        /// </param>
        public SSRSReportLocation(string reportServer, string reportPath)
            : base(reportServer)
        {
            _reportPath = reportPath;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override ReportAddressBase GetReportAddress()
        {
            // Only the path goes into the address; the server is not part of it.
            return new ReportAddress(_reportPath);
        }

        #region ** Object methods
        /// <summary>
        /// Returns a humanly readable asset of strings that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Server and path joined by ConnectionBase.Combine.
            return ConnectionBase.Combine(ReportServer, _reportPath);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the server and path hashes. A null path leaves the base hash.
            int hashcode = base.GetHashCode();
            if (_reportPath != null) hashcode ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(_reportPath);
            return hashcode;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Both objects must be SSRSReportLocation. A drillthrough location with the same
            // server is never equal to it.
            var src = obj as SSRSReportLocation;
            if (src == null) return false;

            if (!base.Equals(obj)) return false;

            // The path uses a culture-sensitive, case-insensitive comparison, unlike the ordinal
            // server comparison. Two null paths are equal.
            return String.Compare(_reportPath, src._reportPath, StringComparison.CurrentCultureIgnoreCase) == 0;
        }
        #endregion

        /// <summary>
        /// Gets the path to the report on the server running SSRS.
        /// </summary>
        public string? ReportPath { get { return _reportPath; } }

        #region ** Properties table
        private class PropsTable : SSRSReportLocationBase.PropsTable<SSRSReportLocation>
        {
            private const string c_ReportPath = "RP";

            public PropsTable()
            {
                RegisterProp(c_ReportPath,
                    (C1WriterBase w, SSRSReportLocation o) => { w.WriteIfNotNullOrEmpty(c_ReportPath, o._reportPath); },
                    (C1ReaderBase r, SSRSReportLocation o) => { o._reportPath = r.ReadString(); });
            }
        }

        /// <summary>
        /// One table is shared by all instances and returned by GetPropsTable.
        /// </summary>
        private static PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ** TypeConverter
        /// <summary>
        /// Provides a type converter to convert <see cref="C1.Win.Document.SSRSReportLocation"/> objects to and from other representations.
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : System.ComponentModel.TypeConverter
        {
            /// <summary>
            /// Returns a value that indicates whether the <see cref="C1.Win.Document.SSRSReportLocation"/>  object can be converted to other type.
            /// For internal use.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
            {
                // An InstanceDescriptor lets the designer emit a call to the public (server, path)
                // constructor.
                if (type == typeof(InstanceDescriptor)) return true;
                return base.CanConvertTo(context, type);
            }

            /// <summary>
            /// Converts the specified value object to the specified type.
            /// For internal use.
            /// </summary>
            public override object? ConvertTo(ITypeDescriptorContext context, CultureInfo? culture, object value, Type type)
            {
                if (type == typeof(InstanceDescriptor))
                {
                    var src = (SSRSReportLocation)value;
                    // If the (string, string) constructor is not found, conversion falls back to
                    // the base converter.
                    var constructor = typeof(SSRSReportLocation).GetConstructor(new Type[] { typeof(string), typeof(string) });
                    if (constructor != null)
                        return new InstanceDescriptor(constructor, new[] { src.ReportServer, src.ReportPath });
                }

                return base.ConvertTo(context, culture, value, type);
            }
        }
        #endregion
    }

    /// <summary>
    /// Determines an SSRS report with Open SSRS Report drillthrough via a URI.
    /// </summary>
    [TypeConverter(typeof(SSRSDrillthroughReportLocation.TypeConverter))]
    public class SSRSDrillthroughReportLocation : SSRSReportLocationBase
    {
        private string? _executionID;
        private string? _drillthroughID;

        internal SSRSDrillthroughReportLocation() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Document.SSRSDrillthroughReportLocation"/> class.
        /// </summary>
        /// <param name="reportServer">
        /// The address of a computer running SQL Server Reporting Services.
        /// </param>
        /// <param name="executionID">
        /// The execution ID of the main report.
        /// </param>
        /// <param name="drillthroughID">
        /// The drillthrough ID of the report.
        /// </param>
        public SSRSDrillthroughReportLocation(string reportServer, string executionID, string drillthroughID)
            : base(reportServer)
        {
            _executionID = executionID;
            _drillthroughID = drillthroughID;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override ReportAddressBase GetReportAddress()
        {
            // The address carries only the two IDs; the server is not part of it.
            return new DrillthroughReportAddress(_executionID, _drillthroughID);
        }

        #region ** Object methods
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the server hash and each non-null ID hash.
            int hashcode = base.GetHashCode();
            if (_executionID != null) hashcode ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(_executionID);
            if (_drillthroughID != null) hashcode ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(_drillthroughID);
            return hashcode;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Both objects must be SSRSDrillthroughReportLocation.
            var src = obj as SSRSDrillthroughReportLocation;
            if (src == null) return false;

            if (!base.Equals(obj)) return false;

            // Both IDs use a culture-sensitive, case-insensitive comparison. A null ID matches
            // only null.
            return String.Compare(_executionID, src._executionID, StringComparison.CurrentCultureIgnoreCase) == 0 && String.Compare(_drillthroughID, src._drillthroughID, StringComparison.CurrentCultureIgnoreCase) == 0;
        }
        #endregion

        /// <summary>
        /// Gets the execution ID of the main report.
        /// </summary>
        public string? ExecutionID { get { return _executionID; } }

        /// <summary>
        /// Gets the drillthrough ID of the report.
        /// </summary>
        public string? DrillthroughID { get { return _drillthroughID; } }

        #region ** Properties table
        private class PropsTable : SSRSReportLocationBase.PropsTable<SSRSDrillthroughReportLocation>
        {
            /// <summary>
            /// Persisted keys. They must differ from each other and from the base server key.
            /// </summary>
            private const string c_ExecutionID = "EID";
            private const string c_DrillthroughID = "DID";

            public PropsTable()
            {
                RegisterProp(c_ExecutionID,
                    (C1WriterBase w, SSRSDrillthroughReportLocation o) => { w.WriteIfNotNullOrEmpty(c_ExecutionID, o._executionID); },
                    (C1ReaderBase r, SSRSDrillthroughReportLocation o) => { o._executionID = r.ReadString(); });

                RegisterProp(c_DrillthroughID,
                    (C1WriterBase w, SSRSDrillthroughReportLocation o) => { w.WriteIfNotNullOrEmpty(c_DrillthroughID, o._drillthroughID); },
                    (C1ReaderBase r, SSRSDrillthroughReportLocation o) => { o._drillthroughID = r.ReadString(); });
            }
        }

        private static PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ** TypeConverter
        /// <summary>
        /// Provides a type converter to convert <see cref="C1.Win.Document.SSRSDrillthroughReportLocation"/> objects to and from other representations.
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : System.ComponentModel.TypeConverter
        {
            /// <summary>
            /// Returns a value that indicates whether the <see cref="C1.Win.Document.SSRSDrillthroughReportLocation"/>  object can be converted to other type.
            /// For internal use.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
            {
                // An InstanceDescriptor lets the designer emit a call to the three-string
                // constructor.
                if (type == typeof(InstanceDescriptor)) return true;
                return base.CanConvertTo(context, type);
            }

            /// <summary>
            /// Converts the specified value object to the specified type.
            /// For internal use.
            /// </summary>
            public override object? ConvertTo(ITypeDescriptorContext context, CultureInfo? culture, object value, Type type)
            {
                if (type == typeof(InstanceDescriptor))
                {
                    var src = (SSRSDrillthroughReportLocation)value;
                    // If the (string, string, string) constructor is not found, conversion falls
                    // back to the base converter.
                    var constructor = typeof(SSRSDrillthroughReportLocation).GetConstructor(new Type[] { typeof(string), typeof(string), typeof(string) });
                    if (constructor != null)
                        return new InstanceDescriptor(constructor, new[] { src.ReportServer, src.ExecutionID, src.DrillthroughID });
                }

                return base.ConvertTo(context, culture, value, type);
            }
        }
        #endregion
    }
}
