using System;
using System.IO;

namespace SsOutlook
{
	public class AddinLogic
	{
		/// <summary>
		/// The add-in's local log, opened at its start; null until then.
		/// </summary>
		public static TextWriter	LocalLog;

		public static class ProductInformation
		{
			/// <summary>
			/// The version of the settings layout that this product writes. Settings stored with a
			/// lower version are migrated at the start.
			/// </summary>
			public const int	SettingsVersion	= 1;
		}
	}
}
