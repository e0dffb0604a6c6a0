using System;
using System.Runtime.Serialization;

namespace CsvHelper
{
	/// <summary>
	/// The base of the exceptions thrown for CSV data or configuration.
	/// </summary>
	[Serializable]
	public class CsvException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CsvException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CsvException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The exception that caused this one.</param>
		public CsvException(string message, Exception innerException) : base(message, innerException)
		{
		}

#if !NETSTANDARD
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected CsvException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
#endif
	}
}
