/*
 * Holds one event as four public strings; any field left unset stays null.
 */
using System;

namespace Jalvonex.Utilities
{
	public class EventItem
	{
		public string Name;
		public string Type;
		public string Value;
		public string Result;
		
		public EventItem()
		{

		}
		
		/// <summary>
		/// Takes result before value, matching the argument order of XMLWriter.AddEvent.
		/// </summary>
		public EventItem(string name,string type, string result, string value)
		{
			Name = name;
			Type = type;
			Result = result;
			Value = value;
		}
		
		public override string ToString()
		{
			return "Name = " + Name + " : Type = " + Type + " : Result = " + Result + " : Value = " + Value;
		}
	}
}
