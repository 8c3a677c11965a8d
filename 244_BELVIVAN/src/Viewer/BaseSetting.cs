/*
 * Provides the shared layout and error handling for one row of the page-settings form. The
 * constructor builds a vertical panel holding a prompt, a hidden error line and the input control
 * that the subclass supplies through CreateInputElement. Subclasses load the control in InitValue
 * and validate it in CheckValue, then report the result through SetError or ClearError. Each
 * instance owns one error bit in the shared PageSettings, so several rows can flag errors
 * independently.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Viewer
{
  abstract class BaseSetting
  {
    const int InputFieldWidth = 160;

    #region Fields
    
    protected PageSettingsView _psv;
    /// <summary>
    /// Subclasses set this while writing the control from InitValue so that their change handlers
    /// skip CheckValue; without it, loading a value would validate it and write it straight back to
    /// the settings.
    /// </summary>
    protected bool _innerChange;
    private StackPanel _container;
    private Control _inputElement;
    private TextBlock _errTextBlock;
    /// <summary>
    /// One bit from the PageSettings ERR_ constants, and the only bit this row sets or clears.
    /// </summary>
    private int _errFlag;

    #endregion

    #region Abstract functions

    /// <summary>
    /// Create the UI element.
    /// </summary>
    /// <returns>The UI element to create.</returns>
    protected abstract Control CreateInputElement();

    /// <summary>
    /// Update the UI element with the property value.
    /// </summary>
    /// <param name="ps"></param>
    internal abstract void InitValue(PageSettings ps);

    /// <summary>
    /// Validate the value of current input field.
    /// </summary>
    /// <returns>Checking result.</returns>
    protected abstract bool CheckValue();

    #endregion

    #region Initailization

    /// <summary>
    /// CreateInputElement is virtual and is called here, before any subclass constructor body runs,
    /// so _psv must already be assigned because the overrides read _psv.Resources.
    /// </summary>
    internal BaseSetting(PageSettingsView psv, int errFlag, string prompt)
    {
      _psv = psv;
      _errFlag = errFlag;

      _container = new StackPanel();
      _container.Style = (Style)_psv.Resources["rpContainer"];

      TextBlock errText = new TextBlock();
      errText.Style = (Style)_psv.Resources["rpPromptText"];
      errText.Text = prompt;
      _container.Children.Add(errText);

      errText = new TextBlock();
      errText.Style = (Style)_psv.Resources["rpErrText"];
      errText.Visibility = System.Windows.Visibility.Collapsed;
      _errTextBlock = errText;
      _container.Children.Add(_errTextBlock);

      _inputElement = CreateInputElement();
      // The width comes from the viewer here and can be changed later through
      // OnUpdateInputFieldWidth.
      _inputElement.Width = psv.Viewer.InputFieldWidth;
      _container.Children.Add(_inputElement);
    }

    #endregion

    #region Internal properties

    internal PageSettings PageSettings
    {
      get
      {
        // This reads through the view on each access, so it always returns the instance the view
        // holds at that moment.
        return _psv.PageSettings;
      }
    }

    internal int ErrFlag
    {
      get { return _errFlag; }
    }

    internal StackPanel Container
    {
      get { return _container; }
    }

    internal Control InputElement
    {
      get { return _inputElement; }
    }

    internal void OnUpdateInputFieldWidth(double value)
    {
      _inputElement.Width = value;
    }

    #endregion

    #region Common functions

    protected void SetError(string errMessage)
    {
      TextBlock errText = _errTextBlock;
      errText.Visibility = Visibility.Visible;
      errText.Text = errMessage;
      // The bit is ORed into the shared mask, so errors set by other rows stay as they are.
      PageSettings.SetError(_errFlag);
    }

    protected void ClearError()
    {
      TextBlock errText = _errTextBlock;
      errText.Visibility = Visibility.Collapsed;
      errText.Text = string.Empty;
      PageSettings.ClearError(_errFlag);
    }

    #endregion
  }
}
