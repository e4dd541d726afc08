/*
 * Describes the global settings that GlobalSettings stores through SsEncryptSettings.
 * XmlSerializer writes one element per section and per field, and each SsType field becomes an
 * element that holds a Value element. A new GlobalData has every section and SsType made by its
 * initializer.
 */
using System;

using SsSettings;

namespace SsAddin.Settings
{
	/// <summary>
	/// Stored by member name, because XmlSerializer writes enum names and Enum.Parse reads them
	/// back, so renaming a member stops stored values from loading. None, the first member, is the
	/// default.
	/// </summary>
	public enum ECtrlBehavior
	{
		None,
		Encrypt,
		Plain,
	}
	public enum EArchiveType
	{
		Zip,
		SelfExtract,
	}

	/// <summary>
	/// A type argument for reaching the static members of SsEncryptSettings.
	/// </summary>
	public class DummyPlaceHolder
	{
	}

	/// <summary>
	/// The global settings, stored encrypted.
	/// </summary>
	public class GlobalSettings : SsEncryptSettings<GlobalData>
	{
		public GlobalSettings(string file_name) : base(file_name)
		{
		}
	}

	public class GlobalData
	{
		/// <summary>
		/// Field names are the element names in the stored XML, so renaming a field leaves its
		/// stored value unread.
		/// </summary>
		public Attacher.Global.SecAttachment		Attachment		= new();
		public Attacher.Global.SecMakingPassword	MakingPassword	= new();
		public Attacher.Global.SecToSendPassword	ToSendPassword	= new();
		public Attacher.Global.SecAttacherOption	AttacherOption	= new();
	}
}

namespace SsAddin.Settings.Attacher.Global
{
	public class SecAttachment
	{
		public SsType<ECtrlBehavior>	CtrlBehavior		= new();
		public SsType<bool>				ConfirmEverytime	= new();
		public SsType<EArchiveType>		ArchiveType			= new();
		public SsType<bool>				ChangeFileExtension	= new();
		public SsType<string>			FileExtension		= new();
	}
	public class SecMakingPassword
	{
		public SsType<bool>		AutoGenerate	= new();
		public SsType<bool>		ConfirmPassword	= new();
		public SsType<int>		MinCharacters	= new();
		public SsType<int>		MaxCharacters	= new();
		public SsType<bool>		UseAlphabets	= new();
		public SsType<bool>		UseDigits		= new();
		public SsType<bool>		UseSymbols		= new();
		public SsType<bool>		NeedMixed		= new();
		/// <summary>
		/// A new GlobalData starts with this template, while the other values start at their type's
		/// default.
		/// </summary>
		public SsType<string>	Template		= new() { Value = "$RV" };
	}
	public class SecToSendPassword
	{
		public enum EInsertPasswordType
		{
			Text,
			Picture,
		}

		public SsType<bool>					NextMail			= new();
		public SsType<EInsertPasswordType>	InsertPasswordType	= new();
		public SsType<bool>					NotifyFullPassword	= new();
		public SsType<bool>					AutoExtract			= new();
	}
	public class SecAttacherOption
	{
		public SsType<bool>		SingleReplyCheck	= new();
	}
}
