/*
 * Declares the HTTP authentication choices and a logging interface with plain and format-string
 * messages plus a read-write integer Indent.
 */
namespace BELVIVAN.Ssrs {
    public enum AuthenticationType
    {
        Negotiate, 
        NTLM,
        Basic,
    }

    public interface IReaderLog
    {
        #region ** interface
        void Log(string message);
        void Log(string format, params object[] args);
        #endregion
        #region ** object model
        int Indent { get; set;}
        #endregion
    }
}
