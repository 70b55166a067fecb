/*
 * Collects header names, destination plugins, events and an optional error code, and GetMessage
 * builds the XML text by string concatenation in the layout XMLReader parses. Fields and lists can
 * be set in any order before GetMessage. Each call rebuilds the whole string from the current
 * state, so later additions appear in later calls. Every attribute value and text is passed
 * through SecurityElement.Escape.
 */
using System;
using System.Collections;
using System.Security;

namespace Jalvonex.Utilities
{
	public class XMLWriter
	{
		public string SrcPluginMgrName;
		public string SrcPluginName;
		public string DestPluginMgrName;
		public string ErrorCode;
		
		/// <summary>
		/// Both lists keep the order in which items were added, and AddDestPlugin and AddEvent are
		/// the only ways to fill them.
		/// </summary>
		private ArrayList DestPluginNames = new ArrayList();
		private EventItemList Events = new EventItemList();
		
		public XMLWriter()
		{
		}
		
		public void AddDestPlugin(string name)
		{
			DestPluginNames.Add(name);
		}
		
		public void AddEvent(string name, string type, string result, string value)
		{
			EventItem item = new EventItem(name,type,result,value);
			Events.Add(item);
		}
		
		public string GetMessage()
		{
			string str = "<" + XMLTags.XML_TAG +">" + '\n';
			str = str + "<" + XMLTags.MSG_TAG +">" + '\n';
			str = str + "\t" + "<" + XMLTags.HEADER_TAG + ">" + '\n';
			// The source plugin is nested inside the source manager element, and the destination
			// plugins are nested inside the destination manager element.
			str = str + "\t\t" + "<" + XMLTags.SRC_PLUGIN_MGR_TAG + " " + XMLTags.NAME_TAG + "=" + "\"" + SecurityElement.Escape(SrcPluginMgrName) + "\"" + ">" + '\n';
			str = str + "\t\t\t" + "<" + XMLTags.SRC_PLUGIN_TAG + " " + XMLTags.NAME_TAG + "=" + "\"" + SecurityElement.Escape(SrcPluginName) + "\"" + "/>" + '\n';
			str = str + "\t\t" + "</" + XMLTags.SRC_PLUGIN_MGR_TAG + ">" + '\n';
			str = str + "\t\t" + "<" + XMLTags.DEST_PLUGIN_MGR_TAG + " " + XMLTags.NAME_TAG + "=" + "\"" + SecurityElement.Escape(DestPluginMgrName) + "\"" + ">" + '\n';
			
			foreach(string entry in DestPluginNames)
			{
				str = str + "\t\t\t" + "<" + XMLTags.DEST_PLUGIN_TAG + " " + XMLTags.NAME_TAG + "=" + "\"" + SecurityElement.Escape(entry) + "\"" + "/>" + '\n';
			}
			
			str = str + "\t\t" + "</" + XMLTags.DEST_PLUGIN_MGR_TAG + ">" + '\n';
			str = str + "\t" + "</" + XMLTags.HEADER_TAG + ">" + '\n';
			
			str = str + "\t" + "<" + XMLTags.BODY_TAG + ">" + '\n';

			// The error code comes before the events in the body and is left out entirely when
			// null.
			if (ErrorCode != null)
				str = str + "\t\t" + "<" + XMLTags.ERROR_TAG + ">" + SecurityElement.Escape(ErrorCode) + "</" + XMLTags.ERROR_TAG + ">" + '\n';
			
			foreach(EventItem item in Events)
			{
				str = str + "\t\t" + "<" + XMLTags.EVENT_TAG + " ";
					
				// Null event fields are left out as attributes, and a null Value gives a
				// self-closing element; for example, a name "a" with everything else null gives
				// <event name="a" />.
				if(item.Name != null)
					str = str + XMLTags.NAME_TAG + "=" + "\"" + SecurityElement.Escape(item.Name) + "\" ";
				if(item.Type != null)
					str = str + XMLTags.TYPE_TAG + "=" + "\"" + SecurityElement.Escape(item.Type) + "\" ";
				if(item.Result != null)
					str = str + XMLTags.RESULT_TAG + "=" + "\"" + SecurityElement.Escape(item.Result) + "\" ";
				if(item.Value != null)
					str = str + ">" + SecurityElement.Escape(item.Value) + "</" + XMLTags.EVENT_TAG + ">" + "\n";
				else
					str = str + "/>" + "\n";
				
			}
			
			str = str + "\t" + "</" + XMLTags.BODY_TAG + ">" + '\n';
			str = str + "</" + XMLTags.MSG_TAG +">" + '\n';
			return str;
		}
	}
}
