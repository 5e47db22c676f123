/*
 * Decodes a UTF-8 XML server response and reads the key and error texts under root. A known error
 * code becomes its matching exception, and otherwise the key is returned in ParsedData.
 */
using System;
using System.Text;
using System.Xml;

namespace Manager;
public class ServerDataResponseException : Exception
{
    public ServerDataResponseException(Exception inner) : base("", inner) { }
}

public class InvalidUserOrPasswordException : Exception
{
    public InvalidUserOrPasswordException() : base() { }
}

public class InvalidRequestKeyException : Exception
{
    public InvalidRequestKeyException() : base() { }
}

public class ParsedData
{
    public string ActivationKey { get; set; }
}

public class ServerDataParser
{
    public static ParsedData Parse(byte[] response)
    {
        var content = Encoding.UTF8.GetString(response);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(content);

        ParsedData result = new ParsedData();

        // The document must contain root with both key and error children, because the indexer
        // returns null for a missing element and InnerText then throws.
        var key = doc["root"]["key"].InnerText;
        var error = doc["root"]["error"].InnerText;

        // An error text other than tech, key or credentials matches no case, and the key is still
        // returned.
        if (!string.IsNullOrEmpty(error))
        {
            switch (error)
            {
                case "tech":
                    throw new ServerDataResponseException(null);
                case "key":
                    throw new InvalidRequestKeyException();
                case "credentials":
                    throw new InvalidUserOrPasswordException();
            }
        }

        result.ActivationKey = key;

        return result;
    }
}
