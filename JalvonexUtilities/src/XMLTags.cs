namespace Jalvonex.Utilities
{
	/// <summary>
	/// Tag and attribute names shared by writer, reader and quick lookups; renaming one changes the
	/// wire format for every manager at once.
	/// </summary>
	internal static class XMLTags
	{
		
		////the general xml tag
        public static readonly string XML_TAG = "?xml version=\"1.0\" encoding=\"utf-16\"?";
		
		// This Tag signifies a message
        public static readonly string MSG_TAG = "message";
		
        // This tag signifies a header in a message header
        public static readonly string HEADER_TAG = "header";

        /// This tag signifies a message body
        public static readonly string BODY_TAG = "body";

        /// This tag signifies a name of a plugin
        public static readonly string NAME_TAG = "name";

        /// This tag signifies a status type in an event
        public static readonly string TYPE_TAG = "type";

        /// This tag signifies a result of an event
        public static readonly string RESULT_TAG = "result";

        /// The source plugin manager
        public static readonly string SRC_PLUGIN_MGR_TAG = "source-plugin-mgr";

        /// The source plugin
        public static readonly string SRC_PLUGIN_TAG = "source-plugin";

        /// The destination plugin manager name
        public static readonly string DEST_PLUGIN_MGR_TAG = "destination-plugin-mgr";

        /// This tag signifies a destination plugin
        public static readonly string DEST_PLUGIN_TAG = "destination-plugin";

        /// This tag signifies an event
        public static readonly string EVENT_TAG = "event";
		
		/// <summary>
		/// Optional; the writer emits it only when ErrorCode is non-null and the reader ignores it
		/// when empty.
		/// </summary>
		public static readonly string ERROR_TAG = "error-code";		
	}
}
