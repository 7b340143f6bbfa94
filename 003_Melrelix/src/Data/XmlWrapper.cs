/*
 * Works the same way as XmlConfig, treating one XML element as a store of named child values, and
 * adds strings, longs, dates, bool dictionaries and collections. The wrapped element is returned
 * directly rather than copied, so writes land in the caller's tree. Reads fall back to defaults
 * when an element is missing. Parse failures are swallowed in readLong and in dictionary values,
 * but the other readers let them propagate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Melrelix.Data
{
	public class XmlWrapper
	{
		XElement _xml;

		public XmlWrapper(XDocument xml)
		{
            // A rootless document is replaced by a placeholder element, so every read returns its
            // default.
            _xml = xml.Root ?? new XElement("empty");
		}

        public XmlWrapper(XElement xml)
        {
            // The element is wrapped without copying, so every write changes the caller's tree in
            // place.
            _xml = xml;
        }

        public XmlWrapper(String rootName = "data")
        {
            _xml = new XElement(rootName);
        }

		public XElement xml
		{
			get { return _xml; }
		}

        public string readString(string name, string defaultValue = "")
        {
            XElement element = _xml.Element(name);
            // An element that is present but empty returns "", not defaultValue.
            return element == null ? defaultValue : element.Value;
        }

        public void writeString(String name, String value)
        {
            _xml.Add(new XElement(name, value));
        }

        public bool readBool(String name, bool defaultValue = false)
        {
            XElement element = _xml.Element(name);
            return element == null ? defaultValue : Convert.ToBoolean(element.Value);
        }

        /// <summary>
        /// When the element is missing, the caller's value stays as it was.
        /// </summary>
        public void readBool(String name, ref bool value)
        {
            XElement element = _xml.Element(name);
            if (element != null)
                value = Convert.ToBoolean(element.Value);
        }

        public void writeBool(String name, bool value)
        {
            _xml.Add(new XElement(name, value));
        }

        public int readInt(String name, int defaultValue = 0)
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

        public void writeInt(String name, int value)
        {
            _xml.Add(new XElement(name, value));
        }

        static int xmlToInt(XElement element)
        {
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

        public void writeFloat(String name, float value)
        {
            var stringValue = value.ToString(CultureInfo.InvariantCulture);
            _xml.Add(new XElement(name, stringValue));
        }

        static float xmlToFloat(XElement element)
        {
            return Convert.ToSingle(element.Value, CultureInfo.InvariantCulture);
        }

        public long readLong(String name, long defaultValue)
        {
            var element = _xml.Element(name);
            try
            {
                // Malformed or out-of-range text also returns defaultValue, because every
                // exception is caught.
                return (element == null ? defaultValue : long.Parse(element.Value));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void writeLong(String name, long value)
        {
            var stringValue = value.ToString(CultureInfo.InvariantCulture);
            _xml.Add(new XElement(name, stringValue));
        }

        /// <summary>
        /// A present but unparsable element makes readLong return 0, so the result is
        /// DateTime.MinValue, not defaultValue.
        /// </summary>
        public DateTime readDate(String name, DateTime defaultValue)
        {
            var element = _xml.Element(name);
            if (element == null)
            {
                return defaultValue;
            }
            var data = readLong(name, 0);
            var dateTime = new DateTime(data);
            return dateTime;
        }

        public void writeDate(String name, DateTime date)
        {
            // Only Ticks are stored, so a date read back always has DateTimeKind.Unspecified,
            // whatever its Kind was when written.
            XElement xElement = new XElement(name, date.Ticks);
            _xml.Add(xElement);
        }

        /// <summary>
        /// Unlike XmlConfig, a value that valueFunc can't convert becomes default(V), for example 0
        /// for int, and is still stored if its key is already in dict.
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

                V value;
                try
                {
                    value = valueFunc(item.Element("value").Value);
                }
                catch
                {
                    value = default(V);
                }

                if (dict.ContainsKey(key))
                {
                    dict[key] = value;
                }
            }
        }

        /// <summary>
        /// Collects every entry into a new dictionary, with no filtering against existing keys. A
        /// repeated key keeps its last value. Exceptions from keyFunc or valueFunc propagate, so an
        /// unknown key aborts the whole read.
        /// </summary>
        public Dictionary<K, V> readDictionary<K, V>(String name, Func<String, K> keyFunc, Func<String, V> valueFunc)
            where K : class
        {
            var dictionary = new Dictionary<K, V>();
            var element = _xml.Element(name);
            if (element == null) return dictionary;

            foreach (var item in element.Elements())
            {
                V value = valueFunc(item.Element("value").Value);
                K key = keyFunc(item.Element("key").Value);
                dictionary[key] = value;
            }

            return dictionary;
        }

        public void writeDictionary<K>(String name, Dictionary<K, int> dict, Func<K, String> keyFunc = null, Func<int, String> valueFunc = null)
        {
            // By default keys are written with ToString.
            if (keyFunc == null) keyFunc = k => k.ToString();
            if (valueFunc == null) valueFunc = v => v.ToString();

            var element = new XElement(name);
            foreach (var item in dict)
            {
                XElement xElement = (new XElement("entry", new XElement("key", keyFunc(item.Key)), new XElement("value", valueFunc(item.Value))));
                element.Add(xElement);
            }
            _xml.Add(element);
        }

        public void writeDictionary<K>(String name, Dictionary<K, bool> dict, Func<K, String> keyFunc, Func<bool, String> valueFunc = null)
        {
            // By default values are written as "True" or "False", which readBool and
            // Convert.ToBoolean read back.
            if (valueFunc == null) valueFunc = v => v.ToString();

            var element = new XElement(name);
            foreach (var item in dict)
            {
                XElement xElement = (new XElement("entry", new XElement("key", keyFunc(item.Key)), new XElement("value", valueFunc(item.Value))));
                element.Add(xElement);
            }
            _xml.Add(element);
        }

        public void writeCollection<T>(String name, IEnumerable<T> collection, Func<T, XElement> converter)
        {
            // The container element is added even when the collection is empty, so readCollection
            // then finds it and adds nothing.
            var element = new XElement(name);
            foreach (var item in collection)
            {
                element.Add(converter(item));
            }
            _xml.Add(element);
        }

        /// <summary>
        /// Items are appended without clearing the collection first, and every child is converted
        /// whatever its element name.
        /// </summary>
        public void readCollection<T>(String name, ICollection<T> collection, Func<XElement, T> converter)
        {
            var element = _xml.Element(name);
            if (element == null) return;
            foreach (var child in element.Elements())
            {
                var item = converter(child);
                collection.Add(item);
            }
        }
	}
}
