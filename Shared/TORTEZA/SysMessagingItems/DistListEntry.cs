using System;

namespace TORTEZA.SysMessagingItems
{
	/// <summary>
	/// Entry of a distribution list
	/// </summary>
	[Serializable()]
	public class DistListEntry
	{
		#region Public Properties

		/// <summary>
		/// Public fields, not properties, so serialization stores each value; all are strings and
		/// may be null.
		/// </summary>
		public string Name;
		public string flags;
		public string Type;
		public string EmailID;
		public string EntryID;

		#endregion

	}
}
