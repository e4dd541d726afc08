using System;

using SsSettings;

namespace SsAddin.Settings
{
	/// <summary>
	/// The add-in's own settings on this machine, stored as plain XML.
	/// </summary>
	public class AddinLocalSettings : XmlSettings<AddinLocalData>
	{
		public AddinLocalSettings(string file_name) : base(file_name)
		{
		}
		public bool WriteNoInvoke()
		{
			return this.Write();
		}
	}

	public class AddinLocalData
	{
		public SecOption	Option	= new();

		public class SecOption
		{
			/// <summary>
			/// The version of the settings layout stored here; 0 in a new install.
			/// </summary>
			public int	SettingsVersion;
		}
	}
}
