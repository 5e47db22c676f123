/*
 * Loads the authentication URLs from authentication.xml in the executing assembly's folder, one
 * for each Url element under C123Authentication/UrlCollection, and throws when the list comes out
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;

namespace Manager.Model
{
  class UrlManager
  {
    public static String FileName = "authentication.xml";
    //Get the Urls from the xml file
    public static IEnumerable<String> GetAuthenticationUrls()
    {
      // read all possible URLs from file
      var results = new List<String>();
      var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

      var doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.Load(Path.Combine(path, UrlManager.FileName));
      // A missing C123Authentication or UrlCollection element yields null here, so the chained
      // call throws NullReferenceException.
      var collection = doc["C123Authentication"]["UrlCollection"].SelectNodes("Url");

      foreach (XmlNode node in collection)
      {
        results.Add(node.InnerText);
      }

      if (results.Count == 0)
        throw new InvalidDataException(string.Format("No Urls found in file."));

      return results;
    }
  }
}
