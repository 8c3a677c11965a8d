using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Shows a simple visual indicator of activity or progress.
    /// </summary>
    public class C1ActivityIndicator : C1View
        , System.ComponentModel.INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected method for notifying a property changes.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        [Inject]
        private NavigationManager Navigator { get; set; }

        /// <summary>
        /// Builds the rendering tree for this component. 
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "img");
            // The class attribute is left out when Class is blank; style is always written.
            if (!string.IsNullOrWhiteSpace(Class))
            {
                builder.AddAttribute(1, "class", Class);
            }
            builder.AddAttribute(2, "style", Style);
            // ToAbsoluteUri resolves the path against the app's base URI. Keeping only
            // AbsolutePath drops the scheme and host but keeps any base path the app is served
            // under.
            builder.AddAttribute(3, "src", Navigator.ToAbsoluteUri("_content/C1.Blazor.Core/activity_indicator.gif").AbsolutePath);
            builder.CloseElement();
        }
    }
}
