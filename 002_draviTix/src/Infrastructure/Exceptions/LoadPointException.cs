/*
 * An exception for a node whose text cannot be parsed into a Point3d, keeping the node's name, id
 * and text.
 */
using System;
using System.Linq;

namespace _draviTix.Infrastructure.Exceptions
{
    internal class LoadPointException : Exception
    {
        public string NodeName { get; }
        public string NodeId { get; }
        public string NodeValue { get; }

        public LoadPointException(string nodeName, string nodeId, string parsingText)
        {
            this.NodeName = nodeName;
            NodeId = nodeId;
            NodeValue = parsingText;
        }
        /// <summary>
        /// ToString returns only this sentence, without the exception type or stack trace. The base
        /// constructor gets no message.
        /// </summary>
        public override string ToString()
        {
            return $"Node '{NodeName}' with id '{NodeId}' can't parse Point3d from data '{NodeValue}'";
        }
    }

}
