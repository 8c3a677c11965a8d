/*
 * Gathers small WPF helpers used elsewhere. They load typed objects from XAML strings and tell
 * whether an element's tree reaches a Window or a WinForms hosting adapter. They also queue
 * actions on the dispatcher at Background priority, look up focused elements, convert keys to
 * virtual-key codes and ensure a ContentControl template exists.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Windows.Markup;
using System.IO;

namespace BELVIVAN
{
    using SmartAssembly.Attributes;

    [DoNotObfuscateType]
    internal static class PlatformIndependent
    {
        public static double DPI = 4.0 / 3;

        internal static T C1LoadXaml<T>(string strXaml) where T : class
        {
            // The cast throws InvalidCastException when the XAML root is not a T, rather than
            // returning null.
            return (T)XamlReader.Load(XmlReader.Create(new StringReader(strXaml)));
        }

        /// <summary>
        /// Determines whether the current element is in the Visual tree.
        /// </summary>
        internal static bool IsInVisualTree(this FrameworkElement elem)
        {
            var root = elem;
            FrameworkElement parent;
            // Prefers the logical Parent and falls back to the visual parent; the climb stops at
            // the first ancestor that is missing or not a FrameworkElement.
            while ((parent = (root.Parent ?? VisualTreeHelper.GetParent(root)) as FrameworkElement) != null)
            {
                root = parent;
            }

            // A detached element ends the climb at itself, so the result is false unless that
            // element is a Window or the hosting adapter.
            return root is Window || IsWinFormsHost(root);
        }

        private static bool IsWinFormsHost(FrameworkElement elem)
        {
            var root = (UIElement)elem;
            // An AdornerDecorator is unwrapped so the type-name check looks at its child instead.
            var decorator = elem as AdornerDecorator;
            if (decorator != null)
            {
                root = decorator.Child;
            }

            return root.GetType().FullName == "System.Windows.Forms.Integration.AvalonAdapter";
        }

        internal static void C1BeginInvoke(this FrameworkElement elem, Action action)
        {
            elem.Dispatcher.BeginInvoke(action);
        }

        internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            // Background priority runs the action after pending input and render work; the
            // returned operation lets callers wait for or abort it.
            return dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        internal static FrameworkElement C1GetLogicalFocusedElement(this FrameworkElement relativeToElement)
        {
            if (relativeToElement == null)
            {
                return null;
            }
            // Null is returned when there is no focus scope, and also when the focused element is
            // not a FrameworkElement.
            var focusScope = FocusManager.GetFocusScope(relativeToElement);
            if (focusScope == null)
            {
                return null;
            }
            return FocusManager.GetFocusedElement(focusScope) as FrameworkElement;
        }

        internal static FrameworkElement GetKeyboardFocusedElement()
        {
            return Keyboard.FocusedElement as FrameworkElement;
        }

        internal static int C1GetPlatformKeyCode(this KeyEventArgs e)
        {
            // Converts the WPF Key into the Win32 virtual-key code.
            return KeyInterop.VirtualKeyFromKey(e.Key);
        }

#pragma warning disable IDE1006
        internal static bool IsWindowsPhoneDevice
#pragma warning restore IDE1006
        {
            get { return false; }
        }

        internal static ControlTemplate AdjustContentControlTemplate(ControlTemplate template)
        {
            if (template == null)
            {
                // With no template given, a minimal template that only presents the content is
                // built.
                template = C1LoadXaml<ControlTemplate>(@"
                    <ControlTemplate
                        xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                        TargetType='ContentControl'
                    >
                        <ContentPresenter />
                    </ControlTemplate>
                "
                    );
            }
            else
            {
                // A sealed template cannot be changed, and an existing TargetType is kept, so only
                // unsealed templates without one get ContentControl.
                if (!template.IsSealed && template.TargetType == null)
                {
                    template.TargetType = typeof(ContentControl);
                }
            }

            return template;
        }

        internal static bool IsInDesignMode(DependencyObject obj)
        {
            // True when the object is being shown in a designer rather than at run time.
            return DesignerProperties.GetIsInDesignMode(obj);
        }
    }
}
