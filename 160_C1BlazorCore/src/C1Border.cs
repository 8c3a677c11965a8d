using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Acts as a border around a particular element.
    /// </summary>
    [C1.CodeGeneration.C1Control(CheckLicense = false)]
    public class C1Border : C1View, IDependencyObject, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected method for notifying a property changes.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion // INotifyPropertyChanged

        #region private

        /// <summary>
        /// Called when the value of the border alignment property changed.
        /// </summary>
        protected virtual void OnBorderAlignmentChanged()
        {
        }
        #endregion // private


        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Border" />.
        /// </summary>
        public C1Border()
        {
            // Theme is set before InitializeModel so model setup can read it.
            Theme = ThemeEx.ForContext(this);

            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Records the first render so Dispose can tell whether UI teardown applies.
            if (firstRender)         // called only once
            {
                IsUIInitialized = true;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Once IsDisposed is true, later calls return here without repeating base disposal.
            if (IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);

            // Only a component that rendered at least once has UI state to reset.
            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// Model initialization. Called once, during object creation.
        /// </summary>
        private void InitializeModel()
        {
        }

        /// <summary>
        /// All dependency property access goes through these helpers, with this instance as the
        /// owner.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
    }
}
