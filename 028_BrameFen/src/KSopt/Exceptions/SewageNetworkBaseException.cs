using MyExceptions;

namespace KSopt.Exceptions
{
    /// <summary>
    /// The exceptions which are related to the usage of the BrameFen.Networks.SewageNetwork class
    /// </summary>
    class SewageNetworkBaseException : MyExceptions.Exception
    {
        /// <summary>
        /// The exceptions which are related to the usage of the BrameFen.Networks.SewageNetwork class
        /// </summary>
        /// <param name="msg">Exception message</param>
        /// <param name="inner">Inner exception- causing this one</param>
        public SewageNetworkBaseException(string msg, System.Exception? inner = null) : base(msg, inner) { }
    }

    /// <summary>
    /// This family derives from MyExceptions.Exception, not KsoptBaseException, so handlers for
    /// KsoptBaseException never catch it.
    /// </summary>
    class SewageNetworkElementException : SewageNetworkBaseException
    {
        /// <summary>
        /// An exception thrown when there is an error related to the Network Data class.
        /// </summary>
        public SewageNetworkElementException(string msg) : base(msg, null) { }
    }

    /// <summary>
    /// Its constructor passes a null inner exception, so the cause chain starts here.
    /// </summary>
    class SewageNetworkException : SewageNetworkBaseException
    {
        /// <summary>
        /// An exception thrown when there is an error related to the Network classes.
        /// </summary>
        public SewageNetworkException(string msg) : base(msg, null) { }
    }

    /// <summary>
    /// Differs from its siblings only by type, so callers tell them apart by catching the concrete
    /// class.
    /// </summary>
    class SewageNetworkManagerException : SewageNetworkBaseException
    {
        /// <summary>
        /// An exception thrown when there is an error related to the Network classes.
        /// </summary>
        public SewageNetworkManagerException(string msg) : base(msg, null) { }
    }
}
