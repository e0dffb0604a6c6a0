/*
 * Feeds CSV text to CsvFileReader from an in-memory UTF-8 stream and checks the rows it returns.
 * One test covers quoted fields and the other covers each EmptyLineBehavior.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvHelper;
using i18n;
using Xunit;

public class CsvFileReaderTests
{
    static List<List<string>> Read(string a_text, EmptyLineBehavior a_behavior)
    {
        var rows = new List<List<string>>();
        var columns = new List<string>();
        using (var reader = new CsvFileReader(new MemoryStream(Encoding.UTF8.GetBytes(a_text)), a_behavior))
        {
            while (reader.ReadRow(columns))
            {
                // The same columns list is passed to every ReadRow call, so each row is stored as
                // a copy. Storing the list itself would leave every row pointing at one shared
                // object.
                rows.Add(new List<string>(columns));
            }
        }
        return rows;
    }

    [Fact]
    public void QuotedFieldsKeepDelimitersDoubledQuotesAndLineBreaks()
    {
        // Four rows are expected: the header and three records. The quoted line break stays inside
        // its field and does not start a row, and the trailing comma on the last record adds an
        // empty third column.
        var rows = Read("key,fr\na,\"x, y\"\nb,\"say \"\"hi\"\"\"\nc,\"one\ntwo\",\n", EmptyLineBehavior.Ignore);

        Assert.Equal(4, rows.Count);
        Assert.Equal(new[] { "a", "x, y" }, rows[1]);
        Assert.Equal(new[] { "b", "say \"hi\"" }, rows[2]);
        Assert.Equal(new[] { "c", "one\ntwo", "" }, rows[3]);
    }

    [Fact]
    public void EachEmptyLineBehavior()
    {
        const string text = "a\n\nb\n";

        Assert.Equal(2, Read(text, EmptyLineBehavior.Ignore).Count);
        Assert.Empty(Read(text, EmptyLineBehavior.NoColumns)[1]);
        Assert.Equal(new[] { "" }, Read(text, EmptyLineBehavior.EmptyColumn)[1]);
        // EndOfFile stops reading at the blank line, so only the row "a" comes back.
        Assert.Single(Read(text, EmptyLineBehavior.EndOfFile));
    }
}
