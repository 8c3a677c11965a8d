/*
 * A templated control whose default style is looked up by its own type, and which can raise
 * PropertyChanged for any property name a subclass passes in.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using C1.Util.Licensing;
using Microsoft.UI.Xaml.Controls;

namespace C1.WinUI.Core
{
    public class C1ActivityIndicator : Control, INotifyPropertyChanged
    {
        public C1ActivityIndicator()
        {
            DefaultStyleKey=typeof(C1ActivityIndicator);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, with this control as the sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
