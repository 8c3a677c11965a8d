/*
 * Gathers small helpers for the viewer: colour and byte-array utilities, a designer serialization
 * check, page-setup and locale helpers built on System.Drawing.Printing and the Win32 locale API,
 * an internal exception type, and two type converters that show a short type name in a property
 * grid. The print helpers copy page settings onto a new PrintDocument bound to the same printer,
 * and adjust a PageSetupDialog's paper size and margins before showing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.FlexViewer
{
    // Implements:
    // - functional components: helper classes and utilities used throughout the FlexViewer
    #region nested types

    static class Util
    {
        /// <summary>
        /// Win32 constants passed to GetLocaleInfo: the user's default locale and the
        /// measurement-system query.
        /// </summary>
        private const uint LOCALE_USER_DEFAULT = 0x400;
        private const uint LOCALE_IMEASURE = 0xD;

        #region utilities       

        internal static Color MakeOpaque(Color color)
        {
            // Keeps the RGB channels and forces alpha to 255; a half-transparent red becomes solid
            // red.
            if (color.A < 255)
                return Color.FromArgb(255, color);
            return color;
        }

        internal static bool ShouldSerializeObject(object obj)
        {
            // True as soon as any property not marked Hidden reports a value worth serializing; an
            // object with none returns false.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
            {
                if (pd.SerializationVisibility != System.ComponentModel.DesignerSerializationVisibility.Hidden && pd.ShouldSerializeValue(obj))
                    return true;
            }
            return false;
        }

        internal static bool SameSignature(byte[] arr, byte[] src)
        {
            // Arrays of different lengths never match. Otherwise bytes are compared in groups of
            // eight, and the first mismatch returns false.
            if (arr.Length != src.Length)
                return false;
            for (int i = 0; i < arr.Length; i += 8)
            {
                if (arr[i] != src[i] || arr[i + 1] != src[i + 1] || arr[i + 2] != src[i + 2] || arr[i + 3] != src[i + 3] ||
                    arr[i + 4] != src[i + 4] || arr[i + 5] != src[i + 5] || arr[i + 6] != src[i + 6] || arr[i + 7] != src[i + 7])
                    return false;
            }
            return true;
        }

        #endregion

        #region Fake PageSettingsPrintDocument control

        internal static PrintDocument MakePageSettingsPrintDocument(
            PageSettings pageSettings, PrinterSettings printerSettings)
        {
            PrintDocument result = new PrintDocument();
            // Printer identity and device mode are copied as native handles so the new document
            // targets the same printer and driver settings.
            result.PrinterSettings.SetHdevnames(printerSettings.GetHdevnames());
            result.PrinterSettings.SetHdevmode(printerSettings.GetHdevmode());

            // Assign page settings from the source
            result.DefaultPageSettings.Color = pageSettings.Color;
            result.DefaultPageSettings.Landscape = pageSettings.Landscape;
            result.DefaultPageSettings.Margins.Left = pageSettings.Margins.Left;
            result.DefaultPageSettings.Margins.Right = pageSettings.Margins.Right;
            result.DefaultPageSettings.Margins.Top = pageSettings.Margins.Top;
            result.DefaultPageSettings.Margins.Bottom = pageSettings.Margins.Bottom;

            PaperSource paperSource = null;
            // Custom paper sources are matched by RawKind because several sources can share the
            // Custom kind; others are matched by Kind alone.
            if (pageSettings.PaperSource.Kind == PaperSourceKind.Custom)
            {
                foreach (PaperSource candidate in result.PrinterSettings.PaperSources)
                {
                    if (candidate.Kind == PaperSourceKind.Custom && candidate.RawKind == pageSettings.PaperSource.RawKind)
                    {
                        paperSource = candidate;
                        break;
                    }
                }
            }

            else
            {
                foreach (PaperSource candidate in result.PrinterSettings.PaperSources)
                {
                    if (candidate.Kind == pageSettings.PaperSource.Kind)
                    {
                        paperSource = candidate;
                        break;
                    }
                }
            }
            if (paperSource == null)
            {
                // When the printer lists no matching source, a new PaperSource with the source's
                // name and raw kind is used.
                paperSource = new PaperSource();
                paperSource.SourceName = pageSettings.PaperSource.SourceName;
                paperSource.RawKind = pageSettings.PaperSource.RawKind;
            }
            result.DefaultPageSettings.PaperSource = paperSource;

            // A custom resolution is copied value by value; otherwise the printer's own entry of
            // the same kind is used, if one exists.
            if (pageSettings.PrinterResolution != null && pageSettings.PrinterResolution.Kind == PrinterResolutionKind.Custom)
            {
                PrinterResolution printerResolution = new PrinterResolution();
                printerResolution.Kind = pageSettings.PrinterResolution.Kind;
                printerResolution.X = pageSettings.PrinterResolution.X;
                printerResolution.Y = pageSettings.PrinterResolution.Y;
                result.DefaultPageSettings.PrinterResolution = printerResolution;
            }
            else
            {
                foreach (PrinterResolution candidate in result.PrinterSettings.PrinterResolutions)
                {
                    if (candidate.Kind == pageSettings.PrinterResolution.Kind)
                    {
                        result.DefaultPageSettings.PrinterResolution = candidate; break;

                    }
                }
            }

            foreach (PaperSize candidate in result.PrinterSettings.PaperSizes)
            {
                // The paper size is assigned only when the printer lists that kind and the current
                // default differs from it.
                if (candidate.Kind == pageSettings.PaperSize.Kind && result.DefaultPageSettings.PaperSize.Kind != pageSettings.PaperSize.Kind)
                {
                    result.DefaultPageSettings.PaperSize = pageSettings.PaperSize; break;
                }
            }

            return result;
        }

        internal static DialogResult ShowPageSetupDialog(PageSetupDialog dialog, Form ownerForm)
        {

            PaperSize paperSize = dialog.PageSettings.PaperSize;
            // A custom size whose dimensions equal a standard size the printer lists is replaced
            // by that standard entry.
            if (paperSize.Kind == PaperKind.Custom)
            {
                foreach (PaperSize candidate in dialog.PrinterSettings.PaperSizes)
                {
                    if (candidate.Kind != PaperKind.Custom && paperSize.Width == candidate.Width && paperSize.Height == candidate.Height)
                    {
                        dialog.PageSettings.PaperSize = candidate; break;
                    }
                }
            }


            if (IsCurrentLocaleMetric())
            {
                var m = dialog.PageSettings.Margins;
                // In a metric locale, margins go from hundredths of an inch to tenths of a
                // millimetre: 100 (one inch) becomes 254.
                m.Left = (int)Math.Round(m.Left / 100f * 254f);
                m.Top = (int)Math.Round(m.Top / 100f * 254f);
                m.Right = (int)Math.Round(m.Right / 100f * 254f);
                m.Bottom = (int)Math.Round(m.Bottom / 100f * 254f);
            }

            return dialog.ShowDialog(ownerForm);
        }

        internal static bool IsCurrentLocaleMetric()
        {
            // LOCALE_IMEASURE returns "0" for metric and "1" for the U.S. system.
            return GetLocaleInfo(LOCALE_USER_DEFAULT, LOCALE_IMEASURE)[0] == '0';
        }

        internal static unsafe string GetLocaleInfo(uint Locale, uint LCType)
        {
            // The first call, with no buffer, returns the required length including the
            // terminating null; the second fills the buffer.
            var size = Win32.GetLocaleInfoUnsafe(Locale, LCType, null, 0);
            if (size > 0)
            {
                var buffer = new char[size];
                fixed (char* dataPtr = buffer)
                {
                    size = Win32.GetLocaleInfoUnsafe(Locale, LCType, dataPtr, size);
                }
                if (size > 0)
                {
                    var result = new string(buffer);
                    // Trailing nulls are removed. A failed call or an empty value yields
                    // string.Empty.
                    result = result.TrimEnd('\0');
                    return result.Length == 0 ? string.Empty : result;
                }
            }
            return string.Empty;
        }
        #endregion
    }

    // exception type for internal exceptions (implementation bugs)
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class FlexViewerException : Exception
    {
        /// <summary>
        /// Thrown for internal errors only; carries the message text alone.
        /// </summary>
        public FlexViewerException(string text) : base(text)
        {
        }
    }

    // Converter that shows a simple type name instead of the long "full type name"
    // generic for use with SimpleType subobject
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == null) throw new ArgumentNullException("destinationType");
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                var name = value.GetType().ToString();
                // Keeps only the part after the last dot, so "C1.Win.FlexViewer.Foo" shows as
                // "Foo"; a name with no dot is returned whole.
                return name.Substring(name.LastIndexOf('.') + 1);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class UnsortedExpandableConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var pdc = TypeDescriptor.GetProperties(value, attributes);
            var n = pdc.Count;
            var names = new string[n];
            for (int i = 0; i < n; i++)
                names[i] = pdc[i].Name;
            // Sorting by the names in their current order keeps the order TypeDescriptor returned
            // instead of the default alphabetical order.
            return pdc.Sort(names);     // unsorted!
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Reporting support is what makes a property grid show the object as expandable.
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == null) throw new ArgumentNullException("destinationType");
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                var name = value.GetType().ToString();
                // Same short-name display as GenericExpandableConverter.
                return name.Substring(name.LastIndexOf('.') + 1);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    #endregion
}
