// Stand-in for Unity's Xcode API property lists (UnityEditor.iOS.Xcode.PlistDocument): parses an
// Apple XML property list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace UnityEditor.iOS.Xcode
{
    public class PlistDocument
    {
        public PlistElementDict root;

        public PlistDocument()
        {
            root = new PlistElementDict();
        }

        /// <summary>
        /// Reads an XML property list whose top element is a dict. Only the kinds the game reads
        /// (dict, string, integer) are kept; others are skipped.
        /// </summary>
        public void ReadFromString(string text)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
                doc = XDocument.Load(reader);

            XElement plist = doc.Root;
            if (plist == null || plist.Name.LocalName != "plist")
                throw new FormatException("Not a property list: the root element is not <plist>");
            XElement first = null;
            foreach (XElement element in plist.Elements())
            {
                first = element;
                break;
            }
            PlistElementDict dict = first == null ? null : ReadElement(first) as PlistElementDict;
            if (dict == null)
                throw new FormatException("Not a property list: the top element is not a <dict>");
            root = dict;
        }

        private static PlistElement ReadElement(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "string":
                    return new PlistElementString(element.Value);
                case "integer":
                    return new PlistElementInteger(int.Parse(element.Value.Trim(), CultureInfo.InvariantCulture));
                case "dict":
                    var dict = new PlistElementDict();
                    string key = null;
                    foreach (XElement child in element.Elements())
                    {
                        if (child.Name.LocalName == "key")
                        {
                            key = child.Value;
                            continue;
                        }
                        PlistElement value = ReadElement(child);
                        // A key whose value is of a skipped kind, such as an array, a boolean or a
                        // real, is left out of the dict altogether, where Unity's reader would
                        // keep it with an element of that kind.
                        if (key != null && value != null)
                            dict.values[key] = value;
                        key = null;
                    }
                    return dict;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// A value in a property list. The As... methods throw InvalidCastException when the value is
    /// of another kind.
    /// </summary>
    public class PlistElement
    {
        public string AsString()
        {
            return ((PlistElementString)this).value;
        }

        public int AsInteger()
        {
            return ((PlistElementInteger)this).value;
        }
    }

    public class PlistElementString : PlistElement
    {
        public string value;

        public PlistElementString(string v)
        {
            value = v;
        }
    }

    public class PlistElementInteger : PlistElement
    {
        public int value;

        public PlistElementInteger(int v)
        {
            value = v;
        }
    }

    /// <summary>
    /// Only the values map is given; Unity's dict also has an indexer and setters such as SetString
    /// and SetInteger, which are absent here.
    /// </summary>
    public class PlistElementDict : PlistElement
    {
        public Dictionary<string, PlistElement> values = new Dictionary<string, PlistElement>();
    }
}
