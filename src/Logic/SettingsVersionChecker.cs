using System;
using System.IO;

namespace SsAddin.Logic
{
	/// <summary>
	/// Where the settings of the old Attacher are: each beside the new settings of its kind.
	/// </summary>
	public class SettingsVersionChecker
	{
		public string	OldGlobalSettingsFile;
		public string	OldLocalSettingsFile;

		public SettingsVersionChecker(BizLogic logic)
		{
			this.OldGlobalSettingsFile	= Path.Combine(Path.GetDirectoryName(logic.globalSettings.FileName), "AttacherGlobal.dat");
			this.OldLocalSettingsFile	= Path.Combine(Path.GetDirectoryName(logic.localSettings.FileName), "AttacherLocal.xml");
		}
	}
}
