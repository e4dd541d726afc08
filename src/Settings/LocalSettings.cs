/*
 * Describes the per-machine settings that LocalSettings keeps as plain XML. Unlike the global
 * layout, these fields are bare values with no Value wrapper. The four section objects are made by
 * their initializers.
 */
using System;
using System.Collections.Generic;

using SsSettings;

namespace SsAddin.Settings
{
	/// <summary>
	/// The user's settings on this machine, stored as plain XML.
	/// </summary>
	public class LocalSettings : XmlSettings<LocalData>
	{
		public LocalSettings(string file_name) : base(file_name)
		{
		}
	}

	public class LocalData
	{
		public Attacher.Local.SecAttachment		Attachment		= new();
		public Attacher.Local.SecMakingPassword	MakingPassword	= new();
		public Attacher.Local.SecToSendPassword	ToSendPassword	= new();
		public Attacher.Local.SecAttacherOption	AttacherOption	= new();
	}
}

namespace SsAddin.Settings.Attacher.Local
{
	public class SecAttachment
	{
		public bool				CheckNoAttachment;
		/// <summary>
		/// XmlSerializer writes each entry as base64, and the migration test expects each entry to
		/// hold the UTF-8 bytes of one old word.
		/// </summary>
		public List<byte[]>		CheckAttachmentsWords	= new();
	}
	public class SecMakingPassword
	{
		public bool		CopyToClipboard;
		public bool		MaskPassword;
	}
	public class SecToSendPassword
	{
		public enum EInsertPasswordPosition
		{
			Top,
			Bottom,
		}

		/// <summary>
		/// These stay null until they are set, and XmlSerializer leaves a null array out of the
		/// written XML.
		/// </summary>
		public byte[]					Subject;
		public byte[]					Signature;
		public byte[]					InsertFormat;
		public EInsertPasswordPosition	InsertPasswordPosition;
		public EInsertPasswordPosition	InsertPasswordNoSigunature;
		public string					PictureFileName;
		public bool						Italic;
		public bool						Bold;
	}
	public class SecAttacherOption
	{
		public string	AttachSaveFolder;
		public string	PreviousSelectFile;
		public string	PreviousSelectFolder;
	}
}
