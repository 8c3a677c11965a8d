using System;
using System.Windows.Forms;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
	/// <summary>
	/// Clipboard handling in <see cref="C1ReportDesigner"/>.
	/// </summary>
	public class ClipboardHandler
	{
		private C1ReportDesigner _owner;

		// custom clipboard format
		private const string _clipFormat = "cfC1Fields";

		//-----------------------------------------------------------------------------------------
		#region ** ctor

		internal ClipboardHandler(C1ReportDesigner owner)
		{
			_owner = owner;
		}

		#endregion

		//-----------------------------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets a value indicating whether the selected fields can be cut.
		/// </summary>
		public bool CanCut
		{
			// Cut, Copy and Delete all share this check; they need a non-empty selection.
			get { return _owner._selection.Count > 0; }
		}

		/// <summary>
		/// Gets a value indicating whether fields on the clipboard can be pasted.
		/// </summary>
		public bool CanPaste
		{
			get 
			{
				// Paste needs an open report, a target section index of zero or more, and
				// cfC1Fields data on the clipboard.
				if (_owner._report == null)
					return false;
				// check if the destination section and position are valid
				if (_owner._pasteSection < 0)
					return false;
				// now check if the clipboard can be pasted
				return Clipboard.GetDataObject().GetDataPresent(_clipFormat);
			}
		}

		/// <summary>
		/// Cuts the selection to the clipboard if possible.
		/// </summary>
		/// <returns>Whether the operation succeeded or not.</returns>
		/// <seealso cref="CanCut"/>
		public bool Cut()
		{
			// Copy must run before Delete, or the selection would be gone before it is serialized.
			if (!CanCut)
				return false;
			// copy to clipboard first
			Copy();
			// now delete the selection to complete the cut
			Delete();
			return true;
		}

		/// <summary>
		/// Copies the selection to the clipboard if possible.
		/// </summary>
		/// <returns>Whether the operation succeeded or not.</returns>
		/// <seealso cref="CanCut"/>
		public bool Copy()
		{
			if (!CanCut)
				return false;

			// copy fields to new report object to leverage c1report
			// serialization code
			var report = new C1.C1Report.C1Report();
			// Fields are placed in a temporary report so its ReportDefinition text can serve as
			// the clipboard payload.
			foreach (Field fld in _owner._selection)
				report.Fields.Add(fld);

			// compose data object from definition and text
			var data = new DataObject(System.Windows.Forms.DataFormats.GetFormat(_clipFormat).Name, report.ReportDefinition);

			// A single field also puts its text and image on the clipboard for pasting into other
			// applications.
			if (_owner._selection.Count == 1)
			{
				Field fld = (Field)_owner._selection[0];
				if (fld.Text != null && fld.Text.Length > 0)
				{
					data.SetData(fld.Text);
				}
				C1.C1Report.Util.PictureHolder ph =
					fld.Picture as C1.C1Report.Util.PictureHolder;
				if (ph != null && ph.Image != null)
				{
					data.SetData(ph.Image);
				}
			}

			// save on clipboard
			System.Windows.Forms.Clipboard.SetDataObject(data, true);

			// done
			return true;
		}

		/// <summary>
		/// Deletes the selection if possible.
		/// </summary>
		/// <returns>Whether the operation succeeded or not.</returns>
		/// <seealso cref="CanCut"/>
		public bool Delete()
		{
			if (!CanCut)
				return false;

			// FireSelectionChanged runs after the deletion so listeners see the new selection.
			_owner.DeleteSelection();
			_owner.FireSelectionChanged();
			return true;
		}

		/// <summary>
		/// Inserts fields from the clipboard if possible.
		/// </summary>
		/// <returns>Whether the operation succeeded or not.</returns>
		/// <seealso cref="CanPaste"/>
		public bool Paste()
		{
			// can paste?
			if (_owner._pasteSection < 0)
				return false;

			// attempt to get definition from clipboard
			var def = System.Windows.Forms.Clipboard.GetDataObject().GetData(_clipFormat) as string;
			// Only the designer's own format is accepted; plain text or images on the clipboard
			// are ignored.
			if (def == null)
				return false;

			// turn definition into collection of controls
			var report = new C1.C1Report.C1Report();
			report.ReportDefinition = def;
			if (report.Fields.Count < 1)
				return false;

			// ok, we have the def, save state for undo and start pasting
			_owner.SaveUndoState();
			_owner.ClearSelection();

			// add the fields to the paste section
			var sect = _owner._report.Sections[_owner._pasteSection];
			foreach (Field item in report.Fields)
			{
				// add to report and ensure unique name/position
				Field newItem = sect.Fields.Add(item);
				// Pasted fields are renamed and moved as needed so they do not clash with fields
				// already in the section.
				_owner.EnsureUniqueName(newItem);
				_owner.EnsureUniquePosition(newItem);

				// select pasted items
				_owner.SelectField(newItem, SelectCmd.Select);
			}

			// and done
			_owner.UpdateDimensions();
			// Dimensions are updated once, after all fields are added, not per field.
			_owner.ValidateReportDimensions();
			_owner.FireSelectionChanged();
			return true;
		}

		#endregion
	}
}
