using System;
using System.Reflection;
using System.Reflection.Emit;

namespace C1.DataCollection.BindingList
{
    internal static class AppDomainEx
    {
        /// <summary>
        /// .NET Framework's AppDomain.DefineDynamicAssembly, which 145's binding-list rows call; on .NET the
        /// assembly builder defines it.
        /// </summary>
        public static AssemblyBuilder DefineDynamicAssembly(this AppDomain domain, AssemblyName name, AssemblyBuilderAccess access)
        {
            return AssemblyBuilder.DefineDynamicAssembly(name, access);
        }
    }
}
