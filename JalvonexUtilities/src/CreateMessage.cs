namespace Jalvonex.Utilities
{
	/// <summary>
	/// Builds complete envelopes in one call; error code is never set by these helpers.
	/// </summary>
	public class CreateMessage
	{
		/// <summary>
		/// This is the message function for 1 event.
		/// </summary>
		/// <param name="sourceIPC">the name of the source plugin manager.</param>
		/// <param name="sourcePlugin">The plugin name.</param>
		/// <param name="destinationIPC">The name of the destination plugin manager.</param>
		/// <param name="plugin">the name of the plugin we are going to send the message to.</param>
		/// <param name="eventName">the name of the event.</param>
		/// <param name="eventType">the type of event.</param>
		/// <param name="result">the event result.</param>
		/// <param name="value">the value of the event</param>
		public static string Message(string sourceIPC,
		                          string sourcePlugin,
		                          string destinationIPC,
		                          string plugin,
		                          string eventName,
		                          string eventType,
		                          string result,
		                          string value)
		{
			XMLWriter writer = new XMLWriter();
			
			writer.SrcPluginMgrName = sourceIPC;
			writer.SrcPluginName = sourcePlugin;
			writer.DestPluginMgrName = destinationIPC;
			writer.AddDestPlugin(plugin);
			writer.AddEvent(eventName,eventType,result,value);
			return writer.GetMessage();
		}
		
		/// <summary>
		/// This message function has multiple destination plugins and multiple events.
		/// </summary>
		/// <param name="sourceIPC"></param>
		/// <param name="destinationIPC"></param>
		/// <param name="plugins"></param>
		/// <param name="eventName"></param>
		/// <param name="eventType"></param>
		/// <param name="result"></param>
		/// <param name="value"></param>
		public static string Message(string sourceIPC,
		                           string destinationIPC,
		                           string[] plugins,
		                           string[] eventName,
		                           string[] eventType,
		                           string[] result,
		                           string[] value)
		{
			XMLWriter writer = new XMLWriter();
			
			writer.SrcPluginMgrName = sourceIPC;
			// The source plugin name is set to the source manager name, since no separate plugin
			// argument exists.
			writer.SrcPluginName = sourceIPC;
			writer.DestPluginMgrName = destinationIPC;
			
			// A null plugins array throws here, before any event is added.
			foreach(string dest in plugins)
				writer.AddDestPlugin(dest);
			
			// The arrays are read in parallel, sized by eventName; if a shorter array ends early,
			// the exception is swallowed and the events added up to that index are kept.
			try
			{
				for(int i = 0; i < eventName.Length; i++)
				{
					writer.AddEvent(eventName[i],eventType[i],result[i],value[i]);
				}
			}
			catch
			{}
			
			return writer.GetMessage();
		}
	}
}
