/*
 * Parses an XML message string once in the constructor and exposes its header names, destination
 * plugin names, events and error code as fields. Each single-valued field takes the name attribute
 * of the first matching element found anywhere in the document, and an absent element leaves it
 * null. Any exception, such as malformed XML or a matching element without a name attribute, is
 * printed to the console and stops parsing. Fields filled before the failure keep their values,
 * and the rest stay null or empty. XMLWriter.GetMessage produces the tag layout this reads.
 */
using System;
using System.Collections;
using System.Xml;

namespace Jalvonex.Utilities
{
	public class XMLReader
	{
		public readonly string SrcPluginMgrName;
		public readonly string SrcPluginName;
		public readonly string DestPluginMgrName;
		/// <summary>
		/// Created at declaration, so it is empty but never null, even when parsing fails.
		/// </summary>
		public ArrayList DestPluginNames = new ArrayList();
		public EventItemList Events = new EventItemList();
		public readonly string ErrorCode;
		
		public XMLReader(string xmlMessage)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.InnerXml = xmlMessage;
		
				XmlNodeList nameNodes = xmlDoc.GetElementsByTagName(XMLTags.SRC_PLUGIN_MGR_TAG);
				if(nameNodes.Count > 0)
				{
					SrcPluginMgrName = nameNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
				}
				
				XmlNodeList sourcePluginNodes = xmlDoc.GetElementsByTagName(XMLTags.SRC_PLUGIN_TAG);
				if(sourcePluginNodes.Count > 0)
				{
					SrcPluginName = sourcePluginNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
				}
				
				XmlNodeList destinationIPCNodes = xmlDoc.GetElementsByTagName(XMLTags.DEST_PLUGIN_MGR_TAG);
				if(destinationIPCNodes.Count > 0)
				{
					DestPluginMgrName = destinationIPCNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
				}
				
				XmlNodeList destinationPluginNodes = xmlDoc.GetElementsByTagName(XMLTags.DEST_PLUGIN_TAG);
				if(destinationPluginNodes.Count > 0)
				{
					// Names keep their document order, and duplicates are added as they appear.
					for(int i = 0; i < destinationPluginNodes.Count; i++ )
					{
						DestPluginNames.Add(destinationPluginNodes[i].Attributes[XMLTags.NAME_TAG].InnerText );
					}
				}

				XmlNodeList eventNodes = xmlDoc.GetElementsByTagName(XMLTags.EVENT_TAG);
				if(eventNodes.Count > 0)
				{
					EventItem item;
					for(int i = 0; i < eventNodes.Count; i++ )
					{
						// Each event attribute is optional, and a missing one leaves the matching
						// field null instead of failing.
						item = new EventItem();
						
						if(eventNodes[i].Attributes[XMLTags.NAME_TAG] != null)
						{
							item.Name = eventNodes[i].Attributes[XMLTags.NAME_TAG].InnerText;
						}
						if(eventNodes[i].Attributes[XMLTags.TYPE_TAG] != null)
						{
							item.Type = eventNodes[i].Attributes[XMLTags.TYPE_TAG].InnerText;
						}
						if(eventNodes[i].Attributes[XMLTags.RESULT_TAG] != null)
						{
							item.Result = eventNodes[i].Attributes[XMLTags.RESULT_TAG].InnerText;
						}
						// InnerText joins all descendant text, so an empty element gives a null
						// Value rather than an empty string; for example, <event name="a"/> yields
						// Name "a" and Value null.
						if( "" != eventNodes[i].InnerText)
						{	
							item.Value = eventNodes[i].InnerText;
						}
						
						Events.Add(item);
					}

				}
				
				XmlNodeList errorCode = xmlDoc.GetElementsByTagName(XMLTags.ERROR_TAG);
				// An error-code element with empty text counts as absent, so ErrorCode stays null.
				if(errorCode.Count > 0 && "" != errorCode[0].InnerText)
				{
					ErrorCode = errorCode[0].InnerText;
				}

			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
			}

		}
		
		/// <summary>
		/// This overridden retrieves all of the interesting parts of the XMLReader class.
		/// </summary>
		public override string ToString()
		{
			// Builds a multi-line debug dump in which events are numbered from zero in list order.
			string result = "------------------------------------------------" + '\n';
			
			result = result + "XMLReader:" + '\n';
			result = result + "\t" + "SrcPluginMgrName = " + SrcPluginMgrName + '\n';
			result = result + "\t" + "SrcPluginName = " + SrcPluginName + '\n';
			result = result + "\t" + "DestPluginMgrName = " + DestPluginMgrName + '\n';
			
			result = result + "\t" + "DestPluginNames:" + '\n';
			for(int i = 0; i < DestPluginNames.Count; i++)
			{
				result = result + "\t\t" + DestPluginNames[i] + '\n';
			}
			
			result = result + "\t" + "Events:" + '\n';
			for(int i = 0; i < Events.Count; i++)
			{
				result = result + "\t  "  + "(" + i + ")" + '\n';
				result = result + "\t\t" + "Name = " + Events[i].Name + '\n';
				result = result + "\t\t" + "Type = " + Events[i].Type + '\n';
				result = result + "\t\t" + "Result = " + Events[i].Result + '\n';
				result = result + "\t\t" + "Value = " + Events[i].Value + '\n';
			}
			result = result + "ErrorCode = " + ErrorCode + '\n';
			result = result + "------------------------------------------------" + '\n';
			return result;
			
		}
	}
}
