/*
 * Provides the base for one parameter's editing block in a parameters panel. CreateContainer
 * stacks a header, a hidden error line and a subclass-built input element into a StackPanel styled
 * from the parameters view's resources. CopyValueToSection loads the parameter into the controls
 * with validation suppressed. User edits flow through OnValueChanged to CheckValue, which runs the
 * subclass check, shows or hides the error line, and writes the value back through
 * CopyValueToParameter. After a successful write the parameters view is asked to update, and a
 * one-shot layout handler may scroll the input into view; shared helpers parse, format and coerce
 * values using the UI culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    internal abstract class BaseParamSection
    {
        #region Fields
        /// <summary>
        /// Built by CreateContainer; the scroll handler walks up the visual tree from it to find
        /// the enclosing ScrollViewer.
        /// </summary>
        private StackPanel _container;

        protected Parameter _p;
        protected FlexViewer _fv;
        protected ParametersView _pView;
        /// <summary>
        /// Set by CreateContainer from CreateInputElement, and subclasses cast it to their concrete
        /// control, so it is null until CreateContainer has run.
        /// </summary>
        protected FrameworkElement _inputElement;

        private TextBlock _errTextBlock;
        private int _index;
        /// <summary>
        /// True only while CopyValueToSection runs, so control events raised by loading the
        /// parameter neither validate nor write back.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Tracks whether the error line is shown; OnValueChanged reads it on every section through
        /// IsError.
        /// </summary>
        private bool _isErr;
        #endregion

        #region Protected
        internal abstract FrameworkElement CreateInputElement();

        internal abstract void InternalCopyValueToSection();

        internal abstract bool IsNull { get; }

        /// <summary>
        /// May set errMsg and still return true, in which case CheckValue shows the error and
        /// writes the value anyway, as the list sections do for a required parameter with nothing
        /// selected.
        /// </summary>
        internal abstract bool InternalCheckValue(ref string errMsg);

        internal abstract void CopyValueToParameter();
        #endregion

        #region Internal
        internal StackPanel Container { get { return this._container; } }

        internal Parameter Parameter { get { return this._p; } set { this._p = value; } }

        internal FlexViewer Viewer { get { return this._fv; } set { this._fv = value; } }

        internal ParametersView ParametersView { get { return this._pView; } set { this._pView = value; } }

        internal CultureInfo Locale { get { return CultureInfo.CurrentUICulture; } }

        #region Utility
                
        internal bool IsError { get { return this._isErr; } }

        internal int Index { get { return this._index; } set { this._index = value; } }
        #endregion
        #endregion

        #region Virtuals
        #region CreateElements
        /// <summary>
        /// Requires _pView and _p to be set, since it reads styles from the view's resources and
        /// the prompt from the parameter. The header is built before the input element, so handlers
        /// created in a header can touch the input controls only once they fire.
        /// </summary>
        internal void CreateContainer()
        {
            StackPanel container = new StackPanel();
            container.Style = (Style)this._pView.Resources["rpContainer"];
            container.Children.Add(CreateHeader());

            this._errTextBlock = CreateErrTextBlock();
            container.Children.Add(this._errTextBlock);

            this._inputElement = CreateInputElement();
            container.Children.Add(this._inputElement);

            this._container = container;
        }

        internal virtual UIElement CreateHeader()
        {
            // Falls back to the parameter name when no prompt is set.
            return new TextBlock()
            {
                Style = (Style)this._pView.Resources["rpPromptText"],
                Text = this._p.Prompt ?? this._p.Name
            };
        }
        #endregion

        /// <summary>
        /// Does anything only when CheckValue accepted and wrote the value; it then checks whether
        /// any section in the view still shows an error.
        /// </summary>
        internal void OnValueChanged()
        {
            if (CheckValue())
            {
                bool hasErrors = false;
                List<BaseParamSection> sections = this._pView.ReportParameters;
                for (int idx = 0; idx < sections.Count; idx++)
                {
                    if (sections[idx].IsError)
                    {
                        hasErrors = true;
                        break;
                    }
                }

                // Because !x != y holds exactly when x equals y, the scroll handler is attached
                // when UpdateParameters returns true while some section has an error, or false
                // while none has.
                if (!this._pView.UpdateParameters(this) != hasErrors)
                {
                    this._pView.LayoutUpdated += Section_LayoutUpdated;
                }
            }
        }

        /// <summary>
        /// Raises _updating around the subclass call so that CheckValue ignores the change events
        /// it triggers.
        /// </summary>
        internal void CopyValueToSection()
        {
            this._updating = true;
            InternalCopyValueToSection();
            this._updating = false;
        }

        /// <summary>
        /// Returns false while loading or when the subclass check rejects the value; the error line
        /// follows errMsg regardless of the returned flag.
        /// </summary>
        internal bool CheckValue()
        {
            if (!this._updating)
            {
                string errMsg = null;
                bool valueSet = InternalCheckValue(ref errMsg);
                if (errMsg != null)
                {
                    ShowErrText(errMsg, false);
                }
                else
                {
                    HideErrText();
                }

                if (valueSet)
                {
                    CopyValueToParameter();
                    return true;
                }
            }
            return false;
        }

        internal virtual void Focus()
        {
            // Input elements that aren't Controls, such as a panel, get no focus here.
            Control c = this._inputElement as Control;
            if(c != null)
            {
                c.Focus();
            }
        }

        /// <summary>
        /// Receives a new input width; only sections whose input has a fixed width override it.
        /// </summary>
        internal virtual void OnUpdateInputFieldWidth(double value)
        {
            //NOTE: Do nothing by defeault
        }

        private TextBlock CreateErrTextBlock()
        {
            return new TextBlock()
            {
                Style = (Style)this._pView.Resources["rpErrText"],
                Visibility = Visibility.Collapsed
            };
        }

        /// <summary>
        /// Sets IsError so that OnValueChanged sees it; with focus true the input is focused as
        /// well.
        /// </summary>
        internal void ShowErrText(string errMessage, bool focus = false)
        {
            TextBlock errBlock = this._errTextBlock;
            errBlock.Visibility = Visibility.Visible;
            errBlock.Text = errMessage;
            if (focus)
            {
                this.Focus();
            }
            this._isErr = true;
        }

        internal void HideErrText()
        {
            // Does nothing when no error is shown, so repeated calls from change events cost
            // little.
            if (this._isErr)
            {
                TextBlock errBlock = this._errTextBlock;
                errBlock.Visibility = Visibility.Collapsed;
                errBlock.Text = string.Empty;
                this._isErr = false;
            }
        }
        #endregion

        #region Utility protected
        /// <summary>
        /// Formats numbers, dates and booleans with the UI culture, the culture the parsers below
        /// try first; null gives null and strings pass through. Example: 1.5 under a culture with a
        /// comma decimal separator becomes "1,5".
        /// </summary>
        protected string ValueToString(object value)
        {
            if(value == null)
            {
                return null;
            }

            if (value is string)
            {
                return (string)value;
            }

            CultureInfo ci = this.Locale;

            if (value is int)
            {
                return ((int)value).ToString(ci);
            }

            if (value is double)
            {
                return ((double)value).ToString(ci);
            }

            if (value is long)
            {
                return ((long)value).ToString(ci);
            }

            if (value is decimal)
            {
                return ((decimal)value).ToString(ci);
            }

            if (value is float)
            {
                return ((float)value).ToString(ci);
            }

            if (value is bool)
            {
                return ((bool)value).ToString(ci);
            }

            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).ToString(ci);
            }

            if (value is sbyte)
            {
                return ((sbyte)value).ToString(ci);
            }

            if (value is byte)
            {
                return ((byte)value).ToString(ci);
            }

            if (value is short)
            {
                return ((short)value).ToString(ci);
            }

            if (value is ushort)
            {
                return ((ushort)value).ToString(ci);
            }

            if (value is uint)
            {
                return ((uint)value).ToString(ci);
            }

            if (value is ulong)
            {
                return ((ulong)value).ToString(ci);
            }

            if (value is DateTime)
            {
                return ((DateTime)value).ToString(ci);
            }

            // Any other type falls back to its own ToString without a culture.
            return value.ToString();
        }

        /// <summary>
        /// Returns an error message or null, with the parsed value in v. Null or empty text returns
        /// null with v null, so callers treat a blank entry as no value rather than as an error; a
        /// data type without a case also yields null with v null.
        /// </summary>
        protected string GetValue(string s, out object v)
        {
            v = null;
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }

            switch (this.Parameter.DataType)
            {
                case ParameterType.Boolean:
                    bool b;
                    if (bool.TryParse(s, out b))
                    {
                        v = b;
                        return null;
                    }
                    return string.Format(Resources.Resources.ErrorParsingBool, s);

                case ParameterType.DateTime:
                case ParameterType.Date:
                case ParameterType.Time:
                    DateTimeOffset d;
                    // Date, time and date-time all parse into DateTimeOffset, using
                    // the UI culture used elsewhere.
                    if (DateTimeOffset.TryParse(s, this.Locale, DateTimeStyles.None, out d))
                    {
                        v = d;
                        return null;
                    }
                    return string.Format(Resources.Resources.ErrorParsingDate, s);

                case ParameterType.Float:
                    double f;
                    if (this.TryStringToDouble(s, out f))
                    {
                        v = f;
                        return null;
                    }
                    return string.Format(Resources.Resources.ErrorParsingFloat, s);

                case ParameterType.Integer:
                    int i;
                    if (this.TryStringToInt32(s, out i))
                    {
                        v = i;
                        return null;
                    }
                    return string.Format(Resources.Resources.ErrorParsingInt, s);

                case ParameterType.String:
                    v = s;
                    break;
            }

            return null;
        }

        /// <summary>
        /// Tries the UI culture without group separators first, then the invariant culture with
        /// them. Example: under a culture where '.' is the group separator, "1.5" fails the first
        /// attempt and the invariant attempt reads 1.5.
        /// </summary>
        internal bool TryStringToDouble(string s, out double value)
        {
            if (double.TryParse(s, NumberStyles.Any & ~NumberStyles.AllowThousands, this.Locale, out value))
            {
                return true;
            }
            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Unlike TryStringToDouble, the invariant fallback here also excludes group separators.
        /// </summary>
        internal bool TryStringToInt32(string s, out int value)
        {
            if (int.TryParse(s, NumberStyles.Any & ~NumberStyles.AllowThousands, this.Locale, out value))
            {
                return true;
            }
            return int.TryParse(s, NumberStyles.Any & ~NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Normalises a value so that Equals comparisons line up: DBNull becomes null, arrays pass
        /// through untouched, and Float or Integer parameters convert to double or int. Example: a
        /// boxed long 5 and an int 5 aren't Equal, but for an Integer parameter both become int 5.
        /// </summary>
        internal object CoerceValue(object value)
        {
            if (value != null) 
            {
                if(value is System.DBNull)
                {
                    return null;
                }
                else if(value is object[])
                {
                    return value;
                }
                else if(this._p.DataType == ParameterType.Float)
                {
                    return Convert.ToDouble(value);
                }
                else if (this._p.DataType == ParameterType.Integer)
                {
                    return Convert.ToInt32(value);
                }
            }
            return value;
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Unsubscribes first so that it runs after a single layout pass. It then climbs to the
        /// nearest ScrollViewer ancestor and scrolls the input into view; with no such ancestor
        /// nothing happens.
        /// </summary>
        private void Section_LayoutUpdated(object sender, object e)
        {
            this._pView.LayoutUpdated -= Section_LayoutUpdated;

            DependencyObject parent = VisualTreeHelper.GetParent(this._container);
            while (parent != null && !(parent is ScrollViewer))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent is ScrollViewer)
            {
                ((ScrollViewer)parent).ScrollIntoView(this._inputElement);
            }
        }
        #endregion
    }
}
