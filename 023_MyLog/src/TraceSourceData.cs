namespace MyLog
{
    /// <summary>
    /// Extra data of Trace message
    /// </summary>
    internal class TraceSourceData
    {
        /// <summary>
        /// Filled by the caller attributes in TraceSourceExtensions; the listeners print only the
        /// file name part of FilePath.
        /// </summary>
        public int LineNumber { get; set; }
        public string FilePath { get; set; }
        public string MethodName { get; set; }
    }
}
