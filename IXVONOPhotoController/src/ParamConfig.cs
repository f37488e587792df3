/*
 * Reads filter parameter metadata from an XML file embedded in the assembly. The constructor loads
 * it once, and FindParam looks up one param by filter class and param name and returns its
 * attributes as strings.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

namespace IXVONO.PhotoController
{
    public sealed class ParamConfig : IDisposable
    {
        const string configFile = "param.config.xml";

        XmlDocument doc;

        public ParamConfig()
        {
            doc = LoadXMLStream();
        }
        private XmlDocument LoadXMLStream()
        {
            Assembly assembly = this.GetType().Assembly;
            XmlDocument d = new XmlDocument();
            string[] resources = assembly.GetManifestResourceNames();
            foreach (string name in resources)
            {
                // Resource names are compared in lower case, and only the first name ending in the
                // config file name is loaded; when none matches, the document stays empty.
                if (name.ToLower().EndsWith(configFile))
                {
                    Stream stream = assembly.GetManifestResourceStream(name);
                    d.Load(stream);
                    stream.Close();
                    stream.Dispose();
                    break;
                }
            }
            return d;
        }

        public bool FindParam(string className, string name, 
            out string type, out string max, out string min, out string defaultValue)
        {
            max = String.Empty;
            min = String.Empty;
            defaultValue = String.Empty;
            type = String.Empty;
            if (String.IsNullOrEmpty(className) || String.IsNullOrEmpty(name))
            {
                return false;
            }
            if (doc == null)
            {
                return false;
            }
            XmlElement root = doc.DocumentElement;
            // The XPath is relative to the root, e.g.
            // filter[@class='SmoothFilter']/param[@name='Level'] selects that param under a filter
            // child of the root.
            string path = "filter[@class='" + className + "']/param[@name='" + name + "']";
            XmlNode node = root.SelectSingleNode(path);
            if (node == null)
            {
                return false;
            }
            try
            {
                if (node.Attributes["max"] != null)
                {
                    max = node.Attributes["max"].Value;
                }
                if (node.Attributes["min"] != null)
                {
                    min = node.Attributes["min"].Value;
                }
                // type and default are required: a missing one throws inside the try, and the
                // catch returns false, possibly with max and min already filled; max and min are
                // optional.
                type = node.Attributes["type"].Value;
                defaultValue = node.Attributes["default"].Value;
            }
            catch
            {
                return false;
            }
            return true;
        }	

        public void Dispose()
        {
            // After Dispose, FindParam returns false for every lookup.
            doc = null;
        }
    }
}
