using System;
using System.IO;

using SsAddin.Logic;
using SsOutlook;

namespace SsAddin
{
	/// <summary>
	/// The add-in's class, which Outlook loads: Outlook calls ThisAddIn_Startup once it has loaded
	/// it.
	/// </summary>
	public partial class ThisAddIn
	{
		public BizLogic		Logic;

		public void ThisAddIn_Startup(object sender, EventArgs e)
		{
			string	folder			= BizLogic.Folder(Environment.SpecialFolder.LocalApplicationData);
			Directory.CreateDirectory(folder);
			AddinLogic.LocalLog		= new StreamWriter(Path.Combine(folder, "SsAddin.log"), true) { AutoFlush = true };
			this.Logic				= new BizLogic();
			SettingsMigrator.CheckMigrate(this.Logic);
		}
	}
}
