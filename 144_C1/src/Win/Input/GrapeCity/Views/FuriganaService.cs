/*
 * Keeps a list of text/reading segments that mirrors a text control's contents, and patches it on
 * each edit rather than recomputing it. An adapter created for the control reports each edit as a
 * position, a removed length and the inserted text. The service drops the overlapped segments,
 * re-derives readings for the pieces that survive, gets segments for the inserted text (from the
 * IME when the adapter can supply them, otherwise from the helper) and splices them in. Furigana
 * converts the joined readings to the chosen kana mode, and FuriganaChanged fires after each
 * update. Callers hand over the active IME through StartEditing, UpdateImeDevice and EndEditing.
 */
namespace C1.Win.Input.GrapeCity.Views
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;

    internal class FuriganaService : IDisposable
    {
        private IFuriganaSource _furiganaSource;
        private FuriganaSegments _furiganaSegments;
        private Editors.KanaMode _kanaMode = Editors.KanaMode.Hiragana;
        private Control _targetControl;

        /// <summary>
        /// Private, so instances come only from CreateService, which also attaches the source.
        /// </summary>
        private FuriganaService()
        {
            _furiganaSegments = new FuriganaSegments();
        }

        private IFuriganaSource FuriganaSource
        {
            get { return _furiganaSource; }
            // The old source is unsubscribed so it stops feeding this list. Subscribing must come
            // before Initiate, because Initiate can raise TextSourceChanged at once for text
            // already in the control.
            set
            {
                if (value != _furiganaSource)
                {
                    if (_furiganaSource != null)
                    {
                        _furiganaSource.TextSourceChanged -= FuriganaSource_TextSourceChanged;
                    }
                    _furiganaSource = value;
                    if (_furiganaSource != null)
                    {
                        _furiganaSource.TextSourceChanged += FuriganaSource_TextSourceChanged;
                        _furiganaSource.Initiate();
                    }
                }
            }
        }

        public FuriganaSegments FuriganaSegments
        {
            get { return _furiganaSegments; }
        }

        public string Furigana
        {
            // The conversion runs on every read, so a change of KanaMode needs no rebuild of the
            // segments.
            get { return FuriganaHelper.ConvertString(_furiganaSegments.Furigana, _kanaMode); }
        }

        public Editors.KanaMode KanaMode
        {
            get
            {
                return _kanaMode;
            }
            // Raises FuriganaChanged even when the value is unchanged.
            set
            {
                _kanaMode = value;
                OnFuriganaChanged(EventArgs.Empty);
            }
        }

        internal Control TargetControl
        {
            get { return _targetControl; }
        }

        public event EventHandler FuriganaChanged;

        /// <summary>
        /// Accepts TextBox and RichTextBox subclasses, plus some editor types that are matched only
        /// by full type name, so their assemblies need not be referenced.
        /// </summary>
        public static bool IsSupportedType(Type type)
        {
            if (typeof(TextBox).IsAssignableFrom(type)
                || typeof(RichTextBox).IsAssignableFrom(type)
                || type.FullName == "GrapeCity.Win.Editors.GcTextBox"
                || type.FullName == "GrapeCity.Win.Editors.GcRichTextBox"
                || type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
                || type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
                || type.FullName == "FarPoint.Win.Spread.CellType.RichTextEditor"
                || type.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null for a null or unsupported control. Inside the initializer, _targetControl
        /// is set first and then the FuriganaSource setter runs Initiate, so segments for existing
        /// text are built before any caller can subscribe to FuriganaChanged.
        /// </summary>
        public static FuriganaService CreateService(Control target)
        {
            if (target == null || !IsSupportedType(target.GetType()))
            {
                return null;
            }
            else
            {
                return new FuriganaService
                {
                    _targetControl = target,
                    FuriganaSource = CreateFuriganaSource(target),
                };
            }
        }

        /// <summary>
        /// A type accepted by IsSupportedType but matched by none of these branches gets a null
        /// source, and so does an editor whose reflection lookup throws. The service then exists,
        /// but its editing calls do nothing and its segments stay empty.
        /// </summary>
        private static IFuriganaSource CreateFuriganaSource(Control target)
        {
            Type controlType = target.GetType();
            if (typeof(TextBox).IsAssignableFrom(controlType))
            {
                return new TextBoxFuriganaSource(target as TextBox);
            }
            else if (typeof(RichTextBox).IsAssignableFrom(controlType))
            {
                return new RichTextBoxFuriganaSource(target as RichTextBox);
            }
            else if (controlType.FullName == "GrapeCity.Win.Editors.GcTextBox"
                || controlType.FullName == "GrapeCity.Win.Editors.GcRichTextBox"
                || controlType.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
                || controlType.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl")
            {
                try
                {
                    return new GcTextBoxEditingControlFuriganaSource(target);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public void StartEditing(Framework.Input.Ime ime)
        {
            if (FuriganaSource != null)
            {
                FuriganaSource.StartEditing(ime);
            }
        }

        public void EndEditing()
        {
            if (FuriganaSource != null)
            {
                FuriganaSource.EndEditing();
            }
        }

        public void UpdateImeDevice(Framework.Input.Ime ime)
        {
            if (FuriganaSource != null)
            {
                FuriganaSource.UpdateImeDevice(ime);
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            if (_furiganaSource != null)
            {
                _furiganaSource.Dispose();
            }
        }

        private void FuriganaSource_TextSourceChanged(object sender, TextSourceChangedEventArgs e)
        {
            UpdateChangedText(e.ChangedPosition, e.ChangedOffset, e.ChangedNewText);
        }

        private void UpdateChangedText(int changedPosition, int changedOffset, string changedNewText)
        {
            // Empty inserted text is a pure deletion: the replaced range is removed and nothing is
            // inserted.
            if (string.IsNullOrEmpty(changedNewText))
            {
                UpdateChangedSegments(changedPosition, changedOffset, null);
                OnFuriganaChanged(EventArgs.Empty);
            }
            else
            {
                // Segments from the IME are used as they are when the source supplies them;
                // otherwise the inserted text is split below.
                FuriganaSegments preferredFuriganaSegments = FuriganaSource.PreferredFuriganaSegments;
                if (preferredFuriganaSegments != null)
                {
                    UpdateChangedSegments(changedPosition, changedOffset, preferredFuriganaSegments);
                }
                else
                {
                    FuriganaSegments changedNewSegments = new FuriganaSegments();
                    StringBuilder stringBuilder = new StringBuilder();
                    string str = changedNewText;
                    // Each punctuation character becomes its own segment, whose reading is the
                    // character itself, and each run between such characters gets its readings
                    // from the helper. Example: for "AB,CD" the helper sees "AB", then "," is
                    // added as its own segment, then the helper sees "CD".
                    for (int i = 0; i < str.Length; i++)
                    {
                        char c = str[i];
                        if (char.IsPunctuation(c))
                        {
                            if (stringBuilder.Length > 0)
                            {
                                changedNewSegments.AddRange(FuriganaHelper.GetPreferredFuriganaSegments(stringBuilder.ToString()));
                            }
                            changedNewSegments.Add(new FuriganaSegment(c.ToString(), c.ToString()));
                            stringBuilder = new StringBuilder();
                        }
                        else
                        {
                            stringBuilder.Append(c);
                        }
                    }
                    if (stringBuilder.Length > 0)
                    {
                        FuriganaSegments segments2 = FuriganaHelper.GetPreferredFuriganaSegments(stringBuilder.ToString());
                        if (segments2 != null)
                        {
                            changedNewSegments.AddRange(segments2);
                        }
                    }
                    UpdateChangedSegments(changedPosition, changedOffset, changedNewSegments);
                }
                OnFuriganaChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Segments store no offsets; positions come from summing Text lengths in order. That is
        /// why segments after the change can be kept as they are even though the text has shifted.
        /// </summary>
        private void UpdateChangedSegments(int changedPosition, int changedOffset, FuriganaSegments changedNewSegments)
        {
            FuriganaSegments oldFuriganaSegments = _furiganaSegments;
            FuriganaSegments newFuriganaSegments = new FuriganaSegments();
            int oldPosition = 0;
            foreach (FuriganaSegment oldFuriganaSegment in oldFuriganaSegments)
            {
                int oldFuriganaSegmentEnding = oldPosition + oldFuriganaSegment.Text.Length;
                // A segment that ends at or before the change, or starts at or after its end,
                // survives whole. A segment that overlaps the replaced range keeps only its parts
                // outside it, with readings re-derived from its old reading and its FromIme flag
                // carried over.
                if (oldFuriganaSegmentEnding <= changedPosition)
                {
                    newFuriganaSegments.Add(oldFuriganaSegment);
                    oldPosition = oldFuriganaSegmentEnding;
                    continue;
                }
                else if (oldPosition >= (changedPosition + changedOffset))
                {
                    newFuriganaSegments.Add(oldFuriganaSegment);
                    oldPosition = oldFuriganaSegmentEnding;
                    continue;
                }
                if (oldPosition < changedPosition)
                {
                    FuriganaSegments prefixFuriganaSegment =
                        FuriganaHelper.GetPrefixPreferredFuriganaSegments(
                            oldFuriganaSegment.Text.Substring(0, changedPosition - oldPosition),
                            oldFuriganaSegment.Furigana
                        );
                    if (prefixFuriganaSegment != null)
                    {
                        foreach (FuriganaSegment cfs in prefixFuriganaSegment)
                        {
                            newFuriganaSegments.Add(new FuriganaSegment(cfs.Text, cfs.PreferredFurigana, oldFuriganaSegment.FromIme));
                        }
                    }
                }
                // Example: old segments "ab", "cde", "fg" with changedPosition 3 and changedOffset
                // 1. "ab" is kept; "cde" yields the prefix "c" and the suffix Substring(2) = "e";
                // "fg" starts at 5, which is at least 4, so it is kept. The result is ab, c, e,
                // fg.
                if (oldFuriganaSegmentEnding > (changedPosition + changedOffset))
                {
                    FuriganaSegments suffixFuriganaSegment =
                        FuriganaHelper.GetSuffixPreferredFuriganaSegments(
                            oldFuriganaSegment.Text.Substring(changedPosition + changedOffset - oldPosition),
                            oldFuriganaSegment.Furigana
                        );
                    if (suffixFuriganaSegment != null)
                    {
                        foreach (FuriganaSegment cfs in suffixFuriganaSegment)
                        {
                            newFuriganaSegments.Add(new FuriganaSegment(cfs.Text, cfs.PreferredFurigana, oldFuriganaSegment.FromIme));
                        }
                    }
                }
                oldPosition = oldFuriganaSegmentEnding;
            }

            // For position 0, the new segments go in front. Otherwise they go after the first kept
            // segment whose running end reaches changedPosition. Continuing the example, the
            // running ends 2 and then 3 place them after "c", giving ab, c, new, e, fg. If the
            // running total never reaches changedPosition, nothing is inserted.
            if (changedNewSegments != null)
            {
                if (changedPosition == 0)
                {
                    newFuriganaSegments.InsertRange(0, changedNewSegments);
                }
                else
                {
                    oldPosition = 0;
                    for (int i = 0; i < newFuriganaSegments.Count; i++)
                    {
                        oldPosition += newFuriganaSegments[i].Text.Length;
                        if (oldPosition >= changedPosition)
                        {
                            newFuriganaSegments.InsertRange(i + 1, changedNewSegments);
                            break;
                        }
                    }
                }
            }

            // A new list replaces the old one, so the previous list object is left unmodified.
            _furiganaSegments = newFuriganaSegments;
        }

        protected virtual void OnFuriganaChanged(EventArgs args)
        {
            if (FuriganaChanged != null)
            {
                FuriganaChanged(this, args);
            }
        }
    }
}
