/*
 * ArrayList with a typed read indexer; a non-EventItem element makes the cast throw.
 */
using System.Collections;

namespace Jalvonex.Utilities
{
	public class EventItemList: ArrayList
	{
		public new EventItem this[int i] {
            get {
                return (EventItem)base[i];
            }
        }
	}
}
