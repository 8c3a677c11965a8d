namespace C1.Pdf.Reader
{
    /// <summary>
    /// Represents some generic password.
    /// </summary>
    internal class Password
    {
        /// <summary>
        /// The meaning of Value depends on the check that produced it; see CheckUserPassword and
        /// CheckOwnerPassword.
        /// </summary>
        private byte[] _value;
        private bool _isPassword;

        /// <summary>
        /// Represents the password bytes produced by the password check.
        /// </summary>
        public byte[] Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Represents if the checked password is valid.
        /// </summary>
        public bool IsPassword
        {
            get { return _isPassword; }
            set { _isPassword = value; }
        }
    }

    /// <summary>
    /// Represents results of a user password check
    /// </summary>
    internal class UserPassword : Password
    {

    }

    /// <summary>
    /// Represent the results of an owner password check
    /// </summary>
    internal class OwnerPassword : Password
    {

    }
}
