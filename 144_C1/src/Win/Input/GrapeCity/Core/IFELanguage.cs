/*
 * Imports a COM interface by GUID as IUnknown-based, so the method order here must match the
 * native vtable.
 */
namespace C1.Win.Input.GrapeCity.Core
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        Guid("019F7152-E6DB-11d0-83C3-00C04FDDB82E")]
    internal interface IFELanguage
    {
        int Open();
        int Close();
        /// <summary>
        /// PreserveSig makes this method return its HRESULT as int; the other methods throw when
        /// the native call fails.
        /// </summary>
        [PreserveSig]
        int GetJMorphResult(int dwRequest,
            int dwCMode, int cwchInput, IntPtr pwchInput,
            IntPtr pfCInfo, out IntPtr ppResult);
        int GetConversionModeCaps(out int caps);
        int GetPhonetic([MarshalAs(UnmanagedType.BStr)]string str, int start,
                    int length, [MarshalAs(UnmanagedType.BStr)]out string phonetic);
        int GetConversion([MarshalAs(UnmanagedType.BStr)] string str, int start,
                    int length, [MarshalAs(UnmanagedType.BStr)] out string result);
    }
}
