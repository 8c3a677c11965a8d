/*
 * Persists a print document's settings and content in a binary property-id format and in XML, and
 * chooses the graphics device used to measure the document. NS_Serialize writes each field under a
 * numeric property id, and NS_DeserializeProp reads the same ids back one at a time. After all
 * properties are read, NS_Deserialize rebuilds the creation graphics from the stored DPI and
 * printer name. A lock-guarded static measurement device is shared by every document, and each
 * document's creation device is copied from it lazily the first time it is needed. The public
 * CreationDevice and CreationPrinterName setters rebuild the per-document graphics holder, and
 * they refuse changes unless the document is in the Ready busy state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using C1.FenleVel.Forms;
using C1.FenleVel.Localization;
using C1.Util.Win;
using C1.Win.Args;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.NativeSerialization.Bag;
using C1.FenleVel.Rendering;
using C1.FenleVel.Serialization;
using C1.Win;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.Xml.Schema;
using C1.Win.Barcode;
using C1.FenleVel.Design;
using C1.FenleVel.Export;
using C1.C1Zip;
using C1.FenleVel.Scripting;
using C1.FenleVel.Compatibility;
using C1.FenleVel.Bag;
using Microsoft.CSharp;

namespace C1.FenleVel
{
    /// <summary>
    /// <see cref="C1PrintDocument"/> represents a document that can be previewed, printed or exported to
    /// an external format.
    /// The document always contains a <see cref="RenderArea"/> object that represents the tree of document objects.
    /// </summary>
    public partial class C1PrintDocument :
        Component,
        IStyleOwner,
        ICollectionOwner,
        IDocumentLocation,
        NativeSerialization.IC1NativeSerializable,
        C1.FenleVel.IC1FormatVersionProvider,
        C1.FenleVel.Serialization.IC1SerializableObject,
        C1.FenleVel.Scripting.IScriptContext,
        C1.FenleVel.IC1Document,
        ISupportInitialize
    {
        /// <summary>
        /// Writes the document as a sequence of numbered properties; each id here must match the
        /// case that NS_DeserializeProp uses to read it back, or the value is silently lost on
        /// load.
        /// </summary>
        internal virtual void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            // A fresh local SystemInfo is built and initialized for each write; the _systemInfo
            // field is not what gets written.
            SystemInfo _systemInfo = new SystemInfo();
            _systemInfo.Initialize();
            writer.WriteObjectProp(1, _systemInfo, false);

            // The creation graphics holder is created lazily, so it must exist before its DpiX is
            // read. On load this DPI is what InitCreationGraphicsAfterDeserialization uses to pick
            // a matching device.
            InitCreationGraphics();
            writer.WriteFloatProp(2, _creationGraphicsHolder.DpiX);

            writer.WriteEnumProp(C1DocumentSerializable.c_pidCreationDevice, (long)_creationDevice);
            writer.WriteStringProp(C1DocumentSerializable.c_pidCreationPrinterName, _creationPrinterName);


            // Collections go through the IfNotEmpty variants, so an empty collection writes
            // nothing and its reader case never runs on load.
            writer.WriteListPropIfNotEmpty(3, _documentFonts, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);

            writer.WriteListPropIfNotEmpty(4, _embeddedFonts, NativeSerialization.ListItemsNoReferencedSerializer.Instance);

            writer.WriteStylePropIfNotEmpty(C1DocumentSerializable.c_pidStyle, _style);

            writer.WriteListPropIfNotEmpty(9, _dictionary, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);

            writer.WriteEnumProp(5, (long)_origin, 0);

            writer.WriteObjectPropIfNotNull(6, _pageNumberingChange);

            writer.WriteObjectPropIfNotNull(7, _body);

            writer.WriteListPropIfNotEmpty(8, _outlines, NativeSerialization.OwnedCollectionBaseSerializer.Instance);

            writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidDocumentInfo, _documentInfo);

            writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidPageLayouts, _pageLayouts);


            writer.WriteEnumProp(C1DocumentSerializable.c_pidStacking, (long)_stacking, 0);
            writer.WriteEnumProp(C1DocumentSerializable.c_pidDefaultUnit, (long)_defaultUnit, 2);
            writer.WriteEnumProp(C1DocumentSerializable.c_pidResolvedUnit, (long)_resolvedUnit, 1);
            writer.WriteListPropIfNotEmpty(C1DocumentSerializable.c_pidTags, _tags, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);
            // The tag delimiters and the escape string are written only when they differ from "[",
            // "]" and "\\", as decided by the ShouldSerialize methods below.
            if (ShouldSerializeTagOpenParen())
                writer.WriteStringProp(C1DocumentSerializable.c_pidTagOpenParen, _tagOpenParen);
            if (ShouldSerializeTagCloseParen())
                writer.WriteStringProp(C1DocumentSerializable.c_pidTagCloseParent, _tagCloseParent);
            if (ShouldSerializeTagEscapeString())
                writer.WriteStringProp(C1DocumentSerializable.c_pidEscapeString, _tagEscapeString);

            writer.WriteEnumProp(C1DocumentSerializable.c_pidEmfType, (int)_emfType, (int)EmfType.EmfPlusOnly);
            writer.WriteIntProp(C1DocumentSerializable.c_pidFlags, _flags);
            writer.WriteEnumProp(C1DocumentSerializable.c_pidFormsKeyActionTab, (int)_formsKeyActionTab, (int)FormsKeyActionTabEnum.ExitFormOnPressTab);
            writer.WriteEnumProp(C1DocumentSerializable.c_pidFormsKeyActionEnter, (int)_formsKeyActionEnter, (int)FormsKeyActionEnterEnum.Default);
            writer.WriteEnumProp(C1DocumentSerializable.c_pidFormsStyle, (int)_formsStyle, (int)FormsStyleEnum.Automatic);

            writer.WriteIntProp(C1DocumentSerializable.c_pidMaxPages, _maxPages, -1);

            if (ShouldSerializeTagsInputDialogClassName())
                writer.WriteTypeProp(C1DocumentSerializable.c_pidTagsInputDialogClassName, _tagsInputDialogClassName);

            // The creation mode is always written, while the additional-objects list is also gated
            // by ShouldSerializeAdditionalObjects.
            writer.WriteEnumProp(c_pidCreationMode, (long)_creationMode);
            if (ShouldSerializeAdditionalObjects())
                writer.WriteListPropIfNotEmpty(c_pidAdditionalObjects, _additionalObjects, NativeSerialization.ListSerializer.Instance);

            writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidUsageInfo, _usageInfo);
            writer.WriteStringPropIfNotEmpty(C1DocumentSerializable.c_pidDocumentStartingScript, _documentStartingScript);
            writer.WriteStringPropIfNotEmpty(C1DocumentSerializable.c_pidDocumentEndedScript, _documentEndedScript);
            writer.WriteStringPropIfNotEmpty(C1DocumentSerializable.c_pidPageConfigureScript, _pageConfigureScript);
            writer.WriteStringPropIfNotEmpty(C1DocumentSerializable.c_pidErrorScript, _errorScript);

            writer.WriteObjectPropIfNotNull(32, _userData);

            // we write Pages property independently from other pages properties, because it can be big enough,
            // and we should know about the possiblity of its custom serialization.
            writer.WriteListPropIfNotEmpty(C1DocumentSerializable.c_pidPages, _pages, NativeSerialization.FastListSerializer.Instance);

            writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidDataSchema, _dataSchema);
            // The option objects are written only when their own ShouldSerialize reports a change,
            // so options left at their defaults add nothing to the output.
            if (_scriptingOptions.ShouldSerialize())
                writer.WriteObjectProp(C1DocumentSerializable.c_pidScriptingOptions, _scriptingOptions);

            if (_compatibilityOptions.ShouldSerialize())
                writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidCompatibilityOptions, _compatibilityOptions);

            if (_fontProcessingOptions.ShouldSerialize())
                writer.WriteObjectPropIfNotNull(C1DocumentSerializable.c_pidFontProcessingOptions, _fontProcessingOptions);

            // The document itself is passed with DocumentFragmentsSerializer, and case 40 reads it
            // back with the same serializer instance.
            writer.WriteObjectProp(C1DocumentSerializable.c_pidDocumentFragments, this, DocumentFragmentsSerializer.Instance);
        }

        /// <summary>
        /// Reads properties until the reader reports no more, then does the work that needs the
        /// whole property set. Creation graphics depend on the DPI (id 2), the device (42) and the
        /// printer name (43), which may appear in any order, so they can only be resolved after the
        /// loop ends.
        /// </summary>
        internal virtual void NS_Deserialize(NativeSerialization.C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
            // Must follow the loop so that _deserializedCreationDpi, _creationDevice and
            // _creationPrinterName all hold their loaded values.
            InitCreationGraphicsAfterDeserialization();
            CreateScriptEngine();

            // The format version of the stream being read is passed on so that the reflowable flag
            // can be adjusted for files written by other format versions.
            FixReflowableFlag(reader.Serializer.FormatVersion);
        }

        /// <summary>
        /// Dispatches one property by its id. Ids with no case here fall through the switch without
        /// any action, and objects that already exist (body, outlines, page layouts and the like)
        /// are filled in place instead of being replaced.
        /// </summary>
        internal virtual void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case 1:
                    _systemInfo = (SystemInfo)reader.ReadObject(_systemInfo, null, typeof(SystemInfo));
                    break;
                case 2:
                    // will be processed in InitCreationGraphicsAfterDeserialization
                    _deserializedCreationDpi = reader.ReadFloat();
                    break;
                case 42: // C1DocumentSerializable.c_pidCreationDevice
                    _creationDevice = (MeasurementDeviceEnum)reader.ReadEnum();
                    break;
                case 43: // C1DocumentSerializable.c_pidCreationPrinterName
                    _creationPrinterName = reader.ReadString();
                    break;
                // Id 16 is never written by NS_Serialize but is still accepted, and its value goes
                // into the FontHandling of the existing font processing options.
                case 16:
                    _fontProcessingOptions.FontHandling = (FontHandling)reader.ReadEnum();
                    break;
                case 4:
                    reader.ReadObject(_embeddedFonts, NativeSerialization.ListItemsNoReferencedSerializer.Instance);
                    break;
                case 3:
                   reader.ReadObject(_documentFonts, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);
                    break;
                case 5:
                    _origin = (DocumentOriginEnum)reader.ReadEnum();
                    break;
                case 6:
                    _pageNumberingChange = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
                    break;
                case 7:
                    reader.ReadObject(_body);
                    break;
                case 8:
                    reader.ReadObject(_outlines, NativeSerialization.OwnedCollectionBaseSerializer.Instance);
                    break;
                case 9:
                    reader.ReadObject(_dictionary, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);
                    break;
                case 10: // C1DocumentSerializable.c_pidDocumentInfo:
                    reader.ReadObject(_documentInfo);
                    break;
                case 11: // C1DocumentSerializable.c_pidPageLayouts:
                    reader.ReadObject(_pageLayouts);
                    break;
                case 12: // C1DocumentSerializable.c_pidStacking:
                    _stacking = (StackingRulesEnum)reader.ReadEnum();
                    break;
                case 13: // C1DocumentSerializable.c_pidDefaultUnit:
                    _defaultUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;
                case 14: // C1DocumentSerializable.c_pidResolvedUnit:
                    _resolvedUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;
                case 15: // C1DocumentSerializable.c_pidTags:
                    reader.ReadObject(_tags, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);
                    break;
                case 17:
                    reader.ReadStyle(_style);
                    break;
                case 18: // C1DocumentSerializable.c_pidTagOpenParen:
                    _tagOpenParen = reader.ReadString();
                    break;
                case 19: // C1DocumentSerializable.c_pidTagCloseParent:
                    _tagCloseParent = reader.ReadString();
                    break;
                case 20: // C1DocumentSerializable.c_pidEscapeString:
                    _tagEscapeString = reader.ReadString();
                    break;
                case 21: // C1DocumentSerializable.c_pidEmfType:
                    _emfType = (EmfType)reader.ReadEnum();
                    break;
                case 22: // C1DocumentSerializable.c_pidFlags:
                    _flags = reader.ReadInt();
                    break;
                case 37: // C1DocumentSerializable.c_pidFormsKeyActionTab
                    _formsKeyActionTab = (FormsKeyActionTabEnum)reader.ReadEnum();
                    break;
                case 38: // C1DocumentSerializable.c_pidFormsKeyActionEnter
                    _formsKeyActionEnter = (FormsKeyActionEnterEnum)reader.ReadEnum();
                    break;
                case 39: // C1DocumentSerializable.c_pidFormsStyle
                    _formsStyle = (FormsStyleEnum)reader.ReadEnum();
                    break;
                case 23: // C1DocumentSerializable.c_pidMaxPages
                    _maxPages = reader.ReadInt();
                    break;
                case 24: // C1DocumentSerializable.c_pidTagsInputDialogClassName
                    _tagsInputDialogClassName = reader.ReadType();
                    break;
                case 25: // c_pidCreationMode
                    _creationMode = (DocumentCreationMode)reader.ReadEnum();
                    break;
                case 26: // c_pidAdditionalObjects
                    // Unlike most collections, the additional-objects list is reassigned from
                    // whatever ReadObject returns, so the field may end up as a different
                    // instance.
                    _additionalObjects = (ArrayList)reader.ReadObject(_additionalObjects, NativeSerialization.ListSerializer.Instance, typeof(ArrayList));
                    break;
                case 27:
                    reader.ReadObject(_usageInfo);
                    break;
                case 28:
                    _documentStartingScript = reader.ReadString();
                    break;
                case 29:
                    _documentEndedScript = reader.ReadString();
                    break;
                case 30:
                    _pageConfigureScript = reader.ReadString();
                    break;
                case 31:
                    _errorScript = reader.ReadString();
                    break;
                case 32:
                    // User data is read without an existing target or serializer, so the field
                    // takes whatever object the stream holds.
                    _userData = reader.ReadObject();
                    break;
                case 33:
                    reader.ReadObject(_pages, NativeSerialization.FastListSerializer.Instance);
                    break;
                case 34: // C1DocumentSerializable.c_pidDataSchema
                    reader.ReadObject(_dataSchema);
                    break;
                case 35:
                    reader.ReadObject(_scriptingOptions);
                    break;
                case 36:
                    reader.ReadObject(_compatibilityOptions);
                    break;
                case 40: // C1DocumentSerializable.c_pidDocumentFragments
                    reader.ReadObject(this, DocumentFragmentsSerializer.Instance);
                    break;
                case 41: // C1DocumentSerializable.c_pidFontProcessingOptions
                    reader.ReadObject(_fontProcessingOptions);
                    break;
            }
        }
        //Xml
        [XmlAttribute("CreationDpi")]
        private float SerializeCreationDpi
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.DpiX;
            }
            set
            {
                _deserializedCreationDpi = value;
            }
        }

        [XmlAttribute("C1dCreationDevice")]
        private MeasurementDeviceEnum SerializeCreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                _creationDevice = value;
            }
        }

        [XmlAttribute("C1dCreationPrinterName")]
        private string SerializeCreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _creationPrinterName;
            }
            set
            {
                _creationPrinterName = value;
            }
        }

        [DefaultValue(true)]
        [XmlAttribute("Reflowable")]
        private bool SerializeReflowable
        {
            get { return GetFlag(4); }
            set { SetFlag(4, value); }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeAutoEmbedFonts()
        {
            return false;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeStyle()
        {
            return _style != null && _style.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeTagOpenParen()
        {
            // Uses string inequality, so a null open delimiter also counts as changed and is
            // written out.
            return _tagOpenParen != "[";
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeTagCloseParen()
        {
            return _tagCloseParent != "]";
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeTagEscapeString()
        {
            return _tagEscapeString != "\\";
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeTagsInputDialogClassName()
        {
            return (_tagsInputDialogClassName != null);
        }

        //
        #region Creation

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationDevice()
        {
            return _creationPropertiesChanged;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationDevice()
        {
            _creationPropertiesChanged = false;
            if (_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
            InitCreationGraphics();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationPrinterName()
        {
            return _creationPropertiesChanged;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationPrinterName()
        {
            ResetCreationDevice();
        }


        /// <summary>
        /// Creation properties can be changed only while the document is Ready. Changing them
        /// mid-generation would swap the reference graphics underneath work already in progress.
        /// </summary>
        private void CheckCreationPropertyChange()
        {
            if (BusyState != BusyStateEnum.Ready)
                throw new Exception(Strings.C1PrintDocument.Errors.CreationPropertyCanNotBeChanged);
        }

        /// <summary>
        /// Lazily gives the document a creation graphics holder by copying the shared measurement
        /// device. A Printer with no name falls back to the best available printer or the screen. A
        /// named printer whose information context cannot be created falls back to the screen
        /// instead of throwing.
        /// </summary>
        private void InitCreationGraphics()
        {
            // Once a holder exists, nothing is recomputed, so callers that want fresh values must
            // dispose the holder and set it to null first.
            if (_creationGraphicsHolder != null)
                return;

            // must initialize measurement device first
            EnsureMeasurementDeviceCreated();

            // use measurement device for creation device
            _creationDevice = s_MeasurementDevice;
            _creationPrinterName = s_MeasurementPrinterName;
            _actualCreationDevice = s_MeasurementDevice;
            _actualCreationPrinterName = s_MeasurementPrinterName;

            switch (_creationDevice)
            {
                case MeasurementDeviceEnum.Printer:
                    if (string.IsNullOrEmpty(_creationPrinterName))
                    {
                        // The best-device search may choose the screen when no suitable printer
                        // exists, so the requested device is overwritten with what was actually
                        // found.
                        SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
                        _creationDevice = _actualCreationDevice;
                        _creationPrinterName = _actualCreationPrinterName;
                    }
                    else
                    {
                        IntPtr dc = PrinterUtil.CreatePrinterIC(_actualCreationPrinterName);
                        if (dc == IntPtr.Zero)
                        {
                            // For example, a printer that is no longer installed returns a zero
                            // handle, and the document then measures against the screen with a
                            // null printer name.
                            _creationGraphicsHolder = GraphicsHolder.FromScreen();
                            _actualCreationDevice = MeasurementDeviceEnum.Screen;
                            _creationDevice = MeasurementDeviceEnum.Screen;
                            _actualCreationPrinterName = null;
                        }
                        else
                        {
                            _creationGraphicsHolder = GraphicsHolder.FromDC(dc);
                        }
                    }
                    break;
                case MeasurementDeviceEnum.Screen:
                    _creationGraphicsHolder = GraphicsHolder.FromScreen();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the creation graphics so that measurement resolution matches what the document
        /// was created with. Screen DPI is tried first, then the stored printer, then any printer
        /// with that DPI, and finally the stored device type.
        /// </summary>
        private void InitCreationGraphicsAfterDeserialization()
        {
            EnsureMeasurementDeviceCreated();
            // Any holder created while properties were being read, for instance by the XML
            // getters, is discarded so that the stored DPI decides.
            if (_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
            // A zero or negative DPI means no usable DPI was stored, so the best available device
            // is chosen and recorded as the creation device.
            if (_deserializedCreationDpi <= 0)
            {
                SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
                _creationDevice = _actualCreationDevice;
                _creationPrinterName = _actualCreationPrinterName;
            }
            else if ((int)_deserializedCreationDpi == (int)GraphicsUtils.ScreenDpiX)
            {
                _creationGraphicsHolder = GraphicsHolder.FromScreen();
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
            else
            {
                // find printer dc with specified dpi
                IntPtr hDC;
                string printerName;
                if (!string.IsNullOrEmpty(_creationPrinterName))
                {
                    IntPtr dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                    // CheckPrinterDc deletes the handle itself when it returns false, so only a
                    // handle that passed the check reaches the DeleteDC call below.
                    if (dc != IntPtr.Zero && CheckPrinterDc(dc, _creationPrinterName, false))
                    {
                        // For example, a stored 600 DPI with a printer that now reports 600 keeps
                        // that printer. If it reports 1200, the handle is deleted and a search
                        // begins for any printer at 600.
                        if ((int)PrinterUtil.GetDcDpi(dc).X == (int)_deserializedCreationDpi)
                        {
                            _creationGraphicsHolder = GraphicsHolder.FromDC(dc);
                            _creationDevice = MeasurementDeviceEnum.Printer;
                            _actualCreationDevice = MeasurementDeviceEnum.Printer;
                            _actualCreationPrinterName = _creationPrinterName;
                            return; // it is OK, we will use printer specified as creation device
                        }
                        C1.Util.Win.Win32.DeleteDC(dc);
                    }
                }

                // Searches all printers for one whose DPI equals the stored value. On success the
                // device is a printer even if the stored CreationDevice was Screen.
                PrinterUtil.FindPrinterDc(_deserializedCreationDpi, out hDC, out printerName);
                if (hDC != IntPtr.Zero)
                {
                    _creationGraphicsHolder = GraphicsHolder.FromDC(hDC);
                    _actualCreationDevice = MeasurementDeviceEnum.Printer;
                    _actualCreationPrinterName = printerName;
                    return; // it is OK, we found printer with correct resolution - ignore CreationDevice
                }

                // no printer - use creation device
                if (_creationDevice == MeasurementDeviceEnum.Screen)
                {
                    _creationGraphicsHolder = GraphicsHolder.FromScreen();
                    _actualCreationDevice = MeasurementDeviceEnum.Screen;
                    _actualCreationPrinterName = null;
                }
                else
                {
                    // The holder is still null at this point, so InitCreationGraphics runs in full
                    // and replaces the device and printer name with those of the shared
                    // measurement device.
                    InitCreationGraphics();
                }
            }
        }

        /// <summary>
        /// Applies creation properties that were set during design-time initialization, when the
        /// setters only stored values. It runs only if something was set and clears that flag as it
        /// starts.
        /// </summary>
        private void InitCreationGraphicsAfterDesignTimeDeserialization()
        {
            if (!_creationPropertiesChanged)
                return; // creation properties are not initialized - will initialize on demand
            _creationPropertiesChanged = false;

            if (_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
            }

            // A named printer is used only if it can be opened and passes CheckPrinterDc (bitblt
            // support, square DPI, at least 300). Otherwise the best available device is chosen.
            switch (_creationDevice)
            {
                case MeasurementDeviceEnum.Printer:
                    // try to use specified printer
                    if (!string.IsNullOrEmpty(_creationPrinterName))
                    {
                        IntPtr dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                        if (dc != IntPtr.Zero)
                        {
                            if (CheckPrinterDc(dc, _creationPrinterName, false))
                            {
                                _creationGraphicsHolder = GraphicsHolder.FromDC(dc);
                                _actualCreationDevice = MeasurementDeviceEnum.Printer;
                                _actualCreationPrinterName = _creationPrinterName;
                                return; // ok
                            }
                            C1.Util.Win.Win32.DeleteDC(dc);
                        }

                        // printer can't be used - select another printer or screen
                    }
                    SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
                    break;
                case MeasurementDeviceEnum.Screen:
                    _creationGraphicsHolder = GraphicsHolder.FromScreen();
                    _actualCreationDevice = MeasurementDeviceEnum.Screen;
                    _actualCreationPrinterName = null;
                    break;
            }
        }

        /// <summary>
        /// Asks PrinterUtil for the best printer, passing 300 as the DPI argument; the returned DPI
        /// is not used further. With no printer found, the screen is used and a warning may be
        /// shown. The warning appears only if showWarning is true and the user has not turned it
        /// off under c_RegKeyDisableNoPrintersWarning.
        /// </summary>
        static void SelectBestMeasurementDevice(bool showWarning, out MeasurementDeviceEnum measurementDevice, out string measurementPrinterName, out GraphicsHolder measurementGraphicsHolder)
        {
            float dpi;
            IntPtr dc;
            PrinterUtil.FindBestPrinter(300f, out dpi, out dc, out measurementPrinterName);
            if (string.IsNullOrEmpty(measurementPrinterName))
            {
                if (showWarning && !WarningForm.IsWarningDisabled(c_RegKeyDisableNoPrintersWarning))
                    WarningForm.ShowWarning(Strings.C1PrintDocument.NoPrintersWarning, c_RegKeyDisableNoPrintersWarning);
                measurementDevice = MeasurementDeviceEnum.Screen;
                measurementGraphicsHolder = GraphicsHolder.FromScreen();
            }
            else
            {
                measurementDevice = MeasurementDeviceEnum.Printer;
                measurementGraphicsHolder = GraphicsHolder.FromDC(dc);
            }
        }

        /// <summary>
        /// Accepts a printer handle for measurement only if it supports bitblt raster operations
        /// and has equal horizontal and vertical DPI of at least 300. For example, 600x600 passes,
        /// while 600x300 and 200x200 fail. A rejected handle is always deleted here, so the caller
        /// must not use it or delete it again.
        /// </summary>
        static bool CheckPrinterDc(IntPtr dc, string printerName, bool throwException)
        {
            if ((C1.Util.Win.Win32.GetDeviceCaps(dc, C1.Util.Win.Win32.RASTERCAPS) & C1.Util.Win.Win32.RC_BITBLT) == 0)
            {
                C1.Util.Win.Win32.DeleteDC(dc);
                if (throwException)
                    throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterCantBeUsedAsMeasurementDevice, printerName));
                else
                    return false;
            }

            PointF dpi = PrinterUtil.GetDcDpi(dc);
            if (dpi.X != dpi.Y || dpi.X < 300f)
            {
                C1.Util.Win.Win32.DeleteDC(dc);
                if (throwException)
                    throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterCantBeUsedAsMeasurementDevice, printerName));
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The setter replaces the holder without disposing the previous one, so whoever assigns
        /// here takes over the job of releasing the old holder.
        /// </summary>
        internal GraphicsHolder CreationGraphicsHolder
        {
            get { return _creationGraphicsHolder; }
            set { _creationGraphicsHolder = value; }
        }

        /// <summary>
        /// Sets both creation properties at once and applies them immediately. The helper it calls
        /// clears _creationPropertiesChanged again after building the graphics.
        /// </summary>
        internal void SetCreationDevice(MeasurementDeviceEnum creationDevice, string creationPrinterName)
        {
            _creationDevice = creationDevice;
            _creationPrinterName = creationPrinterName;
            _creationPropertiesChanged = true;
            InitCreationGraphicsAfterDesignTimeDeserialization();
        }
        #endregion

        #region Measurement
        /// <summary>
        /// Returns a new holder for the shared measurement device on every call, and the caller
        /// owns it and must dispose it. A printer that can no longer be opened gives a screen
        /// holder instead of an error.
        /// </summary>
        internal static GraphicsHolder CloneMeasurementGraphics()
        {
            EnsureMeasurementDeviceCreated();
            // All shared measurement state is guarded by a lock on the C1PrintDocument type.
            // Monitor locks are reentrant, so nested calls from EnsureMeasurementDeviceCreated do
            // not deadlock.
            lock (typeof(C1PrintDocument))
            {
                IntPtr printerDc;
                switch (s_MeasurementDevice)
                {
                    case MeasurementDeviceEnum.Printer:
                        printerDc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
                        if (printerDc == IntPtr.Zero)
                            return GraphicsHolder.FromScreen();
                        else
                            return GraphicsHolder.FromDC(printerDc);
                    case MeasurementDeviceEnum.Screen:
                        return GraphicsHolder.FromScreen();
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        static internal void InitMeasurementDevice()
        {
            // Rebuilds the shared measurement graphics from s_MeasurementDevice and
            // s_MeasurementPrinterName. Unlike the per-document paths, a named printer that cannot
            // be opened or fails CheckPrinterDc raises an exception here.
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                    s_MeasurementGraphicsHolder.Dispose();

                switch (s_MeasurementDevice)
                {
                    case MeasurementDeviceEnum.Printer:
                        if (string.IsNullOrEmpty(s_MeasurementPrinterName))
                        {
                            // The field is disposed above but not nulled, so the warning flag is
                            // true only when no holder existed before, that is on the first
                            // initialization.
                            SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
                        }
                        else
                        {
                            IntPtr dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
                            if (dc == IntPtr.Zero)
                                throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterIsInvalid, s_MeasurementPrinterName));

                            CheckPrinterDc(dc, s_MeasurementPrinterName, true);
                            s_MeasurementGraphicsHolder = GraphicsHolder.FromDC(dc);
                        }
                        break;
                    case MeasurementDeviceEnum.Screen:
                        s_MeasurementGraphicsHolder = GraphicsHolder.FromScreen();
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Creates the shared measurement device at most once. It returns at once when a holder
        /// already exists and otherwise delegates to the parameterless SelectBestMeasurementDevice
        /// overload under the same lock.
        /// </summary>
        internal static void EnsureMeasurementDeviceCreated()
        {
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                    return;
                SelectBestMeasurementDevice();
            }
        }


        /// <summary>
        /// Specifies the measurement device used with this document.
        /// </summary>
        /// <remarks>
        /// <para>Must be set before the report is generated.</para>
        /// <para>If this property is set to <see cref="MeasurementDeviceEnum.Printer"/> then
        /// C1.FenleVel will use the printer with the best resolution (but not less than 300 dpi).
        /// If no printer is installed or all printers have low resolution then C1.FenleVel will use
        /// screen device.</para>
        /// </remarks>
        [XmlIgnoreAttribute]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), RefreshProperties(RefreshProperties.All)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.CreationDevice", "Specifies the type of device used to provide reference graphics when generating the document.")]
        public MeasurementDeviceEnum CreationDevice
        {
            // Reading the property triggers lazy initialization, so a fresh document with no
            // printers installed reports Screen.
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                // During design-time initialization the value is only stored and marked as
                // changed. The graphics are built later by
                // InitCreationGraphicsAfterDesignTimeDeserialization.
                if (_designTimeInitializing)
                {
                    _creationDevice = value;
                    _creationPropertiesChanged = true;
                    return;
                }
                if (_creationDevice == value)
                    return;

                CheckCreationPropertyChange();

                // The new holder is fully built before the old one is disposed, so an invalid
                // printer throws and leaves the previous device and holder in place.
                EnsureMeasurementDeviceCreated();
                GraphicsHolder newCreationGraphicsHolder = null;

                switch (value)
                {
                    case MeasurementDeviceEnum.Printer:
                        if (string.IsNullOrEmpty(_creationPrinterName))
                        {
                            SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out newCreationGraphicsHolder);
                        }
                        else
                        {
                            // A named printer is only checked for whether it can be opened. It
                            // does not go through CheckPrinterDc's DPI and bitblt rules, and an
                            // unknown name throws instead of falling back.
                            IntPtr dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                            if (dc == IntPtr.Zero)
                                throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterIsInvalid, _creationPrinterName));
                            newCreationGraphicsHolder = GraphicsHolder.FromDC(dc);
                        }
                        break;
                    case MeasurementDeviceEnum.Screen:
                        newCreationGraphicsHolder = GraphicsHolder.FromScreen();
                        _actualCreationDevice = MeasurementDeviceEnum.Screen;
                        _actualCreationPrinterName = null;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }

                // The old holder is released only after the new one is ready, and the
                // explicit-setting flag makes the choice persist through
                // ShouldSerializeCreationDevice.
                if (_creationGraphicsHolder != null)
                    _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = newCreationGraphicsHolder;
                _creationDevice = value;
                _creationPropertiesChanged = true;
            }
        }

        /// <summary>
        /// Specifies the printer used when <see cref="CreationDevice">CreationDevice</see> is set to <b>Printer</b>.
        /// </summary>
        /// <remarks>
        /// <para>Must be set before the report is generated.</para>
        /// <para>If this property is not set ("empty") and <see cref="CreationDevice">CreationDevice</see> is <b>Printer</b>
        /// then C1.FenleVel will use the printer with the best resolution (but not less than 300 dpi). If no printer is installed or all
        /// printers have low resolution then C1.FenleVel will use screen device.</para>
        /// </remarks>
        [XmlIgnoreAttribute]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), RefreshProperties(RefreshProperties.All)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.CreationPrinterName", "Specifies the name of the printer used to provide reference graphics when generating the document.")]
        public string CreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _creationPrinterName;
            }
            set
            {
                // As with CreationDevice, design-time initialization only records the name and
                // defers the graphics work.
                if (_designTimeInitializing)
                {
                    _creationPrinterName = value;
                    _creationPropertiesChanged = true;
                    return;
                }
                if (_creationPrinterName == value)
                    return;

                CheckCreationPropertyChange();

                EnsureMeasurementDeviceCreated();
                // The holder is rebuilt only when the document measures with a printer. An empty
                // name selects the best available device, and an unknown name throws before any
                // state changes.
                if (_creationDevice == MeasurementDeviceEnum.Printer)
                {
                    GraphicsHolder newCreationGraphicsHolder = null;
                    if (string.IsNullOrEmpty(value))
                    {
                        SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out newCreationGraphicsHolder);
                    }
                    else
                    {
                        IntPtr dc = PrinterUtil.CreatePrinterIC(value);
                        if (dc == IntPtr.Zero)
                            throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterIsInvalid, value));
                        newCreationGraphicsHolder = GraphicsHolder.FromDC(dc);
                    }
                    if (_creationGraphicsHolder != null)
                        _creationGraphicsHolder.Dispose();
                    _creationGraphicsHolder = newCreationGraphicsHolder;
                }
                else // check printer
                {
                    // When the device is not a printer, the name is only checked for whether it
                    // can be opened, and the test handle is deleted at once. The stored name takes
                    // effect if the device is later switched to Printer.
                    IntPtr dc = PrinterUtil.CreatePrinterIC(value);
                    if (dc == IntPtr.Zero)
                        throw new Exception(string.Format(Strings.C1PrintDocument.Errors.PrinterIsInvalid, value));
                    C1.Util.Win.Win32.DeleteDC(dc);
                }
                // The name is committed only after every check has passed, and it is marked for
                // persistence.
                _creationPrinterName = value;
                _creationPropertiesChanged = true;
            }
        }
        #endregion
    }
}
