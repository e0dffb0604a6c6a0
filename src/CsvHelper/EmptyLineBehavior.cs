namespace CsvHelper
{
    /// <summary>
    /// Indicates what action to take when empty lines are found.
    /// </summary>
    public enum EmptyLineBehavior
    {
        /// <summary>
        /// Don't read any columns.
        /// </summary>
        NoColumns,

        /// <summary>
        /// Reads a single, empty column.
        /// </summary>
        EmptyColumn,

        /// <summary>
        /// Ignores Empty lines.
        /// </summary>
        Ignore,

        /// <summary>
        /// Stops reading when an empty line is found.
        /// </summary>
        EndOfFile
    }
}
