/*
 * Declares licensing types only, with no logic: a three-value license status, the activation
 * states a license can reach, a read-only contract for license data tied to a product type, and
 * enums for a license dialog's kind and its web link target. ILicenseData is covariant in its
 * product type, which must derive from Product and have a parameterless constructor.
 */
using System;

namespace C1.Util.Licensing
{
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }
}

namespace GrapeCity.Common
{
    #region License

    #region Enum

    internal enum ActivationState
    {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired
    }

    #endregion Enum

    internal interface ILicenseData<out T> where T : Product, new()
    {
        T Product
        {
            get;
        }

        ActivationState State
        {
            get;
        }

        string LicenseText
        {
            get;
        }

        #region Additional

        bool Trial
        {
            get;
        }

        string Edition
        {
            get;
        }

        string Features
        {
            get;
        }

        string Domains
        {
            get;
        }

        string SerialKey
        {
            get;
        }

        string MachineName
        {
            get;
        }

        bool IsRuntime
        {
            get;
        }

        #endregion Additional

        /// <summary>
        /// The only member of this contract with a setter, so implementers must let this flag
        /// change after the object is built.
        /// </summary>
        bool ShouldNag
        {
            get;
            set;
        }

        bool IsValid
        {
            get;
        }

        System.DateTime BaseDate
        {
            get;
        }

        int GetLeftDays();
        /// <summary>
        /// Gives both the resulting state and the license text through out parameters, not a return
        /// value.
        /// </summary>
        void VerifyLicense(out ActivationState state, out string licenseText);
    }

    #endregion License
}

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// Represents the kind of a license dialog.
    /// </summary>
    internal enum LicenseDialogKind
    {
        /// <summary>
        /// Info kind.
        /// </summary>
        Info,

        /// <summary>
        /// Warning kind.
        /// </summary>
        Warning,

        /// <summary>
        /// Error kind.
        /// </summary>
        Error
    }

    internal enum LicenseDialogWebLinkTarget
    {
        None,
        GotoWebFAQ,
        GotoWebActivation,
        GotoWebShop,
        GotoHowToActivate,
        GotoLicenseRenewal
    }
}
