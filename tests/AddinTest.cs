using System;
using System.IO;

using SsAddin.Logic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SsAddin.Tests
{
	/// <summary>
	/// Points the user's profile folders at a new folder of the test's own.
	/// </summary>
	public class AddinTest : IDisposable
	{
		protected string	home		= Directory.CreateTempSubdirectory().FullName;

		public AddinTest()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.home, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.home, "data"));
		}
		public void Dispose()
		{
			Directory.Delete(this.home, true);
		}
		/// <summary>
		/// Starts the add-in as Outlook does.
		/// </summary>
		protected static BizLogic Start()
		{
			ThisAddIn	addin		= new ThisAddIn();
			addin.ThisAddIn_Startup(addin, EventArgs.Empty);
			return addin.Logic;
		}
	}
}
