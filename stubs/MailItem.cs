// A plain stand-in for Outlook's mail item, which only Outlook itself can give: it keeps the
// item's extra headers by name, as the add-in reads and writes them through ItemInterface.
using System;
using System.Collections.Generic;

using SsOutlook;

namespace Stubs
{
	public class MailItem : ItemInterface
	{
		Dictionary<string, string>	headers		= new();

		public string LoadExtraHeader(string name)
		{
			string	result		= null;
			this.headers.TryGetValue(name, out result);
			return result;
		}
		public void SaveExtraHeader(string name, string value)
		{
			this.headers[name]	= value;
		}
	}
}
