using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    // The licensing members the print preview pane of part 026 calls (issue 22), in no part: written from their callers.
    // None of them makes a licence valid: the pane validates itself through ProviderInfo.Validate as every control does,
    // and the licence provider below answers with the same ProviderInfo result.

    /// <summary>
    /// Which module makes a document: the engine's own module, or a preview pane acting for it (documents the pane makes
    /// itself, e.g. when opening a file, carry the pane's module information).
    /// </summary>
    internal sealed class ModuleInfo
    {
        internal ModuleInfo(Type moduleType)
            : this(moduleType, false)
        {
        }

        private ModuleInfo(Type moduleType, bool madeByPane)
        {
            ModuleType = moduleType;
            MadeByPane = madeByPane;
        }

        /// <summary>The type whose assembly is the module.</summary>
        internal Type ModuleType { get; private set; }

        /// <summary>Whether a preview pane makes the document on the module's behalf.</summary>
        internal bool MadeByPane { get; private set; }

        internal ModuleInfo ForPane()
        {
            return MadeByPane ? this : new ModuleInfo(ModuleType, true);
        }
    }

    internal partial class ProviderInfo
    {
        /// <summary>
        /// The strong-name part of the design-time assemblies' names. The assemblies of this build are not signed, so a
        /// design-time type is named by its simple assembly name only.
        /// </summary>
        internal const string PublicKeyString = "";

        /// <summary>The module information of a document a preview pane makes for <paramref name="moduleInfo"/>'s module.</summary>
        internal static ModuleInfo GetModuleInfoForPane(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null)
                throw new ArgumentNullException("moduleInfo");
            return moduleInfo.ForPane();
        }
    }

    /// <summary>
    /// The licence provider of the preview pane: gives the component model the result of ProviderInfo.Validate, a licence
    /// only where that result is valid (an exception or null otherwise, as <paramref name="allowExceptions"/> asks).
    /// </summary>
    internal class CustomLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> data;
            try
            {
                data = ProviderInfo.Validate(type, instance, false);
            }
            catch (LicenseException)
            {
                if (allowExceptions)
                    throw;
                return null;
            }
            if (data != null && data.IsValid)
                return new ValidatedLicense(type);
            if (allowExceptions)
                throw new LicenseException(type, instance);
            return null;
        }

        private sealed class ValidatedLicense : License
        {
            private readonly string _key;

            public ValidatedLicense(Type type)
            {
                _key = type.FullName;
            }

            public override string LicenseKey
            {
                get { return _key; }
            }

            public override void Dispose()
            {
            }
        }
    }
}
