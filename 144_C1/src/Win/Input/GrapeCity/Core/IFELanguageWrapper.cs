/*
 * Wraps the Windows IFELanguage COM interface of the Japanese IME to get conversion capabilities,
 * conversion candidates and per-word breakdowns of a string. Each public call creates a fresh COM
 * object through CreateIFELan, opens it, reads results, closes it and releases it, so no COM
 * object is kept between calls. The static constructor initializes COM once for the type and
 * undoes it when the application exits. The conversion, reconversion and reverse-conversion
 * helpers differ only in their request and mode flags. All three feed GetSentenceDescriptorList,
 * which decodes each native MORRSLT result into SentenceDescriptor and WordDescriptor objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Win.Input.GrapeCity.Platform;
using C1.Win.Input.GrapeCity.Views;

namespace C1.Win.Input.GrapeCity.Core
{
	internal class IFELanguageWrapper
	{
		/// <summary>
		/// Interface ID passed to CoCreateInstance; the pointer it returns is wrapped as
		/// IFELanguage.
		/// </summary>
		private const string IID_IFELANGUAGE = "019F7152-E6DB-11d0-83C3-00C04FDDB82E";

		/// <summary>
		/// Runs before the type is first used, on the thread that first touches it. The matching
		/// CoUninitialize is hooked to Application.ApplicationExit instead of running after each
		/// call.
		/// </summary>
		static IFELanguageWrapper()
		{
			UnsafeNativeMethods.CoInitialize(IntPtr.Zero);
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
		}

		static void Application_ApplicationExit(object sender, EventArgs e)
		{
			UnsafeNativeMethods.CoUninitialize();
		}

		/// <summary>
		/// Resolves the ProgID or CLSID string in imeMode to a class ID and creates the object with
		/// the IFELanguage interface. Returns null when CoCreateInstance gives a nonzero HRESULT or
		/// any step throws, and callers treat null as no IME, returning -1 or an empty result.
		/// </summary>
		private IFELanguage CreateIFELan(string imeMode)
		{
			Guid rclsid = new Guid();
			IFELanguage ifeLanguage = null;
			try
			{
				C1.Win.Input.GrapeCity.Platform.UnsafeNativeMethods.CLSIDFromString(imeMode, ref rclsid);
				IntPtr pUnkOuter;
				if (C1.Win.Input.GrapeCity.Platform.UnsafeNativeMethods.CoCreateInstance(rclsid, null, NativeMethods.CLSCTX.CLSCTX_SERVER, new Guid(IID_IFELANGUAGE), out pUnkOuter) == 0)
				{
					ifeLanguage = (Marshal.GetObjectForIUnknown(pUnkOuter) as IFELanguage);
					// The runtime callable wrapper from GetObjectForIUnknown holds its own
					// reference, so the raw pointer from CoCreateInstance is released here to keep
					// the count balanced.
					Marshal.Release(pUnkOuter);
				}
			}
			catch (Exception)
			{
			}
			return ifeLanguage;
		}

		/// <summary>
		/// Returns -1 when the IME object cannot be created. Otherwise it returns the capability
		/// flags reported between Open and Close.
		/// </summary>
		public int GetConversionModeCaps(string imeMode)
		{
			IFELanguage ifelanguage = this.CreateIFELan(imeMode);
			int result = -1;
			if (ifelanguage != null)
			{
				try
				{
					ifelanguage.Open();
					ifelanguage.GetConversionModeCaps(out result);
					ifelanguage.Close();
				}
				finally
				{
					// Releases the wrapper even if Open or the query throws.
					Marshal.ReleaseComObject(ifelanguage);
				}
			}
			return result;
		}
		/// <summary>
		/// Collects only the output text of each candidate. Unlike GetSentenceDescriptorList, it
		/// ignores readings and word data.
		/// </summary>
		public string[] GetConversionList(string imeMode, NativeMethods.FELANG_REQUEST request, NativeMethods.FELANG_CMODE mode, string strInput)
		{
			List<string> list = new List<string>();
			IFELanguage ifelanguage = this.CreateIFELan(imeMode);
			if (ifelanguage != null)
			{
				try
				{
					ifelanguage.Open();
					IntPtr ptr;
					IntPtr bstr = Marshal.StringToBSTR(strInput);
					// The first call passes the input BSTR and its length. Later calls pass zero
					// length and no input to fetch the next result, and the loop ends at the first
					// nonzero HRESULT.
					for (int hresult = ifelanguage.GetJMorphResult((int)request, (int)mode, strInput.Length, bstr, IntPtr.Zero, out ptr); hresult == 0; hresult = ifelanguage.GetJMorphResult((int)request, (int)mode, 0, IntPtr.Zero, IntPtr.Zero, out ptr))
					{
						NativeMethods.MORRSLT structure = (NativeMethods.MORRSLT)Marshal.PtrToStructure(ptr, typeof(NativeMethods.MORRSLT));
						// cchOutput cuts each candidate to its own characters instead of relying
						// on a terminator in the output buffer.
						list.Add(Marshal.PtrToStringAuto(structure.pwchOutput).Substring(0, (int)structure.cchOutput));
						// Each result block is freed before the next call overwrites ptr.
						Marshal.FreeCoTaskMem(ptr);
						ptr = IntPtr.Zero;
					}
					Marshal.FreeBSTR(bstr);
					ifelanguage.Close();
				}
				finally
				{
					Marshal.ReleaseComObject(ifelanguage);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Takes the first entry of the best-first list, or null when the IME yields nothing.
		/// </summary>
		public SentenceDescriptor GetReversionSentenceDescriptor(string strInput)
		{
			IList<SentenceDescriptor> reversionSentenceDescriptorList = this.GetReversionSentenceDescriptorList(strInput, true);
			if (reversionSentenceDescriptorList != null && reversionSentenceDescriptorList.Count > 0)
			{
				return reversionSentenceDescriptorList[0];
			}
			return null;
		}
		public IList<SentenceDescriptor> GetReversionSentenceDescriptorList(string strInput)
		{
			return this.GetReversionSentenceDescriptorList(strInput, false);
		}
		/// <summary>
		/// Requests reverse conversion without pruning, then swaps reading and output on every
		/// sentence and word. After the swap, ReadingString holds the IME's output and OutputString
		/// holds its reading.
		/// </summary>
		public IList<SentenceDescriptor> GetReversionSentenceDescriptorList(string strInput, bool bestFirst)
		{
			string imeMode = "MSIME.Japan";
			NativeMethods.FELANG_REQUEST request = NativeMethods.FELANG_REQUEST.FELANG_REQ_REV;
			NativeMethods.FELANG_CMODE fELANG_CMODE = NativeMethods.FELANG_CMODE.FELANG_CMODE_NOPRUNING | NativeMethods.FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND;
			if (bestFirst)
			{
				fELANG_CMODE |= NativeMethods.FELANG_CMODE.FELANG_CMODE_BESTFIRST;
			}
			IList<SentenceDescriptor> sentenceDescriptorList = this.GetSentenceDescriptorList(imeMode, request, fELANG_CMODE, strInput);
			if (sentenceDescriptorList != null)
			{
				foreach (SentenceDescriptor sentenceDescriptor in sentenceDescriptorList)
				{
					string readingString = sentenceDescriptor.ReadingString;
					sentenceDescriptor.ReadingString = sentenceDescriptor.OutputString;
					sentenceDescriptor.OutputString = readingString;
					foreach (WordDescriptor wordDescriptor in sentenceDescriptor.Words)
					{
						string readingString2 = wordDescriptor.ReadingString;
						wordDescriptor.ReadingString = wordDescriptor.OutputString;
						wordDescriptor.OutputString = readingString2;
					}
				}
			}
			return sentenceDescriptorList;
		}

		public SentenceDescriptor GetConversionSentenceDescriptor(string strInput)
		{
			IList<SentenceDescriptor> conversionSentenceDescriptorList = this.GetConversionSentenceDescriptorList(strInput, true);
			if (conversionSentenceDescriptorList != null && conversionSentenceDescriptorList.Count > 0)
			{
				return conversionSentenceDescriptorList[0];
			}
			return null;
		}
		public IList<SentenceDescriptor> GetConversionSentenceDescriptorList(string strInput)
		{
			return this.GetConversionSentenceDescriptorList(strInput, false);
		}
		/// <summary>
		/// Private overload; only GetConversionSentenceDescriptor sets the best-first flag.
		/// </summary>
		private IList<SentenceDescriptor> GetConversionSentenceDescriptorList(string strInput, bool bestFirst)
		{
			string imeMode = "MSIME.Japan";
			NativeMethods.FELANG_REQUEST request = NativeMethods.FELANG_REQUEST.FELANG_REQ_CONV;
			NativeMethods.FELANG_CMODE fELANG_CMODE = NativeMethods.FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND;
			if (bestFirst)
			{
				fELANG_CMODE |= NativeMethods.FELANG_CMODE.FELANG_CMODE_BESTFIRST;
			}
			return this.GetSentenceDescriptorList(imeMode, request, fELANG_CMODE, strInput);
		}

		public SentenceDescriptor GetReconversionSentenceDescriptor(string strInput)
		{
			IList<SentenceDescriptor> reconversionSentenceDescriptorList = this.GetReconversionSentenceDescriptorList(strInput, true);
			if (reconversionSentenceDescriptorList != null && reconversionSentenceDescriptorList.Count > 0)
			{
				return reconversionSentenceDescriptorList[0];
			}
			return null;
		}
		public IList<SentenceDescriptor> GetReconversionSentenceDescriptorList(string strInput)
		{
			return this.GetReconversionSentenceDescriptorList(strInput, false);
		}
		private IList<SentenceDescriptor> GetReconversionSentenceDescriptorList(string strInput, bool bestFirst)
		{
			string imeMode = "MSIME.Japan";
			NativeMethods.FELANG_REQUEST request = NativeMethods.FELANG_REQUEST.FELANG_REQ_RECONV;
			NativeMethods.FELANG_CMODE fELANG_CMODE = NativeMethods.FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND;
			if (bestFirst)
			{
				fELANG_CMODE |= NativeMethods.FELANG_CMODE.FELANG_CMODE_BESTFIRST;
			}
			return this.GetSentenceDescriptorList(imeMode, request, fELANG_CMODE, strInput);
		}

		/// <summary>
		/// Decodes each MORRSLT result into a SentenceDescriptor whose Words come from its WDD
		/// array. Returns an empty list when the IME object cannot be created.
		/// </summary>
		public IList<SentenceDescriptor> GetSentenceDescriptorList(string imeMode, NativeMethods.FELANG_REQUEST request, NativeMethods.FELANG_CMODE mode, string strInput)
		{
			List<SentenceDescriptor> list = new List<SentenceDescriptor>();
			IFELanguage ifelanguage = this.CreateIFELan(imeMode);
			if (ifelanguage != null)
			{
				try
				{
					ifelanguage.Open();
					IntPtr ptr;
					IntPtr bstr = Marshal.StringToBSTR(strInput);
					for (int hresult = ifelanguage.GetJMorphResult((int)request, (int)mode, strInput.Length, bstr, IntPtr.Zero, out ptr); hresult == 0; hresult = ifelanguage.GetJMorphResult((int)request, (int)mode, 0, IntPtr.Zero, IntPtr.Zero, out ptr))
					{
						NativeMethods.MORRSLT morrslt = (NativeMethods.MORRSLT)Marshal.PtrToStructure(ptr, typeof(NativeMethods.MORRSLT));
						string text = Marshal.PtrToStringAuto(morrslt.pwchOutput).Substring(0, (int)morrslt.cchOutput);
						string text2 = Marshal.PtrToStringAuto(morrslt.pUnionReadingString).Substring(0, (int)morrslt.pUnionReadingStringLength);
						// WDD entries lie back to back from pWDD, so entry i is read at pWDD plus
						// i times the struct size.
						NativeMethods.WDD[] array = new NativeMethods.WDD[(int)morrslt.cWDD];
						int num = Marshal.SizeOf(typeof(NativeMethods.WDD));
						for (int i = 0; i < (int)morrslt.cWDD; i++)
						{
							IntPtr ptr2 = new IntPtr(morrslt.pWDD.ToInt64() + (long)(i * num));
							array[i] = (NativeMethods.WDD)Marshal.PtrToStructure(ptr2, typeof(NativeMethods.WDD));
						}
						// Reads one 16-bit input index per reading character from pchInputPos. The
						// code treats -1 as a position that starts no new input segment.
						short[] array2 = new short[text2.Length];
						for (int j = 0; j < text2.Length; j++)
						{
							array2[j] = Marshal.ReadInt16(morrslt.pchInputPos, j * 2);
						}
						// Maps each reading position that starts a segment to the input text it
						// came from; other positions stay null. For input "abc" and positions [0,
						// -1, 2], entry 0 gets "ab", entry 1 stays null, and entry 2 gets "c"
						// after the loop.
						string[] array3 = new string[text2.Length];
						int num2 = 0;
						for (int k = 1; k < array3.Length; k++)
						{
							if (array2[k] != -1)
							{
								int startIndex = (int)array2[num2];
								int length = (int)array2[k] - startIndex;
								array3[num2] = strInput.Substring(startIndex, length);
								num2 = k;
							}
						}
						// The last segment runs to the end of the input, so it is filled after the
						// loop.
						array3[num2] = strInput.Substring((int)array2[num2]);
						// Frees the result block only after every pointer inside it has been read.
						Marshal.FreeCoTaskMem(ptr);
						SentenceDescriptor sentenceDescriptor = new SentenceDescriptor();
						sentenceDescriptor.OutputString = text;
						sentenceDescriptor.ReadingString = text2;
						sentenceDescriptor.InputString = strInput;
						foreach (NativeMethods.WDD wdd in array)
						{
							string text3 = text.Substring((int)wdd.wDispPos, (int)wdd.cchDisp);
							string text4 = text2.Substring((int)wdd.wReadPos, (int)wdd.cchRead);
							StringBuilder stringBuilder = new StringBuilder();
							// Rebuilds the word's input text by joining the segments under its
							// reading span. Null entries append nothing, so a word over reading
							// positions 0 to 2 in the example above gets "abc".
							for (int l = 0; l < (int)wdd.cchRead; l++)
							{
								stringBuilder.Append(array3[(int)wdd.wReadPos + l]);
							}
							WordDescriptor item = new WordDescriptor
							{
								OutputString = text3,
								ReadingString = text4,
								InputString = stringBuilder.ToString()
							};
							sentenceDescriptor.Words.Add(item);
						}
						list.Add(sentenceDescriptor);
						ptr = IntPtr.Zero;
					}
					Marshal.FreeBSTR(bstr);
					ifelanguage.Close();
				}
				finally
				{
					Marshal.ReleaseComObject(ifelanguage);
				}
			}
			return list;
		}
	}
}
