/*
 * Treats one XML element as a flat settings store in which each value is a child element named
 * after its key. Reads look up the first child with that name and return a default, or leave a ref
 * argument untouched, when it is missing. Writes always append a new child, so writing one name
 * twice leaves two elements and later reads see only the first. Floats are written and parsed with
 * the invariant culture so the decimal separator doesn't depend on the current locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Melrelix.Data
{
    public class XmlConfig
    {
        XElement _xml;

        public XmlConfig(XDocument xml)
        {
            // A document without a root gets a placeholder element, so every read returns its
            // default instead of throwing.
            _xml = xml.Root ?? new XElement("empty");
        }

        public XmlConfig(String rootName)
        {
            _xml = new XElement(rootName);
        }

        public XDocument xml
        {
            get { return new XDocument(_xml); }
        }

        public bool readBool(String name, bool defaultValue)
        {
            XElement element = _xml.Element(name);
            // Text other than "true" or "false" (in any letter case) throws FormatException, and
            // an empty element counts as present, so the default is not used for it.
            return (element == null ? defaultValue : Convert.ToBoolean(element.Value));
        }

        public int readInt(String name, int defaultValue)
        {
            XElement element = this._xml.Element(name);
            return (element == null ? defaultValue : xmlToInt(element));
        }

        public void readInt(String name, ref int value)
        {
            XElement element = this._xml.Element(name);
            if (element != null)
                value = xmlToInt(element);
        }

        static int xmlToInt(XElement element)
        {
            // Non-numeric text throws FormatException, and values outside the Int32 range throw
            // OverflowException; neither exception is caught here.
            return Convert.ToInt32(element.Value);
        }

        public float readFloat(String name, float defaultValue)
        {
            XElement element = this._xml.Element(name);
            return (element == null ? defaultValue : xmlToFloat(element));
        }

        public void readFloat(String name, ref float value)
        {
            XElement element = this._xml.Element(name);
            if (element != null)
                value = xmlToFloat(element);
        }

        static float xmlToFloat(XElement element)
        {
            return Convert.ToSingle(element.Value, CultureInfo.InvariantCulture);
        }

        public void writeBool(String name, bool value)
        {
            _xml.Add(new XElement(name, value));
        }

        public void writeInt(String name, int value)
        {
            _xml.Add(new XElement(name, value));
        }

        public void writeFloat(String name, float value)
        {
            var stringValue = value.ToString(CultureInfo.InvariantCulture);
            _xml.Add(new XElement(name, stringValue));
        }

        /// <summary>
        /// Only keys already in dict are updated, and others are ignored. A key that keyFunc can't
        /// resolve (KeyNotFoundException) skips its entry, but an exception thrown by valueFunc
        /// propagates to the caller.
        /// </summary>
        public void readDictionary<K, V>(String name, Dictionary<K, V> dict, Func<String, K> keyFunc, Func<String, V> valueFunc)
            where K : class
        {
            var element = _xml.Element(name);
            if (element == null) return;

            foreach (var item in element.Elements())
            {
                K key;
                try
                {
                    key = keyFunc(item.Element("key").Value);
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }

                V value = valueFunc(item.Element("value").Value);
                if (dict.ContainsKey(key))
                {
                    dict[key] = value;
                }
            }
        }

        /// <summary>
        /// Writes the layout that readDictionary expects: a key of "a" with value 3 becomes
        /// &lt;name&gt;&lt;entry&gt;&lt;key&gt;a&lt;/key&gt;&lt;value&gt;3&lt;/value&gt;&lt;/entry&gt;&lt;/name&gt;,
        /// with values formatted by ToString unless valueFunc is given.
        /// </summary>
        public void writeDictionary<K>(String name, Dictionary<K, int> dict, Func<K, String> keyFunc, Func<int, String> valueFunc = null)
        {
            if (valueFunc == null) valueFunc = v => v.ToString();

            var element = new XElement(name);
            foreach (var item in dict)
            {
                XElement xElement = (new XElement("entry", new XElement("key", keyFunc(item.Key)), new XElement("value", valueFunc(item.Value))));
                element.Add(xElement);
            }
            _xml.Add(element);
        }
    }
}
