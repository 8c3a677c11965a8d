/*
 * Edits a spell-checker dictionary stored as a zip archive, where each entry named "rules" or
 * ending in ".words" becomes a key in _entries and its text is edited in the right-hand text box.
 * The list box Tag names the entry the text box is showing, and every path that changes selection,
 * rebuilds the list or saves first writes the text box back into that entry. On load, each line of
 * stem and suffixes is expanded into one word per line. On save, words are cleaned, deduplicated
 * and sorted, and following words that extend a stem are folded back onto its line. _dirty records
 * unsaved changes, and OkToDiscardChanges gates new, open and close.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.C1Zip;
using System.Collections.Generic;

namespace C1DictionaryEditor
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by any text edit and by structural changes, and cleared after a successful load or
		/// save; handlers that load text programmatically restore it so browsing alone does not
		/// count as a change.
		/// </summary>
		private bool _dirty;
		/// <summary>
		/// Placeholder text for a freshly added word list, one word per CRLF-separated line.
		/// </summary>
		private const string NEW_WORDLIST = "word1\r\nword2\r\nword3";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton _btnOpen;
		private System.Windows.Forms.ToolStripButton _btnSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton _btnAddWordlist;
		private System.Windows.Forms.ToolStripButton _btnAddDict;
		private System.Windows.Forms.ToolStripButton _btnRemoveWordlist;
		private System.Windows.Forms.StatusStrip _statusStrip;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListBox _listEntries;
		private System.Windows.Forms.TextBox _txtWords;
		private System.Windows.Forms.ToolStripStatusLabel _lblFileName;
		private System.Windows.Forms.ToolStripStatusLabel _lblLines;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripTextBox _txtSearch;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton _btnNew;
		private System.Windows.Forms.ToolStripButton _btnPassword;
        private System.Windows.Forms.ToolStripButton _btnRenameWordlist;
		private string _appCaption = string.Empty;
		private string _fileName = string.Empty;
		/// <summary>
		/// Written into the zip on every save; the password button's Checked state mirrors whether
		/// it is non-empty.
		/// </summary>
		private string _password = string.Empty;
		/// <summary>
		/// Keys are zip entry names ("rules" or "*.words") and values are the raw text as edited;
		/// the list box is rebuilt from these keys.
		/// </summary>
		private Dictionary<string, string> _entries = new Dictionary<string, string>();

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Writes the text box back into the previously shown entry before showing the new one, and
		/// saves and restores _dirty because Clear and setting Text raise TextChanged, which would
		/// otherwise mark the dictionary modified.
		/// </summary>
		private void _listEntries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool dirty = _dirty;

			// Tag is null right after UpdateWordLists, so text that was just discarded is not
			// written into any entry.
			string prevSel = _listEntries.Tag as string; 
			if (prevSel != null && _entries != null && _entries.ContainsKey(prevSel))
			{
				_entries[prevSel] = _txtWords.Text; 
			}

			// Records the new selection so the next change, add, rename or save knows which entry
			// the text box holds.
			this._listEntries.Tag = this._listEntries.Text;
			if (_entries != null && _entries.ContainsKey(_listEntries.Text))
			{
				_txtWords.Clear();
				_txtWords.Text = _entries[_listEntries.Text];
			}
			else 
			{
				// Covers an empty list or a name with no entry, leaving the text box blank.
				_txtWords.Clear();
			}

			_dirty = dirty; 
		}

		/// <summary>
		/// Single dispatcher for all toolbar buttons; whatever branch runs, the button enabled
		/// states are recomputed at the end.
		/// </summary>
		private void toolStrip1_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == _btnOpen)
			{
				this.OpenDictionary();
			}
			else if (e.ClickedItem == _btnSave)
			{
				// Reloading after a successful save shows the text as it was written, with merged
				// suffix lines expanded again; with a password set, the reload asks for it again.
				if (SaveDictionary(_fileName))
                    OpenDictionary(_fileName);
			}
            else if (e.ClickedItem == _btnNew)
            {
                NewDictionary();
            }
			else if (e.ClickedItem == _btnAddWordlist)
			{
				// Commit pending edits first, since rebuilding the list discards the text box.
				string prevSel = _listEntries.Tag as string; 
				if (prevSel != null && _entries != null && _entries.ContainsKey(prevSel))
				{
					_entries[prevSel] = _txtWords.Text; 
				}
				// Picks "main.words" or the first free "listN.words" name.
				string name = NewListName(); 
				_entries[name] = NEW_WORDLIST;
				UpdateWordLists();
				// Selecting the item raises SelectedIndexChanged, which shows the placeholder
				// text; Tag was cleared by the rebuild, so nothing is written back.
				_listEntries.SelectedItem = name; 
				// Set after the selection, since the selection handler restores the older _dirty
				// value.
				_dirty = true; 
			}
			else if (e.ClickedItem == _btnRemoveWordlist)
			{
				string wordList = _listEntries.Text;
				if (_entries.ContainsKey(wordList))
				{
					string msg = string.Format("Are you sure you want to remove the selected list '{0}'?", wordList);
					string title = "Remove Wordlist";
					if (MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// The rebuild also clears Tag, so the removed list's text is not written
						// back under its old name.
						_entries.Remove(wordList);
						UpdateWordLists(); 
						_dirty = true; 
					}
				}
			}
			else if (e.ClickedItem == _btnRenameWordlist)
			{
				string wordList = _listEntries.Text; 
				if (_entries.ContainsKey(wordList))
				{
					// The edits must be in _entries before the value is moved to the new key, or
					// they would be lost in the rebuild.
					string prevSel = _listEntries.Tag as string; 
					if (prevSel != null && _entries != null && _entries.ContainsKey(prevSel))
					{
						_entries[prevSel] = _txtWords.Text; 
					}

					using (NewNameDialog dlg = new NewNameDialog())
					{
						dlg.WordlistName = wordList;
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							string name = dlg.WordlistName;
							if (name != wordList)
							{
								// Renaming onto an existing name would overwrite that list, so it
								// is refused.
								if (_entries.ContainsKey(name))
								{
									MessageBox.Show("This name is already in use, please try a different one."); 
								}
								else
								{
									string value = _entries[wordList];
									_entries.Remove(wordList);
									_entries[name] = value; 

									UpdateWordLists(); 
									// Setting Text selects the matching item, which loads the
									// renamed list into the text box.
									_listEntries.Text = name; 
									_dirty = true; 
								}
							}
						}
					}
				}
			}
			else if (e.ClickedItem == _btnAddDict)
			{
				AddC1SpellDict();
			}
			else if (e.ClickedItem == _btnPassword)
			{
				// An empty password clears it; the next save writes the lists with the new one.
				using (PasswordDialog dlg = new PasswordDialog())
				{
					dlg.Password = _password;
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						_password = dlg.Password;
						_btnPassword.Checked = !string.IsNullOrEmpty(_password);
						_dirty = true;
					}
				}
			}

			// Save and Password need a file name, which only New or a successful Open sets; Add
			// Wordlist and Add Dict follow Save, and Remove and Rename need a selected list.
			_btnSave.Enabled = _btnPassword.Enabled = !string.IsNullOrEmpty(_fileName);
			_btnAddWordlist.Enabled = _btnAddDict.Enabled = _btnSave.Enabled; 
			_btnRemoveWordlist.Enabled = _btnRenameWordlist.Enabled = _listEntries.SelectedIndex > -1;
		}

		/// <summary>
		/// Adds words from a .dct dictionary to C1SpellChecker current entries.
		/// </summary>
		void AddC1SpellDict()
		{
			// The imported words go into a list named after the .dct file, replacing any list of
			// that name; exceptions from reading the file propagate out of this method.
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.FileName = "*.dct";
				dlg.DefaultExt = ".dct";
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					List<string> words = new List<string>();
					// For example "C:\dicts\en.dct" gives "en.words".
					string wordlistName = Path.GetFileNameWithoutExtension(dlg.FileName) + ".words"; 
					if (ReadDictionaryV2(dlg.FileName, words))
					{
						// Commit pending edits first, since rebuilding the list discards the text box.
						string prevSel = _listEntries.Tag as string; 
						if (prevSel != null && _entries != null && _entries.ContainsKey(prevSel))
						{
							_entries[prevSel] = _txtWords.Text; 
						}
						// Joined with CRLF to match the one-word-per-line format used by the text
						// box.
						_entries[wordlistName] = string.Join("\r\n", words);
						UpdateWordLists();
						_listEntries.SelectedItem = wordlistName;
						_dirty = true;
					}
				}
			}
		}

		/// <summary>
		/// Note: This code is stripped from the Bool ReadDictionaryV2() method in the C1SpellChecker class
		/// so that we don't have to add a lot of C1SpellChecker library code to the editor.
		/// </summary>
		static bool ReadDictionaryV2(string dictionaryFilename, List<string> dictionaryWordList)
		{

			// Reads the whole file into memory, checks a 16-bit version field, then decodes
			// zero-terminated words that may reuse leading characters of the word before.
			FileStream fs = null;
			byte[] buff = null;
			int dictType = 0;
			int encodeVer = 0;
			int wordBlockOffset = 0;
			int filesize = 0;

			try
			{
				fs = File.Open(dictionaryFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
				filesize = (int)(fs.Length);
				if (filesize < 140)
				{
					Console.WriteLine("Invalid dictionary file specified.");
					return (false);
				}

				buff = new byte[filesize];
				fs.Read(buff, 0, buff.Length);
			}
			catch (Exception)
			{
				// Errors are rethrown to the caller; the finally block still closes the stream.
				throw; 
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}

			// step 01 - verify that the dictionary file is valid
			dictType = (int)(buff[128] + (buff[129] << 8));

			// Both header fields are little-endian 16-bit values, dictType from bytes 128-129 and
			// this one from bytes 130-131; bytes 0x84 and 0x00 give 132, the only accepted value.
			encodeVer = (int)(buff[130] + (buff[131] << 8));
			if (encodeVer != 132)
			{
				Console.WriteLine("Invalid dictionary file.");
				return (false);
			}

			// step 02 - The word blocks start at the offset given by the encoding version.
			wordBlockOffset = encodeVer;

			// step 03 - Load and decode the words.
			
			//
			// The byte in front of every word is the difference between it and the previous word.
			//
			
			byte lastByte;
			// Last decoded word, used to rebuild the shared prefix of the next one when dictType
			// is 2 or more.
			string prevWord = "";
			int indexDelta;
			do
			{
				// Scans from the word start to the next zero byte or the end of the buffer; the
				// word is the bytes in between.
				indexDelta = wordBlockOffset;
				// For dictType 2 or more, the first byte of each word encodes how many leading
				// characters to take from the previous word.
				lastByte = buff[indexDelta];
				for (; (indexDelta < filesize) && (buff[indexDelta] != 0); indexDelta++)
				{
				}

				int iWordLen = indexDelta - wordBlockOffset;
				string sWord = Encoding.ASCII.GetString(buff, wordBlockOffset, iWordLen);

				// Skips the terminator so the next pass starts on the following word.
				wordBlockOffset = indexDelta + 1;
				// Consecutive zero bytes produce empty runs, which are skipped.
				if (iWordLen > 0)
				{
					// It's possible to have null strings here
					// Look for the letter difference
					if (dictType >= 2)
					{
						// A lead byte 'c' gives 'c' - 'a' + 2 = 4: with prevWord "apple" and bytes
						// "cly", the result is "appl" + "ly" = "apply"; counts outside 1..50 leave
						// the word as read, lead byte included.
						int iLastDiffIndex = (int)(lastByte) - (int)('a') + 2;
						if ((iLastDiffIndex > 0) && (iLastDiffIndex <= 50))
						{
							sWord = prevWord.Substring(0, iLastDiffIndex) + sWord.Substring(1);
						}
						// prevWord is only tracked for dictType 2 or more; older types add words
						// exactly as stored.
						prevWord = sWord;
					}
					dictionaryWordList.Add(sWord);
				}
			} while (wordBlockOffset < filesize);

			return true; 
		}

		/// <summary>
		/// Returns "main.words" if free, otherwise the first unused name of list1.words,
		/// list2.words and so on.
		/// </summary>
		string NewListName()
		{
			string name = "main.words";
			if (_entries.ContainsKey(name))
			{
				int i = 1; 
				while (true)
				{
					name = string.Format("list{0}.words", i);
					if (!_entries.ContainsKey(name))
						break;
					i++;
				}
			}

			return name;
		}

		/// <summary>
		/// Counts one word per line only for ".words" entries; "a\r\nb\r\n" gives Lines of "a", "b"
		/// and "", and the trailing empty line is not counted, giving 2.
		/// </summary>
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			_dirty = true; 
			_lblLines.Text = string.Empty; 
			if (!string.IsNullOrEmpty(_listEntries.Text) && _listEntries.Text.EndsWith(".words", StringComparison.InvariantCultureIgnoreCase))
			{
				int lines = _txtWords.Lines.Length;
				if (lines > 0 && _txtWords.Lines[lines - 1].Length == 0)
					lines--; 
			
				_lblLines.Text = string.Format("{0:#,##0} words", lines); 
			}
		}

		/// <summary>
		/// Cancelling keeps the form open, which also happens when the user chose Yes but the save
		/// failed.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!OkToDiscardChanges())
				e.Cancel = true; 
			base.OnClosing (e);
		}

		private void _txtSearch_TextChanged(object sender, System.EventArgs e)
		{
			string word = _txtSearch.Text; 
			if (word.Length > 0)
			{
				// Search for the word at the start of a line
				int iWordStart = ("\n" + _txtWords.Text).IndexOf("\n" + word, StringComparison.InvariantCultureIgnoreCase);
				if (iWordStart > -1)
				{
					// Only the first match is selected; HideSelection is off, so it stays visible
					// while focus is in the search box.
					_txtWords.Select(iWordStart, word.Length);
					_txtWords.ScrollToCaret();
				}
			}
		}

		/// <summary>
		/// Yes returns the save result, so a failed save blocks the pending action; No discards;
		/// Cancel aborts. With no file name set the save reports an error and returns false.
		/// </summary>
		private bool OkToDiscardChanges()
		{
			if (_dirty)
			{
				DialogResult res = MessageBox.Show("The dictionary has been modified.\r\nDo you want to save the changes?", 
					"Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch (res)
				{
					case DialogResult.Yes:
						return SaveDictionary(this._fileName);
					case DialogResult.Cancel:
						return false;
				}
				return true;
			}

			return true;
		}

		/// <summary>
		/// Asks for the target path before touching the current dictionary, so cancelling leaves it
		/// intact; the new dictionary only exists in memory until saved, hence the dirty flag.
		/// </summary>
		public bool NewDictionary()
		{
			if (!OkToDiscardChanges())
            {
                return false;
            }

            using (SaveFileDialog dlg = new SaveFileDialog() { Title = "New Dictionary", FileName = "*.dct", DefaultExt = ".dct" })
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                _fileName = dlg.FileName;
                _lblFileName.Text = _fileName;

            }
            _entries.Clear();
			_entries["rules"] = "IgnorePrefix: l'\r\nIgnoreSuffix: 's";
			_entries["main.words"] = NEW_WORDLIST;
			UpdateWordLists();

			this._dirty = true; 
			return true;
		}

		public void OpenDictionary()
		{
			if (OkToDiscardChanges())
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.FileName = "*.dct";
					dlg.DefaultExt = ".dct";
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						OpenDictionary(dlg.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Leaves the current dictionary untouched on any failure; a null result covers a missing
		/// file, a non-zip file, a cancelled password prompt or a file with no usable entries.
		/// </summary>
		public bool OpenDictionary(string fileName)
		{
			Dictionary<string, string> newEntries = null;

			try
			{
				Cursor = Cursors.WaitCursor; 
				newEntries = LoadDictionary(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Cannot load dictionary from '{0}'.\r\n{1}", fileName, ex.Message));
				return false; 
			}
			finally
			{
				Cursor = Cursors.Default; 
			}

			if (newEntries == null)
			{
				MessageBox.Show("This file doesn't contain any entries.");
				return false; 
			}

			_entries = newEntries; 
			_fileName = fileName;
			this._lblFileName.Text = string.Format("Loading {0}...", Path.GetFileName(fileName));
			// Forces the status strip to repaint before the list rebuild, which runs on the UI
			// thread.
			_statusStrip.Update(); 

			UpdateWordLists();
			_lblFileName.Text = fileName;
			// Cleared after the rebuild because clearing the text box during it raises
			// TextChanged, which sets _dirty.
			_dirty = false;

			return true;
		}

		/// <summary>
		/// Tag and the text box are cleared before the items, so selection events raised by the
		/// rebuild never write blank text into an entry; callers must commit pending edits first.
		/// </summary>
		private void UpdateWordLists()
		{
			_txtWords.Clear();
			_listEntries.Tag = null; 
			_listEntries.Items.Clear(); 
			foreach(string name in _entries.Keys)
			{
				_listEntries.Items.Add(name); 
			}
			if (_listEntries.Items.Count > 0)
				_listEntries.SelectedIndex = 0;
		}

		/// <summary>
		/// Asks for a password once per encrypted entry, keeping the last one entered, then reads
		/// ".words" and "rules" entries; entries with other names are dropped.
		/// </summary>
		private Dictionary<string, string> LoadDictionary(string fileName)
		{
			if (!File.Exists(fileName))
				return null;

			if (!C1ZipFile.IsZipFile(fileName))
				return null;

			C1ZipFile zip = new C1ZipFile(fileName);
			// The password is kept only once the load succeeds, so a failed open keeps the open
			// dictionary's. The dialog is shown for each encrypted entry, and cancelling it returns null.
			string password = string.Empty; 
			foreach(C1ZipEntry ze in zip.Entries)
			{
				if (ze.IsEncrypted)
				{
					using (PasswordDialog dlg = new PasswordDialog())
					{
						if (dlg.ShowDialog(this) != DialogResult.OK)
							return null;

						password = zip.Password = dlg.Password; 
					}
				}
			}

			int totalWords = 0; 

			Dictionary<string, string> newEntries = new Dictionary<string, string>(); 
			foreach(C1ZipEntry ze in zip.Entries)
			{
				if (ze.FileName.EndsWith(".words", StringComparison.InvariantCultureIgnoreCase))
				{
					Stream str = ze.OpenReader(); 
					
					StringBuilder sb = new StringBuilder(); 
					using(StreamReader sr = new StreamReader(str, UTF8Encoding.UTF8))
					{
						string line = sr.ReadLine(); 
						while (line != null)
						{
							// Each line is a stem followed by suffixes separated by tabs or
							// spaces: "walk ed ing" yields walk, walked and walking, undoing the
							// merge done by SaveWordList.
							string[] words = line.Split('\t', ' '); 
							sb.AppendLine(words[0]);
							totalWords++; 
							for(int i = 1; i < words.Length; i++)
							{
								sb.AppendLine(words[0] + words[i]);
								totalWords++; 
							}
							line = sr.ReadLine(); 
						}
					}
			
					// Keyed by the zip entry name as stored, so the list box shows the archive's
					// own names.
					newEntries[ze.FileName] = sb.ToString() ;
				}
			
				// Matched case-insensitively, and the text is kept verbatim.
				if (string.Compare(ze.FileName, "rules", true) == 0)
				{
					using (StreamReader sr = new StreamReader(ze.OpenReader(), UTF8Encoding.UTF8))
					{
						newEntries[ze.FileName] = sr.ReadToEnd(); 
					}
				}
			}

			Console.WriteLine("{0} words read", totalWords); 

			if (newEntries.Count > 0)
			{
				_password = password;
				_btnPassword.Checked = !string.IsNullOrEmpty(_password); 
				return newEntries; 
			}

			return null; 
		}

		/// <summary>
		/// Turns any exception from the save into an error box and a false result.
		/// </summary>
		public bool SaveDictionary(string fileName)
		{
			try
			{
				return SaveDictionaryInternal(fileName);
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
			}

			return false; 
		}

		/// <summary>
		/// Checks its preconditions, commits the text box, backs up an existing file, then writes
		/// every entry into the zip with the current password.
		/// </summary>
		public bool SaveDictionaryInternal(string fileName)
		{
			if (_entries == null || _entries.Count == 0)
			{
				ShowError("Dictionary is empty.");
				return false; 
			}

			if (string.IsNullOrEmpty(fileName))
			{
				ShowError("File name not specified.");
				return false; 
			}

			if (File.Exists(fileName))
			{
				FileAttributes attrs = File.GetAttributes(fileName); 
				// A read-only target is refused before anything is changed or backed up.
				if ((attrs & FileAttributes.ReadOnly) != 0)
				{
					ShowError("Cannot save dictionary, file is read-only.");
					return false; 
				}
			}

			this._lblFileName.Text = string.Format("Saving {0}...", Path.GetFileName(fileName));
			_statusStrip.Update(); 

			// Writes the visible edits into _entries so they are included in the archive.
			string prevSel = _listEntries.Tag as string; 
			if (prevSel != null && _entries != null && _entries.ContainsKey(prevSel))
			{
				_entries[prevSel] = _txtWords.Text; 
			}

			if (File.Exists(fileName))
			{
				// The existing file is copied to a new backup name each time, so earlier backups
				// are never overwritten.
				string bakFileName = CreateBackupFileName(fileName); 
				File.Copy(fileName, bakFileName);
			}

			C1ZipFile zip = new C1ZipFile(fileName, true);
			zip.Password = _password;
			foreach (string name in _entries.Keys)
			{
				using(Stream str = zip.Entries.OpenWriter(name, true))
				{
					// The writer is flushed explicitly before the entry stream is disposed so
					// buffered text reaches the entry.
					StreamWriter sw = new StreamWriter(str); 
					// "rules" is written verbatim; every other entry goes through word-list
					// cleaning and merging.
					if (string.Compare(name, "rules", true) == 0)
					{
						sw.Write(_entries[name]); 
					}
					else
					{
						SaveWordList(sw, _entries[name]); 
					}
					sw.Flush(); 
				}
			}

			_dirty = false; 

			return true; 
		}

		private void ShowError(string msg)
		{
			MessageBox.Show(msg, "C1DictionaryEditor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Cleans, deduplicates and sorts the lines, then writes each word with any directly
		/// following words it is a prefix of, as space-separated suffixes on one line.
		/// </summary>
		private void SaveWordList(StreamWriter sw, string words)
		{
			char[] invalidChars = "* \t-,!$%^&*(){}[]:;<>?/\\".ToCharArray(); 

			Dictionary<string, string> uniqueWords = new Dictionary<string, string>(); 
			foreach (string word in words.Split('\r', '\n'))
			{
				string sWord = word.Trim(); 
				if (sWord.Length > 0)
				{
					if (sWord.IndexOfAny(invalidChars) > -1)
					{
						Console.WriteLine("discarding invalid entry '{0}'", sWord); 
						continue; 
					}

					int dotPos = sWord.IndexOf('.');
					// A dot is allowed only as the last character: "etc." is kept, "a.b" is
					// discarded.
					if (dotPos > -1 && dotPos != (sWord.Length - 1))
					{
						Console.WriteLine("discarding invalid entry '{0}'", sWord); 
						continue; 
					}

					// Spell checker cannot parse if `. Probably because it interprets it as the
					// single quote which is odd in that it's used to denote the end of the wordlist suffix rules info. 
					sWord = sWord.Replace('`', '\''); 

					// Duplicates are compared in lowercase: an existing lowercase form always
					// wins, a new lowercase form replaces a capitalised one, and two different
					// mixed-case forms such as "IPhone" and "iPHONE" become "Iphone".
					string lc = sWord.ToLower();
					if (!uniqueWords.ContainsKey(lc))
					{
						uniqueWords[lc] = sWord; 
					}
					else 
					{
						string existing = uniqueWords[lc];
						if (existing == sWord)
							continue; 
						if (existing == lc)
							continue; 
						if (sWord == lc)
						{
							uniqueWords[lc] = sWord; 
							continue; 
						}
						
						// ok, so we have to sorts of caps - which one do we want? 
						sWord = char.ToUpper(sWord[0]) + lc.Substring(1); 
						uniqueWords[lc] = sWord; 
					}
				}
			}

			List<string> wordList = new List<string>(); 
			foreach (string word in uniqueWords.Values)
			{
				wordList.Add(word);
			}

			// The case-insensitive sort puts a stem directly before the words that extend it.
			wordList.Sort(StringComparer.InvariantCultureIgnoreCase); 

			// For "walk", "walked", "walking", "walks" this writes "walk ed ing s"; i advances
			// with j, so merged words are skipped by the outer loop.
			for (int i = 0; i < wordList.Count; i++)
			{
				string word = wordList[i];

				// must start at beginning of word list
				sw.Write(word);
				// only need to check if more than 1 letter
				if (word.Length > 1)
				{
					// 'j = i + 1" because j cannot include itself (a word)
					// 'j < i + 10" limits how many following words are merged into this one
					
					// Process prefixes and suffixes
					for (int j = i + 1; j < wordList.Count && j < (i + 10); i++, j++)
					{
						// Each follower is compared with the original stem, not the previous
						// follower, and merging stops at the first word that does not match.
						string nextWord = wordList[j];
						int nextWordLength = nextWord.Length - word.Length;
						// nextWordLength > 0 because the next word must be longer
						// nextWordLength < 6 because of less characters in a prefix and suffix word
						// checking if current word matches the first characters in the position of the next word
						if (nextWordLength <= 0 || nextWordLength >= 6 || nextWord.StartsWith(word, StringComparison.Ordinal) == false)
							break;


						// The space separator is what LoadDictionary splits on when expanding the
						// line.
						sw.Write(' ');
						sw.Write(nextWord.Substring(word.Length));
					}
				}
				sw.WriteLine();
			}

			// Restores the status label, which SaveDictionaryInternal set to "Saving ...".
			this._lblFileName.Text = _fileName; 
		}

		/// <summary>
		/// "dict.dct" gives "dict.bak", then "dict.bak1", "dict.bak2" and so on until an unused
		/// name is found.
		/// </summary>
		private string CreateBackupFileName(string fileName)
		{
			string bakFileName = Path.ChangeExtension(fileName, ".bak"); 
			if (File.Exists(bakFileName))
			{
				int i = 1;
				while (true)
				{
					string newBackup = bakFileName + i.ToString();
					if (!File.Exists(newBackup))
					{
						bakFileName = newBackup;
						break;
					}
					i++; 
				}
			}

			return bakFileName; 
		}

		/// <summary>
		/// Shows or hides the .dct import button, which starts hidden; when visible it is still
		/// enabled only while a file name is set.
		/// </summary>
		public bool OldDict
		{
			get { return this._btnAddDict.Visible; }
			set { this._btnAddDict.Visible = value; ;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._btnNew = new System.Windows.Forms.ToolStripButton();
            this._btnOpen = new System.Windows.Forms.ToolStripButton();
            this._btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._btnAddWordlist = new System.Windows.Forms.ToolStripButton();
            this._btnAddDict = new System.Windows.Forms.ToolStripButton();
            this._btnRemoveWordlist = new System.Windows.Forms.ToolStripButton();
            this._btnRenameWordlist = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this._txtSearch = new System.Windows.Forms.ToolStripTextBox();
            this._btnPassword = new System.Windows.Forms.ToolStripButton();
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._lblFileName = new System.Windows.Forms.ToolStripStatusLabel();
            this._lblLines = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._listEntries = new System.Windows.Forms.ListBox();
            this._txtWords = new System.Windows.Forms.TextBox();
            this.toolStrip1.SuspendLayout();
            this._statusStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnNew,
            this._btnOpen,
            this._btnSave,
            this.toolStripSeparator1,
            this._btnAddWordlist,
            this._btnAddDict,
            this._btnRemoveWordlist,
            this._btnRenameWordlist,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this._txtSearch,
            this._btnPassword});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(609, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // _btnNew
            // 
            this._btnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnNew.Image = ((System.Drawing.Image)(resources.GetObject("_btnNew.Image")));
            this._btnNew.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnNew.Name = "_btnNew";
            this._btnNew.Size = new System.Drawing.Size(23, 22);
            this._btnNew.Text = "New Dictionary";
            // 
            // _btnOpen
            // 
            this._btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnOpen.Image = global::C1DictionaryEditor.Properties.Resources.Open;
            this._btnOpen.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnOpen.Name = "_btnOpen";
            this._btnOpen.Size = new System.Drawing.Size(23, 22);
            this._btnOpen.Text = "Open Dictionary";
            // 
            // _btnSave
            // 
            this._btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnSave.Enabled = false;
            this._btnSave.Image = global::C1DictionaryEditor.Properties.Resources.Save;
            this._btnSave.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnSave.Name = "_btnSave";
            this._btnSave.Size = new System.Drawing.Size(23, 22);
            this._btnSave.Text = "Save Dictionary";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _btnAddWordlist
            // 
            this._btnAddWordlist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnAddWordlist.Enabled = false;
            this._btnAddWordlist.Image = global::C1DictionaryEditor.Properties.Resources.NewReport;
            this._btnAddWordlist.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnAddWordlist.Name = "_btnAddWordlist";
            this._btnAddWordlist.Size = new System.Drawing.Size(23, 22);
            this._btnAddWordlist.Text = "Add Wordlist";
            // 
            // _btnAddDict
            // 
            this._btnAddDict.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnAddDict.Enabled = false;
            this._btnAddDict.Image = global::C1DictionaryEditor.Properties.Resources.AddDict;
            this._btnAddDict.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnAddDict.Name = "_btnAddDict";
            this._btnAddDict.Size = new System.Drawing.Size(23, 22);
            this._btnAddDict.Text = "Add words from C1Spell .dct";
            this._btnAddDict.Visible = false;
            // 
            // _btnRemoveWordlist
            // 
            this._btnRemoveWordlist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnRemoveWordlist.Enabled = false;
            this._btnRemoveWordlist.Image = global::C1DictionaryEditor.Properties.Resources.DeleteReport;
            this._btnRemoveWordlist.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnRemoveWordlist.Name = "_btnRemoveWordlist";
            this._btnRemoveWordlist.Size = new System.Drawing.Size(23, 22);
            this._btnRemoveWordlist.Text = "Remove Wordlist";
            // 
            // _btnRenameWordlist
            // 
            this._btnRenameWordlist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnRenameWordlist.Enabled = false;
            this._btnRenameWordlist.Image = global::C1DictionaryEditor.Properties.Resources.Rename;
            this._btnRenameWordlist.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnRenameWordlist.Name = "_btnRenameWordlist";
            this._btnRenameWordlist.Size = new System.Drawing.Size(23, 22);
            this._btnRenameWordlist.Text = "Rename Wordlist";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Image = global::C1DictionaryEditor.Properties.Resources.Filter;
            this.toolStripLabel1.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(93, 22);
            this.toolStripLabel1.Text = "&Search Word:";
            // 
            // _txtSearch
            // 
            this._txtSearch.Name = "_txtSearch";
            this._txtSearch.Size = new System.Drawing.Size(100, 25);
            this._txtSearch.TextChanged += new System.EventHandler(this._txtSearch_TextChanged);
            // 
            // _btnPassword
            // 
            this._btnPassword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnPassword.Image = ((System.Drawing.Image)(resources.GetObject("_btnPassword.Image")));
            this._btnPassword.ImageTransparentColor = System.Drawing.Color.Red;
            this._btnPassword.Name = "_btnPassword";
            this._btnPassword.Size = new System.Drawing.Size(23, 22);
            this._btnPassword.Text = "Password";
            // 
            // _statusStrip
            // 
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._lblFileName,
            this._lblLines});
            this._statusStrip.Location = new System.Drawing.Point(0, 353);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Size = new System.Drawing.Size(609, 22);
            this._statusStrip.TabIndex = 1;
            // 
            // _lblFileName
            // 
            this._lblFileName.AutoToolTip = true;
            this._lblFileName.Name = "_lblFileName";
            this._lblFileName.Size = new System.Drawing.Size(594, 17);
            this._lblFileName.Spring = true;
            this._lblFileName.Text = "Ready";
            this._lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblLines
            // 
            this._lblLines.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this._lblLines.Name = "_lblLines";
            this._lblLines.Size = new System.Drawing.Size(0, 17);
            this._lblLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._listEntries);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._txtWords);
            this.splitContainer1.Size = new System.Drawing.Size(609, 328);
            this.splitContainer1.SplitterDistance = 161;
            this.splitContainer1.TabIndex = 2;
            // 
            // _listEntries
            // 
            this._listEntries.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listEntries.Font = new System.Drawing.Font("Courier New", 9F);
            this._listEntries.FormattingEnabled = true;
            this._listEntries.IntegralHeight = false;
            this._listEntries.ItemHeight = 15;
            this._listEntries.Location = new System.Drawing.Point(0, 0);
            this._listEntries.Name = "_listEntries";
            this._listEntries.Size = new System.Drawing.Size(161, 328);
            this._listEntries.TabIndex = 0;
            this._listEntries.SelectedIndexChanged += new System.EventHandler(this._listEntries_SelectedIndexChanged);
            // 
            // _txtWords
            // 
            this._txtWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtWords.Font = new System.Drawing.Font("Courier New", 9F);
            this._txtWords.HideSelection = false;
            this._txtWords.Location = new System.Drawing.Point(0, 0);
            this._txtWords.MaxLength = 2147483647;
            this._txtWords.Multiline = true;
            this._txtWords.Name = "_txtWords";
            this._txtWords.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._txtWords.Size = new System.Drawing.Size(444, 328);
            this._txtWords.TabIndex = 0;
            this._txtWords.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(609, 375);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this._statusStrip);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "C1SpellChecker Dictionary Editor";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
