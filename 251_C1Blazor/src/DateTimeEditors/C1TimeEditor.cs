/*
 * A drop-down time editor whose header is a text box that parses typed text into the value, and
 * whose drop-down content is a time selection panel that sets the value when a time is picked.
 * Each bound property is stored in a dependency property, and its change callback refreshes the
 * panel only when the old and new values differ. Value is clamped against Min and Max by time of
 * day. Typing state and a rollback value let an unparseable finished edit revert to the last
 * submitted value, while parsed or cleared edits are submitted and reported through ValueChanged
 * and OnValueChanged.
 */
using System;
using C1.Blazor.Calendar;
using C1.Blazor.Core;
using C1.Blazor.DateTimeEditors.EventArgs;
using C1.Blazor.DateTimeEditors.Views;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.DateTimeEditors
{
    public class C1TimeEditor : C1DropDown
    {
        /// <summary>
        /// Defaults to DateTime.Today, which is midnight, so RestrictValue raises it to Min
        /// whenever Min is set.
        /// </summary>
        private static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<C1TimeEditor, DateTime?>("Value",
            DateTime.Today,
            null, (timeEditor, v, nv) => HandlePropertyChanged(timeEditor, v, nv), false);
        
        private static readonly DependencyProperty MinProperty = DependencyPropertyEx.Register<C1TimeEditor, DateTime?>("Min", null, null, (timeEditor, v, nv) => HandlePropertyChanged(timeEditor, v, nv), false);
        private static readonly DependencyProperty MaxProperty = DependencyPropertyEx.Register<C1TimeEditor, DateTime?>("Max", null, null, (timeEditor, v, nv) => HandlePropertyChanged(timeEditor, v, nv), false);
        private static readonly DependencyProperty FormatProperty = DependencyPropertyEx.Register<C1TimeEditor, string?>("Format", null, null, (timeEditor, v, nv) => HandlePropertyChanged(timeEditor, v, nv), false);
        private static readonly DependencyProperty IsEnabledProperty = DependencyPropertyEx.Register<C1TimeEditor, bool>("IsEnabled", true, null, (editor, v, nv) => HandlePropertyChanged(editor, v, nv), false);
        private static readonly DependencyProperty IsReadonlyProperty = DependencyPropertyEx.Register<C1TimeEditor, bool>("IsReadOnly", false, null, (editor, v, nv) => HandlePropertyChanged(editor, v, nv), false);
        private static readonly DependencyProperty PlaceHolderProperty = DependencyPropertyEx.Register<C1TimeEditor, string?>("Placeholder", null, null, (timeEditor, v, nv) => HandlePropertyChanged(timeEditor, v, nv), false);

        private DateTimeTextBox? _c1TextBox;
        
        private DateTime? _rollBackValue = null;
        private TimeSelectionPanel? _timeSelectionPanel;
        private bool _isTyping = false;
        private string _typingValue = "";

        /// <summary>
        /// The static object Equals handles null old or new values, and the refresh reaches nothing
        /// until a panel has been captured.
        /// </summary>
        private static void HandlePropertyChanged<TValue>(
            C1TimeEditor timeEditor,
            TValue value,
            TValue newValue)
        {
            if (!Equals(value, newValue))
            {
                timeEditor.Refresh();
            }
        }
        
        private void Refresh()
        {
            _timeSelectionPanel?.Refresh();
        }

        private void SetValue(DependencyProperty dp, object? value)
        {
            dp.SetValue(this, value, true);
        }
        
        private object? GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        
        [Parameter]
        public DateTime? Value
        {
            // Clamping on read as well as on write means a Min or Max set after Value still takes
            // effect, even though the stored value stays unclamped.
            get => RestrictValue((DateTime?)GetValue(ValueProperty));
            set => SetValue(ValueProperty, RestrictValue(value));
        }

        /// <summary>
        /// Only TimeOfDay is compared, but a clamped result is the whole Min or Max DateTime, date
        /// included. For example, with Min at 09:00, a value of 08:30 returns Min and 10:00 passes
        /// through unchanged. A null value stays null rather than being clamped.
        /// </summary>
        private DateTime? RestrictValue(DateTime? value)
        {
            if (value == null)
            {
                return null;
            }

            if (Min.HasValue && value.Value.TimeOfDay < Min.Value.TimeOfDay)
            {
                value = Min.Value;
            }
            
            if (Max.HasValue && value.Value.TimeOfDay > Max.Value.TimeOfDay)
            {
                value = Max.Value;
            }

            return value;
        }
        
        [Parameter]
        public DateTime? Min
        {
            get => (DateTime?)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        [Parameter]
        public ClockType ClockType { get; set; }
        
        [Parameter]
        public DateTime? Max
        {
            get => (DateTime?)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        [Parameter]
        public string Format
        {
            // An unset or null format falls back to "hh:mm tt" for ClockType.H12 and to "HH:mm"
            // for any other clock type.
            get => ((string?)GetValue(FormatProperty)) ?? (ClockType == ClockType.H12 ? "hh:mm tt" : "HH:mm");
            set => SetValue(FormatProperty, value);
        }
        
        [Parameter]
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }
        
        [Parameter]
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadonlyProperty);
            set => SetValue(IsReadonlyProperty, value);
        }
        
        [Parameter]
        public string? Placeholder
        {
            get => (string?)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }
        
        [Parameter]
        public EventCallback<DateTime?> ValueChanged { get; set; }
        
        [Parameter]
        public EventHandler<DateTimeValueChangedEventArgs>? OnValueChanged { get; set; }

        protected override void OnInitialized()
        {
            // Records the initial value so that a bad first edit can roll back to it.
            _rollBackValue = Value;
            base.OnInitialized();
        }

        internal override RenderFragment GetHeaderFragment()
        {
            return builder =>
            {
                // While typing, this is the raw typed text, so re-rendering does not replace a
                // partial entry with the formatted value.
                string? displayText = GetValueText();
                builder.OpenComponent<DateTimeTextBox>(1);
                C1Style style = new C1Style()
                {
                    BorderWidth = 0,
                    ["outline"] = "none"
                };
                if (!IsEnabled)
                {
                    style.Merge(new C1Style()
                    {
                        BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush,
                        Width = C1StyleLength.FitParent
                    });
                }
                builder.AddAttribute(2, "Style", style);
                builder.AddAttribute(3, "Text", displayText);
                builder.AddAttribute(4, "TextChanged", EventCallback.Factory.Create<string?>(this, value =>
                {
                    // An empty entry clears both the value and the panel, and parseable text sets
                    // the clamped Value. Unparseable text leaves Value alone. The text is always
                    // kept for display. Nothing is reported to listeners until FinishedTextChange.
                    StartTypingIfNeeded();
                    if (string.IsNullOrEmpty(value))
                    {
                        Value = null;
                        _timeSelectionPanel?.Clear();
                    }
                    else if (DateTime.TryParse(value, out var date))
                    {
                        Value = date;
                    }
                    
                    _typingValue = value;
                }));
                builder.AddAttribute(5, "FinishedTextChange", EventCallback.Factory.Create<string?>(this, value =>
                {
                    // Empty or parseable text is committed and reported. Anything else is thrown
                    // away and the last submitted value is restored.
                    if (DateTime.TryParse(value, out var date) || string.IsNullOrEmpty(value))
                    {
                        SubmitChange();
                    }
                    else
                    {
                        DiscardChange();
                    }
                }));
                builder.AddAttribute(9, "Placeholder", Placeholder);
                builder.AddAttribute(10, "IsEnabled", IsEnabled);
                builder.AddAttribute(11, "IsReadonly", IsReadOnly);
                // The captured text box is what DiscardChange empties when there is no value to
                // roll back to.
                builder.AddComponentReferenceCapture(12, obj =>
                {
                    if (obj is DateTimeTextBox dateTimeTextBox)
                    {
                        _c1TextBox = dateTimeTextBox;
                    }
                });
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Repeated calls are harmless; once set, the flag stays on until StopTyping.
        /// </summary>
        private void StartTypingIfNeeded()
        {
            if (_isTyping)
            {
                return;
            }

            _isTyping = true;
        }

        /// <summary>
        /// Clearing both fields makes GetValueText go back to formatting Value.
        /// </summary>
        private void StopTyping()
        {
            _typingValue = string.Empty;
            _isTyping = false;
        }

        internal override RenderFragment GetContentFragment()
        {
            return builder =>
            {
                // The panel is only rendered while the drop-down is open, and each render
                // recaptures its reference.
                if (IsDropDownOpen)
                {
                    builder.OpenComponent<TimeSelectionPanel>(1);
                    builder.AddAttribute(2, "Value", Value);
                    builder.AddAttribute(3, "Max", Max);
                    builder.AddAttribute(4, "Min", Min);
                    builder.AddAttribute(5, "IsFullScreen", IsFullScreen);
                    builder.AddAttribute(6, "ClockType", ClockType);
                    builder.AddAttribute(7, "ValueChanged",
                        EventCallback.Factory.Create<DateTime>(this, (DateTime value) =>
                        {
                            // A pick from the panel is submitted at once, unlike typed text, which
                            // waits for the edit to finish.
                            Value = value;
                            SubmitChange();
                        }));
                    builder.AddComponentReferenceCapture(8, obj =>
                    {
                        if (obj is TimeSelectionPanel timeSelectionPanel)
                        {
                            _timeSelectionPanel = timeSelectionPanel;
                        }
                    });
                    builder.CloseComponent();
                }
            };
        }

        /// <summary>
        /// Typing stops first so that the committed Value becomes the new rollback target and is
        /// the value sent to listeners.
        /// </summary>
        private void SubmitChange()
        {
            StopTyping();
            _rollBackValue = Value;
            NotifyChange();
        }

        /// <summary>
        /// The two-way binding callback and the plain handler both receive the clamped Value.
        /// </summary>
        private void NotifyChange()
        {
            if (ValueChanged.HasDelegate)
            {
                ValueChanged.InvokeAsync(Value);
            }
            
            OnValueChanged?.Invoke(this, new DateTimeValueChangedEventArgs()
            {
                Value = Value
            });
        }

        /// <summary>
        /// A discard sends no notification; it only resets Value, and also empties the text box
        /// when there was no earlier value.
        /// </summary>
        private void DiscardChange()
        {
            StopTyping();
            if (_rollBackValue.HasValue)
            {
                Value = _rollBackValue;
            }
            else
            {
                Value = null;
                _c1TextBox!.SetText("");
            }
        }
        
        /// <summary>
        /// Ignoring the toggle when the editor is disabled or read-only keeps the drop-down from
        /// opening.
        /// </summary>
        internal override void OnButtonCheckedChanged()
        {
            if (!IsEnabled)
            {
                return;
            }

            if (IsReadOnly)
            {
                return;
            }
            
            base.OnButtonCheckedChanged();
        }

        internal override C1Style GetStyle()
        {
            // Builds a new style from Style and only merges the disabled background into it.
            C1Style style = new C1Style(Style);
            if (!IsEnabled)
            {
                style.Merge(new C1Style()
                {
                    BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush
                });
            }
            return style;
        }

        private string? GetValueText()
        {
            if (_isTyping)
            {
                return _typingValue;
            }
            // Formats with the current culture and uppercases the result. For example, 14:05 gives
            // "14:05" with "HH:mm" and "02:05 PM" with "hh:mm tt". A null Value yields null.
            return Value?.ToString(Format)!.ToUpper();
        }
    }
}
