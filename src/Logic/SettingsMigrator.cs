/*
 * Moves settings from the old Attacher global and local XML files into BizLogic's current
 * globalSettings and localSettings, then records the new settings version. CheckMigrate builds a
 * migrator and compares the stored version with the product's version. It runs Migrate only when
 * the stored version is lower, and writes the new version only after migration succeeds. Each old
 * file is loaded into an XmlDocument and split into the sections Attachment, MakingPassword,
 * ToSendPassword and Option, which are copied value by value. A value that is absent from the old
 * file leaves the current setting as it was.
 */
using System;
using System.Xml;
using System.IO;

using SsAddin.Settings;

namespace SsAddin.Logic
{
	public partial class SettingsMigrator
	{
		/// <summary>
		/// Owner of the settings objects that receive the migrated values and are then written.
		/// </summary>
		internal BizLogic				Logic;
		/// <summary>
		/// Supplies the paths of the old global and local settings files.
		/// </summary>
		internal SettingsVersionChecker	VersionChecker;

		/// <summary>
		/// The global file is migrated before the local one, and each step runs only when its old
		/// file exists. The value returned is true only when every step that ran succeeded, or when
		/// neither file exists.
		/// </summary>
		internal bool AttacherMigrator(string old_global_file, string old_local_file)
		{
			bool	bResult		= true;

			// Existence is checked on VersionChecker's paths; Migrate passes those same paths as
			// the arguments.
			if (File.Exists(VersionChecker.OldGlobalSettingsFile))
			{
				bResult = this.migrateAttacherGlobal(old_global_file);
			}
			if (File.Exists(VersionChecker.OldLocalSettingsFile))
			{
				// &= still runs the local step after a failed global step, but the overall result
				// stays false.
				bResult &= this.migrateAttacherLocal(old_local_file);
			}

			return bResult;
		}
		/// <summary>
		/// Attaher Global クラスの移行
		/// </summary>
		/// <param name="old_global_file"></param>
		/// <returns></returns>
		bool migrateAttacherGlobal(string old_global_file)
		{
			bool	bResult		= false;

			try
			{
				// The global file is read through the encrypted settings reader; empty or null
				// text leaves the result false and nothing is written.
				string	strBuff		= SsSettings.SsEncryptSettings<DummyPlaceHolder>.ReadAllText(old_global_file);
				if(!string.IsNullOrEmpty(strBuff))
				{
					XmlDocument	xmlDoc	= new XmlDocument();
					xmlDoc.LoadXml(strBuff);
					XmlNode	root			= xmlDoc.DocumentElement;
					bResult = this.migrate_attacher_global(this.Logic.globalSettings, root);
					// globalSettings is written only when every section reported success.
					if(bResult)
					{
						bResult = this.Logic.globalSettings.Write();
					}
				}
			}
			catch(Exception e)
			{
                // A read, XML parse or write exception is logged, and the method returns false.
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
            }

			return bResult;
		}
		bool migrate_attacher_global(GlobalSettings global_settings, XmlNode root)
		{
			bool	bResult			= true;

			try
			{
				// The non-short-circuit &= makes all four sections run even after one fails.
				bResult &= this.migrate_attacher_global_attachment(global_settings, root.SelectSingleNode("Attachment"));
				bResult &= this.migrate_attacher_global_making_password(global_settings, root.SelectSingleNode("MakingPassword"));
				bResult &= this.migrate_attacher_global_tosend_password(global_settings, root.SelectSingleNode("ToSendPassword"));
				bResult &= this.migrate_attacher_global_option(global_settings, root.SelectSingleNode("Option"));
			}
			catch(Exception e)
			{
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
				bResult		= false;
			}

			return bResult;
		}
		bool migrate_attacher_global_attachment(GlobalSettings global_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				// ParseSsType returns a wrapper object, or null when no value is found; null keeps
				// the current setting, otherwise the wrapper itself is assigned.
				var	ctrlbehavior	= SsSettings.XmlSettings.ParseSsType<ECtrlBehavior>(xmlNode, "CtrlBehavior", null);
				if(ctrlbehavior != null)
				{
					global_settings.Data.Attachment.CtrlBehavior	= ctrlbehavior;
				}
				var	confirmevery	= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "ConfirmEverytime", null);
				if(confirmevery != null)
				{
					global_settings.Data.Attachment.ConfirmEverytime	= confirmevery;
				}
				var	archivetype		= SsSettings.XmlSettings.ParseSsType<EArchiveType>(xmlNode, "ArchiveType", null);
				if(archivetype != null)
				{
					global_settings.Data.Attachment.ArchiveType				= archivetype;
				}
				var	changeext		= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "ChangeFileExtension", null);
				if(changeext != null)
				{
					global_settings.Data.Attachment.ChangeFileExtension		= changeext;
				}
				var	fileextension	= SsSettings.XmlSettings.ParseSsType<string>(xmlNode, "FileExtension", null);
				if(fileextension != null)
				{
					global_settings.Data.Attachment.FileExtension			= fileextension;
				}
			}
			catch
			{
			}

			// This always returns true because the catch swallows errors, although an exception
			// stops the remaining fields of this section while earlier assignments stay.
			return bResult;
		}
		bool migrate_attacher_global_making_password(GlobalSettings global_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				var	autogen			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "AutoGenerate", null);
				if(autogen != null)
				{
					global_settings.Data.MakingPassword.AutoGenerate	= autogen;
				}
				var	confirm			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "ConfirmPassword", null);
				if(confirm != null)
				{
					global_settings.Data.MakingPassword.ConfirmPassword	= confirm;
				}
				var	mincharacters	= SsSettings.XmlSettings.ParseSsType<int>(xmlNode, "MinCharacters", null);
				if(mincharacters != null)
				{
					global_settings.Data.MakingPassword.MinCharacters	= mincharacters;
				}
				var	maxcharacters	= SsSettings.XmlSettings.ParseSsType<int>(xmlNode, "MaxCharacters", null);
				if(maxcharacters != null)
				{
					global_settings.Data.MakingPassword.MaxCharacters	= maxcharacters;
				}
				var	alpha			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "UseAlphabets", null);
				if(alpha != null)
				{
					global_settings.Data.MakingPassword.UseAlphabets	= alpha;
				}
				var	digits			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "UseDigits", null);
				if(digits != null)
				{
					global_settings.Data.MakingPassword.UseDigits		= digits;
				}
				var	symbols			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "UseSymbols", null);
				if(symbols != null)
				{
					global_settings.Data.MakingPassword.UseSymbols		= symbols;
				}
				var	need			= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "NeedMixed", null);
				if(need != null)
				{
					global_settings.Data.MakingPassword.NeedMixed		= need;
				}
				var	template		= SsSettings.XmlSettings.ParseSsType<string>(xmlNode, "Template", null);
				if(template != null)
				{
					// An empty old template is replaced by "$RV" so the new settings never store
					// an empty template.
					if(string.IsNullOrEmpty(template.Value))
					{
						template.Value									= "$RV";
					}
					global_settings.Data.MakingPassword.Template		= template;
				}
			}
			catch
			{
			}

			return bResult;
		}
		bool migrate_attacher_global_tosend_password(GlobalSettings global_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				var	nextmail		= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "NextMail", null);
				if(nextmail != null)
				{
					global_settings.Data.ToSendPassword.NextMail		= nextmail;
				}
				var	inserttype		= SsSettings.XmlSettings.ParseSsType<Settings.Attacher.Global.SecToSendPassword.EInsertPasswordType>(xmlNode, "InsertPasswordType", null);
				if(inserttype != null)
				{
					global_settings.Data.ToSendPassword.InsertPasswordType	= inserttype;
				}
				var	notifyfull		= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "NotifyFullPassword", null);
				if(notifyfull != null)
				{
					global_settings.Data.ToSendPassword.NotifyFullPassword	= notifyfull;
				}
			}
			catch
			{
			}

			return bResult;
		}
		bool migrate_attacher_global_option(GlobalSettings global_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				var	singlereply		= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "SingleReplyCheck", null);
				if(singlereply != null)
				{
					global_settings.Data.AttacherOption.SingleReplyCheck		= singlereply;
				}
				var	autoextract		= SsSettings.XmlSettings.ParseSsType<bool>(xmlNode, "AutoExtract", null);
				if(autoextract != null)
				{
					// AutoExtract is read from the old Option section but stored in the new
					// ToSendPassword section.
					global_settings.Data.ToSendPassword.AutoExtract			= autoextract;
				}
			}
			catch
			{
			}

			return bResult;
		}
		/// <summary>
		/// Attaher Local クラスの移行
		/// </summary>
		/// <param name="old_local_file"></param>
		/// <returns></returns>
		bool migrateAttacherLocal(string old_local_file)
		{
			bool	bResult		= false;

			try
			{
				// The local file is read as plain text through XmlSettings, not through the
				// encrypted reader used for the global file.
				string	strBuff		= SsSettings.XmlSettings.ReadAllText(old_local_file);
				if(!string.IsNullOrEmpty(strBuff))
				{
					XmlDocument	xmlDoc	= new XmlDocument();
					xmlDoc.LoadXml(strBuff);
					XmlNode	root			= xmlDoc.DocumentElement;
					bResult = this.migrate_attacher_local(this.Logic.localSettings, root);
					if(bResult)
					{
						// localSettings is written only when every local section reported success.
						bResult = this.Logic.localSettings.Write();
					}
				}
			}
			catch(Exception e)
			{
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
            }

			return bResult;
		}
		bool migrate_attacher_local(LocalSettings local_settings, XmlNode root)
		{
			bool	bResult			= true;

			try
			{
				// As in the global case, &= runs every section, and any false result blocks the
				// write.
				bResult &= this.migrate_attacher_local_attachment(local_settings, root.SelectSingleNode("Attachment"));
				bResult &= this.migrate_attacher_local_making_password(local_settings, root.SelectSingleNode("MakingPassword"));
				bResult &= this.migrate_attacher_local_tosend_password(local_settings, root.SelectSingleNode("ToSendPassword"));
				bResult &= this.migrate_attacher_local_option(local_settings, root.SelectSingleNode("Option"));
			}
			catch(Exception e)
			{
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
				bResult		= false;
			}

			return bResult;
		}
		bool migrate_attacher_local_attachment(LocalSettings local_settings, XmlNode xmlNode)
		{
			bool	bResult		= true;

			try
			{
				// ParseType yields a nullable value, so the value is cast only after the null
				// check.
				bool?	noatt	= SsSettings.XmlSettings.ParseType<bool>(xmlNode, "CheckNoAttachment", null);
				if(noatt != null)
				{
					local_settings.Data.Attachment.CheckNoAttachment	= (bool)noatt;
				}
				// Words are read as a list whose items use the element name "string", then stored
				// as UTF-8 byte arrays; for example, "abc" becomes {0x61, 0x62, 0x63}.
				var	attwords	= SsSettings.XmlSettings.ParseType<System.Collections.Generic.List<string>>(xmlNode, "CheckAttachmentsWords", "string");
				if(attwords != null)
				{
					System.Collections.Generic.List<byte[]> attwordsb	= new System.Collections.Generic.List<byte[]>();
					foreach(string aw in attwords)
					{
						attwordsb.Add(System.Text.Encoding.UTF8.GetBytes(aw));
					}
					local_settings.Data.Attachment.CheckAttachmentsWords	= attwordsb;
				}
			}
			catch
			{
			}

			return bResult;
		}
		bool migrate_attacher_local_making_password(LocalSettings local_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				bool?	copyto		= SsSettings.XmlSettings.ParseType<bool>(xmlNode, "CopyToClipboard", null);
				if(copyto != null)
				{
					local_settings.Data.MakingPassword.CopyToClipboard	= (bool)copyto;
				}
				bool?	mask		= SsSettings.XmlSettings.ParseType<bool>(xmlNode, "MaskPassword", null);
				if(mask != null)
				{
					local_settings.Data.MakingPassword.MaskPassword		= (bool)mask;
				}
			}
			catch
			{
			}

			return bResult;
		}
		bool migrate_attacher_local_tosend_password(LocalSettings local_settings, XmlNode xmlNode)
		{
			bool	bResult			= true;

			try
			{
				var	subject			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "Subject", null);
				// Strings are copied only when non-empty, so an empty old value keeps the current
				// setting; the new field stores the text as UTF-8 bytes.
				if(!string.IsNullOrEmpty(subject))
				{
					local_settings.Data.ToSendPassword.Subject			= System.Text.Encoding.UTF8.GetBytes(subject);
				}
				var	sign			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "Signature", null);
				if(!string.IsNullOrEmpty(sign))
				{
					local_settings.Data.ToSendPassword.Signature		= System.Text.Encoding.UTF8.GetBytes(sign);
				}
				var	format			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "InsertFormat", null);
				if(!string.IsNullOrEmpty(format))
				{
					local_settings.Data.ToSendPassword.InsertFormat		= System.Text.Encoding.UTF8.GetBytes(format);
				}
				Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition?	position	= SsSettings.XmlSettings.ParseType<Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition>(xmlNode, "InsertPasswordPosition", null);
				if(position != null)
				{
					local_settings.Data.ToSendPassword.InsertPasswordPosition	= (Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition)position;
				}
				// The same nullable variable is reused for InsertPasswordNoSigunature, and the
				// null check repeats for this second value.
				position		= SsSettings.XmlSettings.ParseType<Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition>(xmlNode, "InsertPasswordNoSigunature", null);
				if(position != null)
				{
					local_settings.Data.ToSendPassword.InsertPasswordNoSigunature	= (Settings.Attacher.Local.SecToSendPassword.EInsertPasswordPosition)position;
				}
				var	picfile			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "PictureFileName", null);
				if(!string.IsNullOrEmpty(picfile))
				{
					local_settings.Data.ToSendPassword.PictureFileName	= picfile;
				}
				bool?	italic		= SsSettings.XmlSettings.ParseType<bool>(xmlNode, "Italic", null);
				if(italic != null)
				{
					local_settings.Data.ToSendPassword.Italic			= (bool)italic;
				}
				bool?	bold		= SsSettings.XmlSettings.ParseType<bool>(xmlNode, "Bold", null);
				if(bold != null)
				{
					local_settings.Data.ToSendPassword.Bold				= (bool)bold;
				}
			}
			catch
			{
			}

			return bResult;
		}
		bool migrate_attacher_local_option(LocalSettings local_settings, XmlNode xmlNode)
		{
			// Unlike its sibling sections, this method has no try/catch, so an exception here
			// reaches migrate_attacher_local, which logs it and returns false, and the local file
			// is not written.
			string	folder			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "AttachSaveFolder", null);
			if(!string.IsNullOrEmpty(folder))
			{
				local_settings.Data.AttacherOption.AttachSaveFolder		= folder;
			}
			string	prevfile		= SsSettings.XmlSettings.ParseType<string>(xmlNode, "PreviousSelectFile", null);
			if(!string.IsNullOrEmpty(prevfile))
			{
				local_settings.Data.AttacherOption.PreviousSelectFile	= prevfile;
			}
			string	prevdir			= SsSettings.XmlSettings.ParseType<string>(xmlNode, "PreviousSelectFolder", null);
			if(!string.IsNullOrEmpty(prevdir))
			{
				local_settings.Data.AttacherOption.PreviousSelectFolder	= prevdir;
			}
			return true;
		}

		/// <summary>
		/// The constructor is private, so instances are created inside the class, as in
		/// CheckMigrate.
		/// </summary>
		SettingsMigrator(BizLogic logic)
		{
			this.Logic			= logic;
			this.VersionChecker	= new SettingsVersionChecker(logic);
		}

		public static bool CheckMigrate(BizLogic logic)
		{
			bool	bResult			= false;

			SettingsMigrator	sm	= new SettingsMigrator(logic);
			// Version comparison: a stored version lower than the product's version starts
			// migration.
			bool	bNeedMigration	= sm.checkNeedMigration();
			if(bNeedMigration)
			{
				bResult				= sm.Migrate();
			}
			// The version is recorded only when migration was needed and succeeded; otherwise the
			// old version stays stored, and the next CheckMigrate call finds it again.
			if(bNeedMigration & bResult)
			{
				bResult				= sm.setCurrentVersion();
			}

			// The return value is true in every case; bResult only decides whether
			// setCurrentVersion runs.
			return true;
		}
		/// <summary>
		/// マイグレートが必要か
		/// </summary>
		/// <returns></returns>
		bool checkNeedMigration()
		{
			bool	bResult			= false;

			try
			{
				int	curVersion		= this.Logic.addinLocalSettings.Data.Option.SettingsVersion;
				int settingsVer		= SsOutlook.AddinLogic.ProductInformation.SettingsVersion;
				// For example, a stored 1 against a product version of 2 gives true, while equal
				// or higher values give false; an exception is logged and also gives false, so no
				// migration runs.
				if(curVersion < settingsVer)
				{
					bResult			= true;
				}
			}
			catch(Exception e)
			{
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
            }

			return bResult;
		}
		bool setCurrentVersion()
		{
			bool	bResult			= false;

			try
			{
				this.Logic.addinLocalSettings.Data.Option.SettingsVersion	= SsOutlook.AddinLogic.ProductInformation.SettingsVersion;
				// The result depends on WriteNoInvoke, and an exception is logged and leaves the
				// result false.
				bResult		= this.Logic.addinLocalSettings.WriteNoInvoke();
			}
			catch(Exception e)
			{
                SsOutlook.AddinLogic.LocalLog?.WriteLine(e.Message);
            }

			return bResult;
		}

		bool Migrate()
		{
			bool	bResult				= true;
			// The initial true value is overwritten; the result is simply AttacherMigrator's
			// result.
			bResult = this.AttacherMigrator(this.VersionChecker.OldGlobalSettingsFile, this.VersionChecker.OldLocalSettingsFile);
			return bResult;
		}
	}
}
