// Written for the build: BindingHelper.CloneBinding as an extension of Binding, as C1.Data's grid handlers call it.
using System.Windows.Data;

namespace C1.LiveLinq
{
    internal static class BindingExtensions
    {
        /// <summary>A copy of the binding that can be changed while the original stays in use.</summary>
        public static Binding CloneBinding(this Binding binding)
        {
            return BindingHelper.CloneBinding(binding);
        }
    }
}
