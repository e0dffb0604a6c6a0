using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CsvHelper
{
	/// <summary>
	/// Thrown when an error is detected while reading CSV data.
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Ok for now" )]
	[Serializable]
	public class CsvReaderException : CsvException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvReaderException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CsvReaderException( string message ) : base(message)
		{
		}

#if !NETSTANDARD
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReaderException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected CsvReaderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
#endif
    }
}
