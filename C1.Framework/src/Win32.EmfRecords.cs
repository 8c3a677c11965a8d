// The EMF records the preview's page map (026's src/FenleVel/EmfPageMap.cs) reads while a page metafile is enumerated.
// They are laid out as GDI+'s metafile enumeration hands a record over: the record's data after its
// type and size (the EMR header), so each starts with the record's first own field.
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>EMR_SETTEXTALIGN: the text alignment flags (TA_*).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMRSETTEXTALIGN
        {
            public uint iMode;
        }

        /// <summary>EMR_SELECTOBJECT: the handle (index in the metafile's object table) of the object selected.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMRSELECTOBJECT
        {
            public uint ihObject;
        }

        /// <summary>EMR_DELETEOBJECT: the handle of the object deleted.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMRDELETEOBJECT
        {
            public uint ihObject;
        }

        /// <summary>LOGFONTW as a blittable structure (the face name a fixed buffer), read in place from a record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public unsafe struct LOGFONT_UNMANAGED
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            public fixed char lfFaceName[32];

            /// <summary>The face name (up to its terminating zero).</summary>
            public string FaceName
            {
                get
                {
                    fixed (char* name = lfFaceName)
                    {
                        int length = 0;
                        while (length < 32 && name[length] != '\0')
                            length++;
                        return new string(name, 0, length);
                    }
                }
            }
        }

        /// <summary>The start of EXTLOGFONTW (or ENUMLOGFONTEXDV) an EMR_EXTCREATEFONTINDIRECTW holds: its LOGFONTW.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EXTLOGFONTW_UNMANAGED
        {
            public LOGFONT_UNMANAGED elfLogFont;
        }

        /// <summary>EMR_EXTCREATEFONTINDIRECTW: the font's handle and its logical font.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMREXTCREATEFONTINDIRECT_UNMANAGED
        {
            public uint ihFont;
            public EXTLOGFONTW_UNMANAGED elfw;
        }
    }
}
