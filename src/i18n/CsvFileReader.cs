using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvHelper;

namespace i18n
{
	/// <summary>
	/// Reads rows of CSV text from a stream. A field in quotes may hold delimiters, line breaks and
	/// doubled quotes, which stand for one quote.
	/// </summary>
	public class CsvFileReader : IDisposable
	{
		public char Delimiter = ',';
		public char Quote = '"';

		private StreamReader _reader;
		private EmptyLineBehavior _emptyLineBehavior;

		public CsvFileReader(Stream a_stream, EmptyLineBehavior a_emptyLineBehavior)
		{
			_reader = new StreamReader(a_stream);
			_emptyLineBehavior = a_emptyLineBehavior;
		}

		/// <summary>
		/// Replaces the content of a_columns with the fields of the next row. Returns false when no
		/// row is left, or at an empty line with EndOfFile. Example: <c>a,"b,""c"""</c> gives
		/// <c>a</c> and <c>b,"c"</c>.
		/// </summary>
		public bool ReadRow(List<string> a_columns)
		{
			a_columns.Clear();

			string line = _reader.ReadLine();
			// An empty line gives no column, one empty column, the end, or is skipped.
			while (line != null && line.Length == 0)
			{
				switch (_emptyLineBehavior)
				{
					case EmptyLineBehavior.NoColumns:
						return true;
					case EmptyLineBehavior.EmptyColumn:
						a_columns.Add(string.Empty);
						return true;
					case EmptyLineBehavior.EndOfFile:
						return false;
				}
				line = _reader.ReadLine();
			}
			if (line == null)
			{
				return false;
			}

			StringBuilder field = new StringBuilder();
			int pos = 0;
			while (true)
			{
				field.Length = 0;
				if (pos < line.Length && line[pos] == Quote)
				{
					pos++;
					while (true)
					{
						if (pos == line.Length)
						{
							// The line ends inside the quotes: the field goes on over the next line.
							// An unclosed quote at the end of the stream keeps what was read.
							string next = _reader.ReadLine();
							if (next == null)
							{
								break;
							}
							field.Append('\n');
							line = next;
							pos = 0;
						}
						else if (line[pos] != Quote)
						{
							field.Append(line[pos++]);
						}
						else if (pos + 1 < line.Length && line[pos + 1] == Quote)
						{
							field.Append(Quote);
							pos += 2;
						}
						else
						{
							pos++;
							break;
						}
					}
				}
				// Unquoted text, or any text after a closing quote, runs up to the delimiter.
				while (pos < line.Length && line[pos] != Delimiter)
				{
					field.Append(line[pos++]);
				}
				a_columns.Add(field.ToString());

				// A delimiter at the end of the line is followed by one more, empty, field.
				if (pos >= line.Length)
				{
					return true;
				}
				pos++;
			}
		}

		public void Dispose()
		{
			_reader.Dispose();
		}
	}
}
