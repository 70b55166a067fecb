using System;
using System.IO;

namespace Jalvonex.Utilities
{
	public static class Driver
	{
		/// <summary>
		/// Reads test2.xml from the working directory, round-trips it through XMLReader and
		/// XMLWriter, then prints the quick lookups so the two outputs can be compared by eye.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			//first get the original xml as text
			StreamReader reader = new StreamReader( "test2.xml");
			string message = reader.ReadToEnd();
			reader.Close();
			
			Console.WriteLine("---------------------------------------");
			Console.WriteLine("Original XML:");
			Console.WriteLine();
			Console.WriteLine(message);
			
			//create the XMLReader from the original xml
			XMLReader _reader = new XMLReader(message);
			

			//create the xml writer using the reader's message
			XMLWriter _writer = new XMLWriter();
			// A header missing from the input reaches the writer as null, which
			// SecurityElement.Escape returns unchanged, so the attribute comes out as an empty
			// string.
			_writer.DestPluginMgrName = _reader.DestPluginMgrName;
			_writer.SrcPluginMgrName = _reader.SrcPluginMgrName;
			_writer.SrcPluginName = _reader.SrcPluginName;
			
			//copy the dest plugin names
			foreach(string str in _reader.DestPluginNames)
			{
				_writer.AddDestPlugin(str);
			}

			//copy the events
			foreach(EventItem item in _reader.Events)
			{
				// Copying by fields keeps null attributes null, so the writer omits them just as
				// the input did.
				_writer.AddEvent(item.Name,item.Type,item.Result,item.Value);
			}
			
			//copy the error code
			_writer.ErrorCode = _reader.ErrorCode;
			
			Console.WriteLine("---------------------------------------");
			Console.WriteLine("Output XML:");
			Console.WriteLine();
			Console.WriteLine(_writer.GetMessage());
			Console.WriteLine("---------------------------------------");
			Console.WriteLine("Quick XML:");
			Console.WriteLine();
			// Each quick call reparses the whole message independently of the reader above.
			Console.WriteLine(XMLQuick.GetSrcPluginMgrName(message));
			Console.WriteLine(XMLQuick.GetSrcPluginName(message));
			Console.WriteLine(XMLQuick.GetDestPluginMgrName(message));
			foreach(string str in XMLQuick.GetDestPluginNames(message))
			{
				Console.WriteLine(str);
			}
			Console.WriteLine("---------------------------------------");
			Console.WriteLine("Press any key to exit.");
			Console.ReadLine();//keeps the console from collapsing
			
			
		}
		
	}
}
