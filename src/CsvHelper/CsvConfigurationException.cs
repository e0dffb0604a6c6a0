using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CsvHelper
{
	/// <summary>
	/// Thrown when a CSV configuration is invalid.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Ok for now")]
	[Serializable]
	public class CsvConfigurationException : CsvException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvConfigurationException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
        public CsvConfigurationException(string message) : base(message) { }
        
        public CsvConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }
#if !NETSTANDARD
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvConfigurationException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected CsvConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
#endif
    }
}
