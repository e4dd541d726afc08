using System;
using System.IO;

using SsAddin.Settings;

namespace SsAddin.Logic
{
	/// <summary>
	/// The add-in's logic and the settings it works with, each read from its file when the logic
	/// is made.
	/// </summary>
	public class BizLogic
	{
		public GlobalSettings		globalSettings;
		public LocalSettings		localSettings;
		public AddinLocalSettings	addinLocalSettings;

		public BizLogic()
		{
			this.globalSettings		= new GlobalSettings(Path.Combine(Folder(Environment.SpecialFolder.ApplicationData), "Global.dat"));
			this.localSettings		= new LocalSettings(Path.Combine(Folder(Environment.SpecialFolder.LocalApplicationData), "Local.xml"));
			this.addinLocalSettings	= new AddinLocalSettings(Path.Combine(Folder(Environment.SpecialFolder.LocalApplicationData), "AddinLocal.xml"));
		}
		/// <summary>
		/// The add-in's folder in the user's profile folder given.
		/// </summary>
		public static string Folder(Environment.SpecialFolder folder)
		{
			return Path.Combine(Environment.GetFolderPath(folder, Environment.SpecialFolderOption.DoNotVerify), "SsAddin");
		}
	}
}
