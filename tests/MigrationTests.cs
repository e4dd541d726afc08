/*
 * Tests the migration of the old Attacher settings that runs when the add-in starts. Each test
 * writes old files where SettingsVersionChecker points, starts the add-in as Outlook does, and
 * then reads the new files back through a fresh BizLogic. When the stored SettingsVersion equals
 * the product's, the migration is done. The tests check that it stays 0 when the migration fails
 * or is skipped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using SsAddin.Logic;
using SsAddin.Settings;
using Xunit;

namespace SsAddin.Tests
{
	public class MigrationTests : AddinTest
	{
		/// <summary>
		/// The old global layout: the root is G, values sit in Value elements, and AutoExtract is
		/// under Option instead of ToSendPassword. The empty Template checks that the new default
		/// survives.
		/// </summary>
		const string	GlobalXml	= "<G><Attachment><CtrlBehavior><Value>Encrypt</Value></CtrlBehavior></Attachment>"
									+ "<MakingPassword><MinCharacters><Value>8</Value></MinCharacters><Template><Value></Value></Template></MakingPassword>"
									+ "<ToSendPassword><InsertPasswordType><Value>Picture</Value></InsertPasswordType></ToSendPassword>"
									+ "<Option><AutoExtract><Value>true</Value></AutoExtract></Option></G>";
		/// <summary>
		/// The old local layout: the attachment words are plain strings, Subject is empty, and the
		/// save folder is under Option, which the new layout calls AttacherOption.
		/// </summary>
		const string	LocalXml	= "<L><Attachment><CheckAttachmentsWords><string>添付</string></CheckAttachmentsWords></Attachment>"
									+ "<MakingPassword><MaskPassword>true</MaskPassword></MakingPassword>"
									+ "<ToSendPassword><Subject></Subject><InsertPasswordPosition>Bottom</InsertPasswordPosition>"
									+ "<InsertPasswordNoSigunature>Top</InsertPasswordNoSigunature></ToSendPassword>"
									+ "<Option><AttachSaveFolder>/tmp/att</AttachSaveFolder></Option></L>";

		/// <summary>
		/// Puts the old Attacher files where the add-in looks for them; a null text writes none.
		/// </summary>
		static void OldFiles(string global_xml, string local_xml)
		{
			// The BizLogic is made only for its paths, since the old files sit beside the new
			// ones.
			SettingsVersionChecker	checker		= new SettingsVersionChecker(new BizLogic());
			Directory.CreateDirectory(Path.GetDirectoryName(checker.OldGlobalSettingsFile));
			Directory.CreateDirectory(Path.GetDirectoryName(checker.OldLocalSettingsFile));
			if(global_xml != null)
			{
				// Uses the same encryption as the new global file; DummyPlaceHolder only gives
				// access to the static writer.
				SsSettings.SsEncryptSettings<DummyPlaceHolder>.WriteAllText(checker.OldGlobalSettingsFile, global_xml);
			}
			if(local_xml != null)
			{
				File.WriteAllText(checker.OldLocalSettingsFile, local_xml);
			}
		}

		[Fact]
		public void FirstStartMigratesOldFilesAndNextStartMigratesNothing()
		{
			OldFiles(GlobalXml, LocalXml);
			Start();

			BizLogic	logic		= new BizLogic();
			GlobalData	global		= logic.globalSettings.Data;
			LocalData	local		= logic.localSettings.Data;
			Assert.Equal(ECtrlBehavior.Encrypt, global.Attachment.CtrlBehavior.Value);
			Assert.Equal(8, global.MakingPassword.MinCharacters.Value);
			Assert.Equal("$RV", global.MakingPassword.Template.Value);
			Assert.Equal(Settings.Attacher.Global.SecToSendPassword.EInsertPasswordType.Picture, global.ToSendPassword.InsertPasswordType.Value);
			Assert.True(global.ToSendPassword.AutoExtract.Value);
			Assert.Equal(new[] { "添付" }, local.Attachment.CheckAttachmentsWords.Select(Encoding.UTF8.GetString));
			Assert.True(local.MakingPassword.MaskPassword);
			Assert.Null(local.ToSendPassword.Subject);
			Assert.Equal(Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition.Bottom, local.ToSendPassword.InsertPasswordPosition);
			Assert.Equal(Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition.Top, local.ToSendPassword.InsertPasswordNoSigunature);
			Assert.Equal("/tmp/att", local.AttacherOption.AttachSaveFolder);
			Assert.Equal(SsOutlook.AddinLogic.ProductInformation.SettingsVersion, logic.addinLocalSettings.Data.Option.SettingsVersion);

			// The old global file stays from before. A changed MaskPassword must not come through,
			// because the version is now stored.
			OldFiles(null, LocalXml.Replace("true</MaskPassword>", "false</MaskPassword>"));
			Start();
			Assert.True(new BizLogic().localSettings.Data.MakingPassword.MaskPassword);
		}

		[Fact]
		public void FailedMigrationIsLoggedAndTriedAgainAtTheNextStart()
		{
			OldFiles(null, LocalXml);
			// Plain text is written where the IV and ciphertext belong. The 4 bytes after the
			// first 16 are not a whole AES block, so decrypting fails.
			File.WriteAllText(new SettingsVersionChecker(new BizLogic()).OldGlobalSettingsFile, "<G>not encrypted</G>");
			Start();
			Assert.NotEmpty(File.ReadAllText(Path.Combine(BizLogic.Folder(Environment.SpecialFolder.LocalApplicationData), "SsAddin.log")));
			Assert.Equal(0, new BizLogic().addinLocalSettings.Data.Option.SettingsVersion);

			// Only the global file is rewritten, this time validly; the local file from the first
			// start is still there.
			OldFiles(GlobalXml, null);
			Start();
			BizLogic	logic		= new BizLogic();
			Assert.Equal(ECtrlBehavior.Encrypt, logic.globalSettings.Data.Attachment.CtrlBehavior.Value);
			Assert.Equal(SsOutlook.AddinLogic.ProductInformation.SettingsVersion, logic.addinLocalSettings.Data.Option.SettingsVersion);
		}

		[Fact]
		public void ValueThatDoesNotParseStopsOnlyTheRestOfItsSection()
		{
			// Adds yes, which is not a bool text, before MinCharacters. Only MakingPassword stops
			// there, while the Attachment and Option values still come through.
			OldFiles(GlobalXml.Replace("<MinCharacters>", "<AutoGenerate><Value>yes</Value></AutoGenerate><MinCharacters>"), null);
			Start();

			GlobalData	global		= new BizLogic().globalSettings.Data;
			Assert.Equal(0, global.MakingPassword.MinCharacters.Value);
			Assert.Equal(ECtrlBehavior.Encrypt, global.Attachment.CtrlBehavior.Value);
			Assert.True(global.ToSendPassword.AutoExtract.Value);
		}

		[Fact]
		public void LocalFileWithoutOptionSectionIsNotMigrated()
		{
			// With no Option section, the local file is expected to go unwritten and the version
			// to stay 0.
			OldFiles(null, LocalXml.Replace("<Option><AttachSaveFolder>/tmp/att</AttachSaveFolder></Option>", ""));
			Start();

			BizLogic	logic		= new BizLogic();
			Assert.False(File.Exists(logic.localSettings.FileName));
			Assert.Equal(0, logic.addinLocalSettings.Data.Option.SettingsVersion);
		}
	}
}
