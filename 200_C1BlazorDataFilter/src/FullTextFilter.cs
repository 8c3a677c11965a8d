#nullable disable
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control with a text editor.
    /// </summary>
    public partial class FullTextFilter : Filter
    {
        #region fields

        private bool _matchCase;
        private bool _matchWholeWord;
        private string _text;

        #endregion fields

        #region public

        /// <summary>
        /// Gets or sets whether filtering should be case-insensitve or not.
        /// </summary>
        [Parameter]
        public bool MatchCase
        {
            get => _matchCase;
            set => this.SetField(ref _matchCase, value, nameof(MatchCase));
        }

        /// <summary>
        /// Gets or sets whether filtering should be partial or not (i.e. value is contained rather than equal).
        /// </summary>
        [Parameter]
        public bool MatchWholeWord
        {
            get => _matchWholeWord;
            set => this.SetField(ref _matchWholeWord, value, nameof(MatchWholeWord));
        }

        /// <summary>
        /// Gets or sets the value of the filter.
        /// </summary>
        [Parameter]
        public string Text
        {
            get => _text;
            set => this.SetField(ref _text, value, nameof(Text));
        }

        /// <summary>
        /// Gets or sets the delay between when the user stops typing and when the filter is applied.
        /// </summary>
        [Parameter]
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(300);
        #endregion public

        #region HTML
        private bool _showMatchCase = true;
        private bool _showMatchWholeWord = true;

        /// <summary>
        /// Gets or sets whether the MatchWholeWord button should be shown.
        /// </summary>
        [Parameter]
        public bool ShowMatchWholeWord
        {
            get => _showMatchWholeWord;
            set => this.SetField(ref _showMatchWholeWord, value, nameof(ShowMatchWholeWord));
        }

        /// <summary>
        /// Gets or sets whether the MatchCase button should be shown.
        /// </summary>
        [Parameter]
        public bool ShowMatchCase
        {
            get => _showMatchCase;
            set => this.SetField(ref _showMatchCase, value, nameof(ShowMatchCase));
        }

        internal void ApplyFilter(bool applyFilter = false)
        {
            OnValueChanged(new ValueChangedEventArgs
            {
                ApplyFilter = applyFilter,
            });
        }
        #endregion HTML

        #region ctor
        /// <summary>
        /// Creates an instance of the FullTextFilter.
        /// </summary>
        public FullTextFilter() : base() { }
        #endregion ctor

        /// <summary>
        /// Represents the filter expressions of the FulltextFilter.
        /// </summary>
        public override C1.DataCollection.Expression Expression
        {
            get
            {
                // Null or empty text means no filter, which matches IsApplied.
                if (string.IsNullOrEmpty(_text))
                    return null;

                return new TextExpression
                {
                    Value = _text,
                    MatchCase = _matchCase,
                    MatchWholeWord = _matchWholeWord,
                    PropertyName = PropertyName,
                    FilterOperation = FilterOperation.Contains
                };
            }
            set
            {
                if (value is TextExpression ope)
                {
                    // A value that is not a string sets Text to null, which clears the filter.
                    Text = ope.Value as string;
                    MatchCase = ope.MatchCase;
                    MatchWholeWord = ope.MatchWholeWord;
                }
                else if (value is OperationExpression ope2 && !ope2.Not && ope2.FilterOperation == FilterOperation.Contains)
                {
                    Text = ope2.Value as string;
                    MatchCase = false;
                    MatchWholeWord = false;
                }
                else
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the filter is applied, defaults to false.
        /// </summary>
        public override bool IsApplied => !string.IsNullOrEmpty(_text);

        /// <summary>
        /// Resets the filter to its default state and clears the value through expression property, means the expression property will return null.
        /// </summary>
        /// <param name="applyFilter"></param>
        public override void Reset(bool applyFilter = false)
        {
            // Text is cleared first so that Expression returns null before the change is raised.
            Text = null;
            MatchCase = false;
            MatchWholeWord = false;
            ApplyFilter(applyFilter);
        }
    }

}
