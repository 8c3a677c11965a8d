/*
 * Holds a settable resource manager, the current UI culture, and fixed English error messages
 * returned as literals rather than looked up in resources.
 */
using System.Windows;
using System.Globalization;
using System.Resources;

namespace BELVIVAN.Word.Objects
{
    static class Strings
    {
        /// <summary>
        /// Shared by all callers and null until something assigns it.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        public static CultureInfo UICulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        public static class Errors
        {
            public static string NoSelectedShape
            {
                get { return "No selected shape."; }
            }
            public static string BeziersRequires
            {
                // 3n+1 means one start point plus three points per curve; two curves need 7
                // points.
                get { return "DrawBeziers requires a vector with 3n+1 points (n>=1)."; }
            }
            public static string IncorrectRtf
            {
                get { return "Incorrect format of RTF (Word RTF) file (*.rtf)."; }
            }
            public static string IncorrectXml
            {
                get { return "Incorrect format of Word XML file (*.xml)."; }
            }
            public static string IncorrectDocx
            {
                get { return "Incorrect format of Word Open XML file (*.docx)."; }
            }
            public static string RequiredCanvas
            {
                get { return "Required a RTF drawing canvas object for the owner."; }
            }
            public static string RequiredShape
            {
                get { return "Required a RTF shape object."; }
            }
            public static string ExistShape
            {
                get { return "The drawing shape is already a member of this collection."; }
            }
        }
    }
}
