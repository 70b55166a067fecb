using System;
using System.Collections;
using System.Xml;

namespace Jalvonex.Utilities
{
	/// <summary>
	/// One-off header lookups that each parse the full message; when several fields are needed, one
	/// XMLReader parses once.
	/// </summary>
	public static class XMLQuick
	{
		/// <summary>
		/// This method gets the source plugin manager name for the message.
		/// </summary>
		/// <param name="xmlMessage">The message being read.</param>
		public static string GetSrcPluginMgrName(string xmlMessage)
		{
			string theName = null;
			
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// A parse failure, a missing element or a missing name attribute is caught below
				// and logged to the console, and the method then returns null rather than
				// throwing.
				xmlDoc.InnerXml = xmlMessage;
		
				XmlNodeList nameNodes = xmlDoc.GetElementsByTagName(XMLTags.SRC_PLUGIN_MGR_TAG);
				
				// Only the first matching element is used, wherever it appears in the document.
				theName = nameNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
			}
			return theName;

		}
		
		/// <summary>
		/// This method gets the source plugin name.
		/// </summary>
		/// <param name="xmlMessage">the message being read.</param>
		public static string GetSrcPluginName(string xmlMessage)
		{
			string theName = null;
			
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.InnerXml = xmlMessage;
		
				XmlNodeList nameNodes = xmlDoc.GetElementsByTagName(XMLTags.SRC_PLUGIN_TAG);
				
				theName = nameNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
			}
			return theName;

		}
		
		/// <summary>
		/// This method gets the dest plugin manager name.
		/// </summary>
		/// <param name="xmlMessage">the message being read.</param>
		public static string GetDestPluginMgrName(string xmlMessage)
		{
			string theName = null;
			
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.InnerXml = xmlMessage;
		
				XmlNodeList nameNodes = xmlDoc.GetElementsByTagName(XMLTags.DEST_PLUGIN_MGR_TAG);
				
				theName = nameNodes[0].Attributes[XMLTags.NAME_TAG].InnerText;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
			}
			return theName;

		}
		
		/// <summary>
		/// This method gets the dest plugin names.
		/// </summary>
		/// <param name="xmlMessage">the message being read.</param>
		public static ArrayList GetDestPluginNames(string xmlMessage)
		{
			ArrayList theNames = null;
			
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// Created before parsing so a caught failure returns the names gathered so far, or
				// an empty list, never null.
				theNames = new ArrayList();
				
				xmlDoc.InnerXml = xmlMessage;
		
				XmlNodeList nameNodes = xmlDoc.GetElementsByTagName(XMLTags.DEST_PLUGIN_TAG);
				
				for(int n = 0; n<nameNodes.Count; n++)
				{
					// A plugin element lacking a name attribute throws here and stops the loop,
					// keeping only the earlier names.
					theNames.Add(nameNodes[n].Attributes[XMLTags.NAME_TAG].InnerText);
				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
			}
			return theNames;

		}
		
		/// <summary>
		/// This method gets the destination ipc address.
		/// </summary>
		/// <param name="xmlMessage">the message being read.</param>
		public static string GetDestIPCAddress(string xmlMessage)
		{
			string mgrName = GetDestPluginMgrName(xmlMessage);
			//a message without a readable dest plugin mgr name has no address
			if(mgrName == null)
			{
				return null;
			}
			//if the plugin mgr name already starts with ipc it is used as is
			if(mgrName.StartsWith("ipc://"))
			{
				return mgrName;
			}
			else//if not build the ipc address
			{
				string IPC = "ipc://";
				
				IPC = IPC + mgrName;
				
				//pend the Jalvonex
				IPC = IPC + "/Jalvonex";
				
				return IPC;
			}
		}
		
		
	}
}
