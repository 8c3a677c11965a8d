/*
 * Reads report definitions in the older XML layout into a C1FlexReport, and declares how the
 * report's own settings are written to and read from the current serialized form. ImportLegacy
 * walks the report node in a fixed order: simple properties and nested option objects first, then
 * groups, sections and fields, and last it adjusts section flags and group outline labels from the
 * imported groups and layout. A field whose CustomField node names both an assembly and a class is
 * sent by class-name suffix to a chart, QR code or gradient importer. Any other such field is
 * created by reflection from an external assembly, then filled by Import, LoadCustomProperties and
 * Load. PropsTable pairs each serialized property name with a writer delegate and a reader
 * delegate over the report's private fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using System.Reflection;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.FenleVel;
using C1.Util.Licensing;

using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Compiler;
using System.ComponentModel.Design;

using System.Globalization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a control that creates banded reports and provides
    /// previewing, printing and exporting functionalities.
    /// </summary>
    /// <remarks>
    /// Report data structure is held in memory as a collection of
    /// <see cref="Field"/>, <see cref="Section"/> and <see cref="Group"/> objects.
    /// Reports can be created using the standalone FlexReport Designer
    /// application, and saved to an external .flxr file which you can then
    /// load into the <see cref="C1FlexReport"/> control at runtime.  Alternately,
    /// you can create and/or customize a report programmatically.
    /// </remarks>
    /// <example>
    /// This example assigns a one-column one-group report to the control.
    /// <code>
    /// void MakeSimpleReport()
    /// {
    ///   // get a reference to c1Report1 -- in this case use a component
    ///   C1FlexReport r = c1Report1;
    ///   
    ///   // assign the data source
    ///   r.DataSource.ConnectionString = string.Format("Data Source={0};Initial Catalog=NWind;Integrated Security=True", server);
    ///   r.DataSource.RecordSource = "SELECT * FROM Customers";
    ///   
    ///   // assign simple layout
    ///   r.Layout.PageWidth = 11 * 1440;
    ///   r.Layout.PageHeight = 8.5 * 1440;
    ///   r.Layout.Columns = 1;
    ///   
    ///   // assign a simple group
    ///   Group grp = new Group();
    ///   grp.Header.Height = 400;
    ///   grp.Header.BackColor = Color.FromArgb(0, 0, 144);
    ///   grp.Header.ForeColor = Color.White;
    ///   grp.Footer.Height = 400;
    ///   grp.Footer.BackColor = Color.FromArgb(255, 255, 225);
    ///   grp.GroupBy = "Country";
    ///   grp.KeepTogether = KeepTogetherEnum.WholeGroup;
    ///   r.Groups.Add(grp);
    ///   
    ///   // assign a few detail fields
    ///   AddTextBox(r.Sections.Detail, 0, "ContactName", TextAlignEnum.GeneralLeft);
    ///   AddTextBox(r.Sections.Detail, 2800, "Address", TextAlignEnum.GeneralLeft);
    ///   AddTextBox(r.Sections.Detail, 5400, "City", TextAlignEnum.GeneralLeft);
    ///   AddTextBox(r.Sections.Detail, 8000, "EmployeeID", TextAlignEnum.GeneralRight);
    ///     
    ///   // load & print (or use Start/Stop for paged reports)
    ///   r.Load();
    ///   r.Render();
    /// }
    /// 
    /// // helper: add a text box to a section
    /// void AddTextBox(Section section, float left, string text, TextAlignEnum align)
    /// {
    ///   // create the text field
    ///   Field field = new Field();
    ///   field.Text = text;
    ///   field.Location = new PointF(left, 0);
    ///   field.Size = new SizeF(1400, 225);
    ///   field.Style.Alignment = align;
    ///   
    ///   // add to section and label its OutlineLabel
    ///   section.Fields.Add(field);
    ///   section.OutlineLabel = field;
    /// }
    /// </code>
    /// </example>
    public partial class C1FlexReport : C1.Win.C1Document.C1DocumentSource, IC1Serializable, IRepeatedFooter
    {
        #region Static methods

        /// <summary>
        /// Copies values from the child elements of fieldNode onto properties of obj with the same
        /// name. It visits only public instance properties declared on obj's runtime type itself,
        /// so inherited properties are left to other loading code such as Field.Import. For
        /// example, a declared property Caption and a child element
        /// &lt;Caption&gt;Total&lt;/Caption&gt; lead to ReadPropertyValue(obj, Caption, "Total").
        /// </summary>
        internal static void LoadCustomProperties(object obj, C1.Win.C1Document.Serialization.XmlNodeWrapperBase fieldNode)
        {
            PropertyInfo[] props = obj.GetType().GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo pi = props[i];
                // A property must have both a getter and a setter, and its type must be marked
                // serializable. Read-only properties and properties of non-serializable types are
                // never touched.
                if (pi.CanRead && pi.CanWrite && pi.PropertyType.IsSerializable)
                {
                    object[] attr = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
                    // Properties without the attribute are loaded. Only an explicit Hidden
                    // visibility on the first attribute instance excludes a property.
                    if (attr.Length == 0 || (((DesignerSerializationVisibilityAttribute)attr[0]).Visibility != DesignerSerializationVisibility.Hidden))
                    {
                        // A null or empty result means the file has no element for this property,
                        // and the property keeps its current value.
                        IList<C1.Win.C1Document.Serialization.XmlNodeWrapperBase> nodes = fieldNode.SelectNodes(pi.Name);
                        if (nodes != null && nodes.Count > 0)
                        {
                            // When several elements share the name, only the first is used and the
                            // later ones are ignored.
                            ReadPropertyValue(obj, pi, nodes[0].GetInnerText());
                        }
                    }
                }
            }
        }

        internal partial class PropsTable<T> : C1.Win.C1Document.Serialization.C1PropsTable<T> where T : C1FlexReport
        {
            /// <summary>
            /// The writer and reader delegates below share these element names. Changing a constant
            /// changes the serialized name, and files written with the old name would no longer
            /// match it.
            /// </summary>
            const string c_Name = "Name";
            const string c_MaxPages = "MaxPages";
            const string c_IgnoreScriptErrors = "IgnoreScriptErrors";
            const string c_ExposeScriptObjects = "ExposeScriptObjects";
            const string c_OnOpen = "OnOpen";
            const string c_OnClose = "OnClose";
            const string c_OnNoData = "OnNoData";
            const string c_OnPage = "OnPage";
            const string c_OnError = "OnError";
            const string c_OnGlobalScripts = "GlobalScripts";
            const string c_Tag = "Tag";
            const string c_LabelOffset = "LabelOffset";
            const string c_GrowShrinkMode = "GrowShrinkMode";
            const string c_RecordsPerPage = "RecordsPerPage";
            const string c_ReportInfo = "ReportInfo";
            const string c_FontProcessingOptions = "FontProcessingOptions";
            const string c_BehaviorOptions = "BehaviorOptions";
            const string c_Layout = "Layout";
            const string c_Font = "Font";
            const string c_Groups = "Groups";
            const string c_Sections = "Sections";
            const string c_DataSources = "DataSources";
            const string c_ReportParameters = "ReportParameters";
            const string c_Fields = "Fields";
            const string c_Culture = "Culture";
            const string c_Watermark = "Watermark";
            const string c_Overlay = "Overlay";
            const string c_DataSourceName = "DataSourceName";
            const string c_RightToLeft = "RightToLeft";
            // constructor
            public PropsTable()
            {
                // Name is written only when it is non-empty. A report with no name therefore
                // leaves no element, and reading back leaves _reportName as it was.
                RegisterProp(c_Name, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_Name, rep._reportName);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._reportName = r.ReadString();
                    }
                );

                // Unlike Name, DataSourceName is passed to WriteString every time, even when it is
                // null or empty.
                RegisterProp(c_DataSourceName, delegate(C1WriterBase w, T rep)
                {
                    w.WriteString(c_DataSourceName, rep._dataSourceName);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._dataSourceName = r.ReadString();
                    }
                );

                // 0 is the default value given for MaxPages. It matches the 0 that ImportLegacy
                // uses when the legacy MaxPages element is absent.
                RegisterProp(c_MaxPages, delegate(C1WriterBase w, T rep)
                {
                    w.WriteInt(c_MaxPages, rep._maxPages, 0);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._maxPages = r.ReadInt();
                    }
                );

                RegisterProp(c_IgnoreScriptErrors, delegate(C1WriterBase w, T rep)
                {
                    // true is the default given for IgnoreScriptErrors, and false for
                    // ExposeScriptObjects below. These are the same defaults ImportLegacy applies
                    // to the legacy elements of the same names.
                    w.WriteBool(c_IgnoreScriptErrors, rep._ignoreScriptErrors, true);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._ignoreScriptErrors = r.ReadBool();
                    }
                );

                RegisterProp(c_ExposeScriptObjects, delegate(C1WriterBase w, T rep)
                {
                    w.WriteBool(c_ExposeScriptObjects, rep._exposeScriptObjects, false);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._exposeScriptObjects = r.ReadBool();
                    }
                );

                // OnClose, OnError, OnNoData, OnOpen, OnPage and GlobalScripts all follow one
                // pattern. Each is written only when non-empty and read back as a plain string.
                RegisterProp(c_OnClose, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnClose, rep._onClose);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._onClose = r.ReadString();
                    }
                );
                
                RegisterProp(c_OnError, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnError, rep._onError);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._onError = r.ReadString();
                    }
                );

                RegisterProp(c_OnNoData, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnNoData, rep._onNoData);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._onNoData = r.ReadString();
                    }
                );

                RegisterProp(c_OnOpen, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnOpen, rep._onOpen);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._onOpen = r.ReadString();
                    }
                );

                RegisterProp(c_OnPage, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnPage, rep._onPage);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._onPage = r.ReadString();
                    }
                );
                
                RegisterProp(c_OnGlobalScripts, delegate(C1WriterBase w, T rep)
                {
                    w.WriteIfNotNullOrEmpty(c_OnGlobalScripts, rep._globalScripts);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._globalScripts = r.ReadString();
                    }
                );

                RegisterProp(c_Tag, delegate(C1WriterBase w, T rep)
                {
                    // Tag is written only when it is set. On reading, _tag is replaced by the
                    // object ReadObject creates rather than filled in place.
                    if (rep._tag != null)
                    {
                        w.WriteObject(c_Tag, rep._tag, false, true, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._tag = r.ReadObject(null, null);
                    }
                );

                RegisterProp(c_LabelOffset, delegate(C1WriterBase w, T rep)
                {
                    w.WriteInt(c_LabelOffset, rep._labelOffset, 0);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._labelOffset = r.ReadInt();
                    }
                );

                RegisterProp(c_GrowShrinkMode, delegate(C1WriterBase w, T rep)
                {
                    w.WriteEnum(c_GrowShrinkMode, rep._growShrinkMode, GrowShrinkModeEnum.C1Report);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._growShrinkMode = r.ReadEnum<GrowShrinkModeEnum>();
                    }
                );

                RegisterProp(c_RecordsPerPage, delegate(C1WriterBase w, T rep)
                {
                    w.WriteInt(c_RecordsPerPage, rep._recordsPerPage, 0);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._recordsPerPage = r.ReadInt();
                    }
                );

                RegisterProp(c_ReportInfo, delegate(C1WriterBase w, T rep)
                {
                    // Option objects such as ReportInfo, BehaviorOptions, Font, Watermark and
                    // Overlay are written only when their ShouldSerialize agrees. They are read
                    // into the instance the report already owns, so that instance must exist
                    // before deserialization.
                    if (rep._reportInfo.ShouldSerialize())
                    {
                        w.WriteObject(c_ReportInfo, rep._reportInfo, false, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._reportInfo, null);
                    }
                );

                RegisterProp(c_BehaviorOptions, delegate(C1WriterBase w, T rep)
                {
                    if (rep._behaviorOptions.ShouldSerialize())
                    {
                        w.WriteObject(c_BehaviorOptions, rep._behaviorOptions, false, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._behaviorOptions, null);
                    }
                );

                RegisterProp(c_Layout, delegate(C1WriterBase w, T rep)
                {
                    // Layout has no ShouldSerialize check and is written every time.
                    w.WriteObject(c_Layout, rep._layout, false, false);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._layout, null);
                    }
                );

                RegisterProp(c_Font, delegate(C1WriterBase w, T rep)
                {
                    if (rep._font.ShouldSerialize())
                    {
                        w.WriteObject(c_Font, rep._font, false, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._font, null);
                    }
                );
              
                RegisterProp(c_DataSources, delegate(C1WriterBase w, T rep)
                {
                    // Collections are written only when they hold at least one item. They are read
                    // into the report's existing collection objects.
                    if (rep._dataSources.Count > 0)
                    {
                        w.WriteCollection(c_DataSources, rep._dataSources, false, false, false, true);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadCollection(rep._dataSources, null);
                    }
                );

                RegisterProp(c_ReportParameters, delegate(C1WriterBase w, T rep)
                {
                    // Parameters are reached through the public property instead of a private
                    // field, for both writing and reading.
                    if (rep.Parameters.Count > 0)
                    {
                        w.WriteCollection(c_ReportParameters, rep.Parameters, false, false, false, true);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadCollection(rep.Parameters, null);
                    }
                );

                RegisterProp(c_Groups, delegate(C1WriterBase w, T rep)
                {
                    if (rep._groups.Count > 0)
                    {
                        w.WriteCollection(c_Groups, rep._groups, false, false, false, true);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadCollection(rep._groups, null);
                    }
                );

                RegisterProp(c_Sections, delegate(C1WriterBase w, T rep)
                {
                    if (rep._sections.Count > 0)
                    {
                        w.WriteCollection(c_Sections, rep._sections, false, false, false, true);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadCollection(rep._sections, null);
                    }
                );

                RegisterProp(c_Fields, delegate(C1WriterBase w, T rep)
                {
                    if (rep._fields.Count > 0)
                    {
                        // Unlike the other collections, fields pass explicit
                        // C1TypeNameEncodingMode values, Never and WhenNeeded, to WriteCollection.
                        // On reading, they supply ReadUnknownField as a callback to
                        // ReadCollection.
                        w.WriteCollection(c_Fields, rep._fields, false, C1TypeNameEncodingMode.Never, false, C1TypeNameEncodingMode.WhenNeeded, true);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadCollection(rep._fields, null, rep.ReadUnknownField);
                    }
                );

                RegisterProp(c_Culture, delegate(C1WriterBase w, T rep)
                {
                    // Culture is written with null as its default, and reading replaces _culture
                    // with whatever ReadCultureInfo returns.
                    w.WriteCultureInfo(c_Culture, rep._culture, null);
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._culture = r.ReadCultureInfo();
                    }
                );

                RegisterProp(c_Watermark, delegate(C1WriterBase w, T rep)
                {
                    if (rep._watermark.ShouldSerialize())
                    {
                        w.WriteObject(c_Watermark, rep._watermark, false, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._watermark, null);
                    }
                );

                RegisterProp(c_Overlay, delegate(C1WriterBase w, T rep)
                {
                    if (rep._overlay.ShouldSerialize())
                    {
                        w.WriteObject(c_Overlay, rep._overlay, false, false);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        r.ReadObject(rep._overlay, null);
                    }
                );
                
                RegisterProp(c_RightToLeft, delegate(C1WriterBase w, T rep)
                {
                    // RightToLeft is a nullable bool. It is written only when
                    // ShouldSerializeRightToLeft returns true, and reading restores the nullable
                    // value.
                    if (rep.ShouldSerializeRightToLeft())
                    {
                        w.WriteNullableBool(c_RightToLeft, rep._rightToLeft);
                    }
                },
                    delegate(C1ReaderBase r, T rep)
                    {
                        rep._rightToLeft = r.ReadNullableBool();
                    }
                );
           }
        }

        #endregion

        #region custom fields import/export

        /// <summary>
        /// Loads the assembly by partial name. When no assembly comes back it throws with the
        /// formatted FailedToLoadCustomFieldAssembly message, so callers never receive null.
        /// </summary>
        System.Reflection.Assembly LoadCustomFieldAssembly(string assemblyName)
        {
            Assembly asm = Assembly.LoadWithPartialName(assemblyName);
            if (asm == null)
                throw new Exception(string.Format(Strings.FailedToLoadCustomFieldAssembly, assemblyName));
            return asm;
        }

        /// <summary>
        /// Looks up fieldTypeName in asm, ignoring case and without throwing when the type is
        /// missing. A missing type, an abstract type or a type not derived from Field is rejected
        /// with an exception naming the assembly's short name and the type. An accepted type is
        /// built through Activator.CreateInstance with no arguments.
        /// </summary>
        private static Field CreateCustomFieldInstance(Assembly asm, string fieldTypeName)
        {
            Type type = asm.GetType(fieldTypeName, false, true);
            if (type == null || type.IsAbstract || !typeof(Field).IsAssignableFrom(type))
                throw new Exception(asm.GetName().Name + ", " + fieldTypeName);
            return (Field)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Builds a Field from an external assembly named by a CustomField node. Assembly names
        /// found by s_CustomFieldsAliases are redirected to c_CustomFieldsAssembly, and their class
        /// name is rewritten by suffix; other assembly names are loaded as given. The field is
        /// attached to this report before any loading. It then gets the common field settings from
        /// fieldNode, its declared properties from customNode, and, for XmlNodeWrapper nodes, the
        /// raw child nodes through Load.
        /// </summary>
        private Field ImportCustomField(XmlNodeWrapperBase fieldNode, XmlNodeWrapperBase customNode, string assemblyName, string fieldTypeName)
        {
            try
            {
                Field customField;
                if (s_CustomFieldsAliases.IndexOf(assemblyName) >= 0)
                {
                    // custom fields shipped with C1FlexReport may be moved from assembly to assembly; try to load the right one
                    Assembly asm = LoadCustomFieldAssembly(c_CustomFieldsAssembly);
                    // For aliased assemblies, only class names ending in .SuperLabel or .Map are
                    // known. For example, "X.SuperLabel" becomes c_SuperLabelCustomField, while
                    // any other suffix throws and is rewrapped by the catch below.
                    if (fieldTypeName.EndsWith(".SuperLabel"))
                        fieldTypeName = c_SuperLabelCustomField;
                    else if (fieldTypeName.EndsWith(".Map"))
                        fieldTypeName = c_MapCustomField;
                    else
                        throw new Exception(assemblyName + ", " + fieldTypeName);
                    customField = CreateCustomFieldInstance(asm, fieldTypeName);
                }
                else
                {
                    customField = CreateCustomFieldInstance(LoadCustomFieldAssembly(assemblyName), fieldTypeName);
                }
                // LoadCustomProperties runs after Import. A declared property found in customNode
                // therefore replaces any value Import gave it, and Load runs last of all.
                customField.ParentReport = this;
                customField.Import(fieldNode);
                LoadCustomProperties(customField, customNode);
                // For other XmlNodeWrapperBase implementations, the cast yields null and Load is
                // skipped. Such a field then gets only Import and the reflected properties.
                XmlNodeWrapper wnode = customNode as XmlNodeWrapper;
                if (wnode != null)  // this works only for conventional XmlDocument mode
                    customField.Load(wnode.Node.ChildNodes);
                return customField;
            }
            catch (Exception e)
            {
                // Every failure in the try block is rethrown as one exception that carries only
                // the original message. This covers the assembly load, the type check and an
                // unknown alias suffix. Because fieldTypeName may have been rewritten above, the
                // message can show the rewritten class name rather than the one in the file.
                throw new Exception(string.Format(Strings.FailedToCreateCustomField, fieldTypeName, assemblyName, e.Message));
            }
        }
        #endregion

        #region legacy import


        /// <summary>
        /// Fills this report from a report node in the older XML layout. The report must already
        /// hold at least one data source, and its existing sections are matched by index to each
        /// section's type. Missing elements leave these defaults: script strings and the name
        /// become null, MaxPages and RecordsPerPage 0, DoEvents and IgnoreScriptErrors true,
        /// ExposeScriptObjects false, GrowShrinkMode C1Report and RightToLeft null.
        /// </summary>
        internal void ImportLegacy(XmlNodeWrapperBase reportNode)
        {
            // load simple properties
            _reportName = Utils.ReadString(reportNode, "Name", null);

            // Nested option objects are imported into the instances the report already holds, and
            // only when their element exists. Otherwise those objects keep their current values.
            XmlNodeWrapperBase n = reportNode.SelectSingleNode("ReportInfo");
            if (n != null)
                _reportInfo.Import(n);

            // The older layout has a single DataSource element, and it is imported into the first
            // entry of _dataSources.
            n = reportNode.SelectSingleNode("DataSource");
            if (n != null)
                _dataSources[0].Import(n);

            // Layout is read before groups and sections, so the Columns and ColumnLayout checks
            // near the end see the imported values.
            n = reportNode.SelectSingleNode("Layout");
            if (n != null)
                _layout.Import(n);

            // ReadFont updates the existing _font in place from the Font element rather than
            // replacing the object.
            Utils.ReadFont(_font, reportNode, "Font");
            _onOpen = Utils.ReadString(reportNode, "OnOpen", null);
            _onClose = Utils.ReadString(reportNode, "OnClose", null);
            _onNoData = Utils.ReadString(reportNode, "OnNoData", null);
            _onPage = Utils.ReadString(reportNode, "OnPage", null);
            _onError = Utils.ReadString(reportNode, "OnError", null);
            _globalScripts = Utils.ReadString(reportNode, "GlobalScripts", null);
            _maxPages = Utils.ReadInt(reportNode, "MaxPages", 0);
            _doEvents =Utils.ReadBool(reportNode, "DoEvents", true);
            _tag = Utils.ReadTag(reportNode, "Tag", null);
            _growShrinkMode = Utils.ReadEnum(reportNode, "GrowShrinkMode", GrowShrinkModeEnum.C1Report);
            _ignoreScriptErrors = Utils.ReadBool(reportNode, "IgnoreScriptErrors", true);
            _exposeScriptObjects = Utils.ReadBool(reportNode, "ExposeScriptObjects", false);
            _recordsPerPage = Utils.ReadInt(reportNode, "RecordsPerPage", 0);
            _rightToLeft = Utils.ReadNullableBool(reportNode, "RightToLeft", null);
            
            // prior to v5 this behavior was on by default
            this.BehaviorOptions.EnableAggregatesOnReportFields = true;

            // load the options
            n = reportNode.SelectSingleNode("CompatibilityOptions");
            // EnableAggregatesOnReportFields is forced to true before this import. Any value that
            // _behaviorOptions.Import assigns to it therefore takes precedence; swapping the two
            // steps would leave it true every time.
            if (n != null)
                _behaviorOptions.Import(n);

            // remember version string for the field import
            string version = reportNode.GetAttr("version");
            // A missing version attribute becomes an empty string, so ImportField never receives a
            // null version.
            if (version == null) version = string.Empty;

            // determine whether there are fields with background color
            bool bgStyles = reportNode.SelectSingleNode("Fields/Field/BackStyle") != null;

            // NOTE: must import groups first, then sections (GroupHeaderRepeat, GroupFooterRepeat)
            // groups
            IList<XmlNodeWrapperBase> nodes = reportNode.SelectNodes("Groups/Group");
            // Groups are created with this report as their parent and added in document order.
            // They are read before sections, as the note above requires.
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    Group group = new Group() { ParentReport = this };
                    group.Import(nodes[i]);
                    _groups.Items.Add(group);
                }
            }

            // sections
            nodes = reportNode.SelectNodes("Sections/Section");
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    int type;
                    // Sections are matched to the report's existing sections by their Type value.
                    XmlNodeWrapperBase secTypeNode = nodes[i].SelectSingleNode("Type");
                    if (secTypeNode != null)
                    {
                        // The Type text is parsed with invariant culture. When it is missing or
                        // not a number, the section's position in the list is used as its type;
                        // for example, the third Section element with no Type gets type 2.
                        if (!int.TryParse(secTypeNode.GetInnerText(), NumberStyles.Any, CultureInfo.InvariantCulture, out type))
                            type = i;
                    }
                    else
                        type = i;

                    Section sec;
                    // A type outside the current range creates a new section appended at the end
                    // of _sections, not at the index the type names. For example, with 5 sections
                    // and Type 9, a section typed 9 lands at index 5. Negative types also take
                    // this path.
                    if (type < 0 || type >= _sections.Count)
                    {
                        // extend list of sections for multi-report sections
                        sec = new Section(this, (SectionTypeEnum)type, null, true);
                        _sections.Items.Add(sec);
                    }
                    else
                    {
                        // A type in range reuses the existing section at that index. Two Section
                        // elements with the same type both import into one section, and the later
                        // element's values are applied last.
                        sec = _sections[type];
                    }
                    sec.Import(nodes[i]);
                }
            }

            // fields
            nodes = reportNode.SelectNodes("Fields/Field");
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    // create and load field
                    XmlNodeWrapperBase fieldNode = nodes[i];
                    C1.Win.C1Document.Serialization.XmlNodeWrapperBase customNode = fieldNode.SelectSingleNode("CustomField");
                    FieldBase fieldBase;
                    // A field counts as custom only when its CustomField node has both a non-empty
                    // asm attribute and a non-empty class attribute. Otherwise the regular
                    // importer is used with the report's version string.
                    if (customNode == null || string.IsNullOrEmpty(customNode.GetAttr("asm")) || string.IsNullOrEmpty(customNode.GetAttr("class")))
                        fieldBase = ImportField(fieldNode, version);
                    else
                    {
                        // The assembly name is lowercased with invariant culture before it is
                        // looked up in the alias list and loaded. The class name keeps its case.
                        string asm = customNode.GetAttr("asm").ToLower(CultureInfo.InvariantCulture);
                        string cls = customNode.GetAttr("class");
                        // Chart, QR code and gradient classes are recognized by suffix and handled
                        // by built-in importers without loading any assembly. For example, class
                        // "Any.Chart" goes to ImportChartField whatever the asm attribute names.
                        if (cls.EndsWith(".Chart"))
                            fieldBase = ImportChartField(fieldNode, cls);
                        else if (cls.EndsWith(".QRCode"))
                            fieldBase = ImportQRCodeField(fieldNode);
                        else if (cls.EndsWith(".Gradient"))
                            fieldBase = ImportGradientField(fieldNode);
                        else
                            fieldBase = ImportCustomField(fieldNode, customNode, asm, cls);
                    }

                    // see if this report has some semi-transparent background fields
                    if (bgStyles)
                    {
                        // This step runs only when some field in the report has a BackStyle
                        // element. A field without its own BackStyle, whose background is a solid
                        // brush with a non-transparent color, then has that color reset to
                        // transparent. Fields that have a BackStyle, or whose background is not a
                        // solid brush, keep theirs.
                        C1SolidBrush f = fieldBase.Background as C1SolidBrush;
                        if (f != null && !Interop.C1Colors.IsTransparent(f.Color))
                        {
                            if (fieldNode.SelectSingleNode("BackStyle") == null) // ignore if this field has a style node
                                f.SetColor(Interop.C1Colors.Transparent);
                        }
                    }
                    // Fields are added in document order, after groups and sections already exist.
                    _fields.Items.Add(fieldBase);
                }
            }

            // fix the section flags
            _sections.Normalize(_groups.Count);
            // Sections are normalized against the group count first. Then, with more than one
            // column, every section whose type is GroupHeader or later in the enumeration gets
            // flag 8 set when columns run down, and cleared for any other column layout. With one
            // column, the flags stay as Normalize left them.
            if (_layout.Columns > 1)
            {
                foreach (Section sec in _sections)
                {
                    if (sec.Type >= SectionTypeEnum.GroupHeader)
                        sec.SetFlag(8, (_layout.ColumnLayout == ColumnLayoutEnum.Down));
                }
            }

			// fix group outlines
			foreach(Group grp in _groups)
			{
				// A group has its outline label value cleared when its header section is not
				// visible, or when FC.LEQ(hdr.Height, 0) returns true. A group with a visible
				// header that passes neither test keeps its outline label.
				Section hdr = grp.SectionHeader;
				if (!hdr.Visible || FC.LEQ(hdr.Height, 0))
					grp.OutlineLabel.Value = null;
			}
        }

        #endregion
    }
}
