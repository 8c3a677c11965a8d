/*
 * Registers fonts embedded in a document with GDI for the current process. InstallGdiFont keys
 * each font by name, bold and italic. It skips identical repeats and fonts the system already has
 * in that style, and installs the rest from a temporary file or from memory, depending on the
 * platform. Installed fonts are kept under a lock in a static dictionary, which keeps their
 * GdiFont records alive; disposing or finalizing a record uninstalls its font.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using C1.FenleVel.Forms;
using C1.FenleVel.Localization;
using C1.Util;
using C1.Util.Win;
using C1.Win.Localization;

namespace C1.FenleVel.FontProcessing
{
    internal static class FontInstalling
	{
        /// <summary>
        /// Records how one font was installed so Dispose can undo it; either the memory handle or
        /// the temp file path is set, not both.
        /// </summary>
        private class GdiFont : IDisposable
		{
			public FontKey FontKey;
			/// <summary>
			/// Kept so a later font with the same key can be checked for identical bytes.
			/// </summary>
			public byte[] FontData;
            public IntPtr FontHandle;
			public string FontFileName;

			~GdiFont()
			{
				Dispose();
			}

			public void Dispose()
			{
                if (FontHandle != IntPtr.Zero)
				{
                    Win32.RemoveFontMemResourceEx(FontHandle);
                    FontHandle = IntPtr.Zero;
				}
				if (FontFileName != null)
				{
					Win32.RemoveFontResource(FontFileName);
					File.Delete(FontFileName);
					FontFileName = null;
				}
				GC.SuppressFinalize(this);
			}
		}

        private static Dictionary<FontKey, GdiFont> s_GdiFonts;

		public static unsafe void InstallGdiFont(EmbeddedFont embeddedFont)
		{
			lock (typeof(FontInstalling))
			{
                if (s_GdiFonts == null)
                {
                    s_GdiFonts = new Dictionary<FontKey, GdiFont>();
                }
                FontKey key = new FontKey(embeddedFont.FontName, embeddedFont.Bold, embeddedFont.Italic);
                GdiFont gdiFont;
				if (s_GdiFonts.TryGetValue(key, out gdiFont))
				{
					// check if font already installed
					if (gdiFont.FontData.Length == embeddedFont.FontData.Length)
					{
						int i;
						// Byte-by-byte comparison that stops at the first mismatch, leaving i
						// below the length.
						for (i = 0; i < gdiFont.FontData.Length && gdiFont.FontData[i] == embeddedFont.FontData[i]; i++)
						{
						}
						if (i >= gdiFont.FontData.Length)
						{
							return;
						}
					}
					// Same name and style but different bytes: the new font is not installed, and
					// the user is warned unless the warning is switched off under the given
					// registry subkey.
					WarningForm.ShowWarning(string.Format(Strings.EmbeddedFont.Errors.DuplicateFontNameWarning, embeddedFont.FontName), 
						"Software\\VelteNor\\C1PrintDocument\\DisableDuplicateFontWarning");
				}
				else
				{
                    // check whether the font is already installed in the sytem
                    using (InstalledFontCollection fonts = new InstalledFontCollection())
                    {
                        foreach (System.Drawing.FontFamily family in fonts.Families)
                        {
                            // The system's font is used instead of the embedded one. No entry is
                            // recorded, so this scan repeats on every call for that key.
                            if (family.Name == embeddedFont.FontName && family.IsStyleAvailable(embeddedFont.Style))
                            {
                                // don't install the font
                                return;
                            }
                        }
                    }

                    // Platforms before Windows NT take the file path: the bytes go to a temporary
                    // file that AddFontResource loads, and Dispose later removes the resource and
                    // deletes the file.
                    if ((int)Environment.OSVersion.Platform < (int)PlatformID.Win32NT)
                    {
                        var fontFileName = Path.GetTempFileName();
                        using (FileStream stream = new FileStream(fontFileName, FileMode.Create, FileAccess.Write))
                        {
                            stream.Write(embeddedFont.FontData, 0, embeddedFont.FontData.Length);
                        }
                        Win32.AddFontResource(fontFileName);

                        gdiFont = new GdiFont();
                        gdiFont.FontData = embeddedFont.FontData;
                        gdiFont.FontKey = key;
                        gdiFont.FontHandle = IntPtr.Zero;
                        gdiFont.FontFileName = fontFileName;
                        s_GdiFonts.Add(key, gdiFont);
                    }
                    else
                    {
                        int ignored = 0;
                        IntPtr retval;
                        // fixed pins the array so the garbage collector cannot move it while GDI
                        // reads the bytes.
                        fixed (byte* ptr = embeddedFont.FontData)
                        {
                            retval = Win32.AddFontMemResourceEx(new IntPtr(ptr), embeddedFont.FontData.Length, IntPtr.Zero, ref ignored);
                        }

                        gdiFont = new GdiFont();
                        gdiFont.FontData = embeddedFont.FontData;
                        gdiFont.FontKey = key;
                        // A zero return is stored as well, and Dispose then skips the removal.
                        gdiFont.FontHandle = retval;
                        gdiFont.FontFileName = null;
                        s_GdiFonts.Add(key, gdiFont);
                    }					
                }
			}
		}
	}
}
