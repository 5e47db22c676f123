namespace KSopt.Exceptions
{
    /// <summary>
    /// An Exception associated with the main path of KSopt sewage network 
    /// </summary>
    class PathException : KsoptBaseException
    {
        public PathException(string msg, System.Exception? inner = null) : base(msg, inner)
        {

        }

        /// <summary>
        /// The constructor never sets this, so it stays null until assigned.
        /// </summary>
        public string UserMsg { get; set; }


    }
}
