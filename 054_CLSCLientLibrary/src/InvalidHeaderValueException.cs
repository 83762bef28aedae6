/*
 * Exception raised when a request header has no usable value, carrying the header's name along
 * with the message.
 */
using System;
using System.Runtime.Serialization;

namespace CLSClientLibrary
{
    class InvalidHeaderValueException : Exception
    {
        private const string HeaderNameString = "HeaderName";

        /// <summary>
        /// Leaves HeaderName null.
        /// </summary>
        public InvalidHeaderValueException() { }
        public InvalidHeaderValueException(string headerName, string message) : base(message) { this.headerName = headerName; }
        public InvalidHeaderValueException(string headerName, string message, Exception innerException) : base(message, innerException) { this.headerName = headerName; }
        /// <summary>
        /// Restores the header name during deserialization by reading the same key that
        /// GetObjectData writes, so the two must stay in step.
        /// </summary>
        protected InvalidHeaderValueException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            headerName = info.GetString(HeaderNameString);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(HeaderNameString, headerName);
            base.GetObjectData(info, context);
        }

        public string HeaderName { get { return headerName; } }

        private string headerName;
    }
}
