using System;

namespace QfmCommon.Exceptions
{
    public class QfmException : Exception
    {
        public QfmException(string message) : base(message) { }

        public QfmException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class QfmArgumentException : QfmException
    {
        public QfmArgumentException(string message) : base(message) { }
    }

    /// <summary>
    /// A backup or vault could not be decrypted with the name and key given.
    /// </summary>
    public class QfmCryptoException : QfmException
    {
        public QfmCryptoException(string message, Exception innerException) : base(message, innerException) { }
    }
}
