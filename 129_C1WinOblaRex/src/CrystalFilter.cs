using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using C1.Win.FlexReport;
using CrystalDecisions.CrystalReports.Engine;

namespace C1.Win.OblaRex
{
	/// <summary>
	/// Provides methods for converting Crystal Reports to C1FlexReport format.
	/// </summary>
	public class CrystalFilter : MarshalByRefObject
	{
		#region Fields

		private readonly List<C1FlexReport> _reports = new List<C1FlexReport>();
		private ImportMessages _messages;

		#endregion // Fields

		#region Internal

		internal ImportMessages Messages
		{
			get { return _messages; }
		}
       
        #endregion // Internal

		#region Public

        /// <summary>
        /// Gets a list containing C1FlexReports imported by the last call to Import method.
        /// </summary>
        public List<C1FlexReport> Reports
        {
            get { return _reports; }
        }

		/// <summary>
		/// Converts an input Crystal Reports file to an output C1FlexReport file.
        /// Warning: this is a static method, internal errors are suppressed.
		/// </summary>
		/// <param name="inputFileName">Name of the input Crystal Reports file.</param>
		/// <param name="outputFileName">Name of the output C1FlexReport file.</param>
		/// <param name="messagesFileName">Name of the file log of conversion messages.</param>
		/// <returns>Resulting import error code.</returns>
		public static ImportErrorCode DoImport(string inputFileName, string outputFileName, string messagesFileName)
		{
            CrystalFilter instance = new CrystalFilter();

            return instance.Import(inputFileName, outputFileName, messagesFileName);
		}

		/// <summary>
		/// Converts an input Crystal Reports file to an output C1FlexReport file.
		/// </summary>
		/// <param name="inputFileName">Name of the input Crystal Reports file.</param>
		/// <param name="outputFileName">Name of the output C1FlexReport file.</param>
		/// <param name="messagesFileName">Name of the file log of conversion messages.</param>
		/// <returns>Resulting import error code.</returns>
        [SecuritySafeCritical]
		public ImportErrorCode Import(string inputFileName, string outputFileName, string messagesFileName)
		{
			var messages = new ImportMessages();
			ImportErrorCode result;			

			try
			{				
				Import(inputFileName, messages);

                // The writer is closed only on the success path; if a report's Save throws, the
                // output file is left open and partly written.
                var xtw = new XmlTextWriter(outputFileName, null) { Formatting = Formatting.Indented, Indentation = 2 };
                xtw.WriteStartDocument();
                xtw.WriteStartElement("Reports");
                xtw.WriteStartElement("FormatVersion");
                xtw.WriteString("1.0 1.0.0.0");
                xtw.WriteEndElement();
                // Reports is filled by the private Import call below; each report is written as a
                // child element of the single Reports root.
                foreach (C1FlexReport resultReport in Reports)
                {
                    resultReport.Save(xtw, true, false, FontEmbedType.None);
                }
                xtw.WriteEndElement();
                xtw.Close();

				result = ImportErrorCode.Success;
			}
            catch (TypeInitializationException)
            {
                // A TypeInitializationException is taken to mean the Crystal runtime could not be
                // loaded, so no message is logged for it.
                result = ImportErrorCode.CrystalNotInstalled;
            }
			catch (ImportException ex)
			{
                messages.Add(ImportMessageType.Error, ex.Message);			
				result = ex.ErrorCode;
			}
            catch (Exception ex)
            {
                messages.Add(ImportMessageType.Error, ex.Message);
                result = ImportErrorCode.GeneralError;
            }            
			finally
			{
                try
                {
					// The log is saved on every path, including failures, so the error message
					// added in a catch block reaches the file.
					messages.Save(messagesFileName);
                }
                catch
                {
                    // Any failure to write the log overrides the earlier result, even Success, so
                    // a caller cannot tell whether the conversion itself worked.
                    result = ImportErrorCode.ErrorSavingMessages;
                }
			}

			return result;
		}

		#endregion // Public

		#region Private

		private void Import(string fileName, ImportMessages messages)
		{
			// Checked before any state changes, so a missing engine leaves Reports and Messages
			// from the previous call untouched.
			if (!Utils.IsRASInstalledAndSupported)
				throw new ImportException(ImportErrorCode.CrystalNotInstalled);

			// Reports holds only the results of the latest call.
			this._reports.Clear();
			// Stored on the instance so converters built from this filter can add messages through
			// the Messages property.
			_messages = messages;
			var report = new ReportDocument();      
			
			report.Load(fileName);
            
			short printJobHandle = PrintEngine.OpenPrintJob(fileName);

            string reportName = Path.GetFileNameWithoutExtension(fileName);
            var reportConverter = new ReportRASConverter(new MainReportImportContext(this, reportName, printJobHandle, report));           
            var resultReport = new C1FlexReport();
                
			reportConverter.Import(resultReport);	

			// Reached only when conversion succeeds; an exception from the converter leaves the
			// print job open.
			PrintEngine.ClosePrintJob(printJobHandle);            
		}		

		#endregion // Private
	}    
}
