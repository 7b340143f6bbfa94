/*
 * Loads one language's messages at a time from an XML document of lang groups, each holding m
 * elements keyed by id. The current language is kept as an index into the ids read at
 * construction. Every change of language through langId, langNum or setNextLang reloads the
 * message table, which getMessage and the indexer then read.
 */
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using ActionLib.Common.Logging;
using System;
using ActionLib.Platforms;

namespace Melrelix.Data.Localization
{
    public class MessageBundle
	{
		const string PAD_MESSAGE_SUFFIX = "$pad";
		const string PHONE_MESSAGE_SUFFIX = "$phone";
		public string this[string id] { get { return getMessage(id); } }
		
		Dictionary<string, string> _messages;
		XDocument _xml;
		string[] _availableLangs;
		int _langNum;

		
		public MessageBundle(XDocument data)
		{
			_xml = data;
            // Ids come in document order, and _langNum starts at 0, so the first lang group is
            // loaded by default.
            _availableLangs = _xml.Root.Elements("lang").Select(it => it.Attribute("id").Value).ToArray();
			readMessages();
		}
		
		static readonly Logger _logger = Logger.create<MessageBundle>();
		
		private void readMessages()
		{
			_messages = new Dictionary<string, string>();
			var lang = getGroup(langId);
			// Descendants finds m elements at any depth inside the group. If an id is repeated,
			// the last one's text is kept.
			foreach(var xMessage in lang.Descendants("m"))
			{
				var id = xMessage.Attribute("id").Value;
				var message = xMessage.Value;
				_messages[id] = message;
			}
		}
		
		private XElement getGroup(string id)
		{
            var langList = _xml.Root.Elements("lang").Where(it => (string)it.Attribute("id") == id).ToArray();
            // Only the first group with a matching id is used. If no group matches, the result is
            // null.
            return langList.Length > 0 ? langList[0] : null;
		}

        public string platformMessageIdSuffix
        {
            get {
				if(AppPlatform.instance.deviceType == DeviceType.IPAD)
					return PAD_MESSAGE_SUFFIX;
				return PHONE_MESSAGE_SUFFIX;
			}
        }
		
		public string getMessage(string id)
		{
			string message;
			
			if(_messages.TryGetValue(id, out message))
				return message;
			
			// Tried only after the exact id misses. On an iPad, touchTheMsg falls back to
			// touchTheMsg$pad, and on any other device to touchTheMsg$phone.
			if(_messages.TryGetValue(id + platformMessageIdSuffix, out message))
				return message;
			
			_logger.error(string.Format("Message with id={0} does not exist", id));
			return "UNDEFINED!";
		}
		
		public string langId
        {
			get { return _availableLangs[_langNum]; }
			set {
				// An id that is not in the list gives index -1, and the reload then reads
				// _availableLangs[-1], which throws IndexOutOfRangeException.
				_langNum = Array.IndexOf(_availableLangs, value);
				readMessages();
			}
		}
		
        public int langNum
        {
            get { return _langNum; }
            set
            {
                // The value is not range-checked here, so an out-of-range number throws when the
                // reload reads langId.
                _langNum = value;
                readMessages();
            }
        }
		
		public string[] availableLangs
        {
            get { return _availableLangs; }
        }
		
		public void setNextLang()
		{
			// Cycles through the languages and wraps around: with three languages, index 2 goes
			// back to 0.
			langNum = (_langNum < _availableLangs.Length - 1) ? _langNum + 1
				: 0;
		}
	}
}
