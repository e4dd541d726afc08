using System;

namespace SsOutlook
{
	/// <summary>
	/// A mail item as the add-in's logic sees it.
	/// </summary>
	public interface ItemInterface
	{
		/// <summary>
		/// The value of the extra header, or null when the item has none of that name.
		/// </summary>
		string LoadExtraHeader(string name);
		void SaveExtraHeader(string name, string value);
	}
}
