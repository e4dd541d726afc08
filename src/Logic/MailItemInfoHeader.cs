/*
 * Stores five per-message flags as one comma-separated value in the extra mail header named by
 * Header. Load reads that header from an item and parses it with FromString, and Save formats the
 * flags with ToString and writes them back. Every field is written as "0" or "1" except Warnings,
 * which is a count.
 */
using System;

using SsOutlook;

namespace SsAddin.Logic
{
	public partial class MailItemInfoHeader
	{
		public const string Header	= "X-BizPlusInfo";

		internal BizLogic	Logic;

		public bool		IgnoreItemSend	{ get; set; }
		public uint		Warnings		{ get; set; }
		public bool		AddedBcc		{ get; set; }
		public bool		AttachedOnce	{ get; set; }
		public bool		PassMail		{ get; set; }

		public MailItemInfoHeader(BizLogic logic)
		{
			this.Logic			= logic;

			this.IgnoreItemSend		= false;
			this.Warnings			= 0;
			this.AddedBcc			= false;
			this.AttachedOnce		= false;
			this.PassMail			= false;
		}
		/// <summary>
		/// Field order here must match the index order used in FromString; for example, the
		/// defaults format as "0,0,0,0,0".
		/// </summary>
		public override string ToString()
		{
			string	result		= string.Format
				(
					"{0},{1},{2},{3},{4}",
					this.IgnoreItemSend ? "1" : "0",
					this.Warnings,
					this.AddedBcc ? "1" : "0",
					this.AttachedOnce ? "1" : "0",
					this.PassMail ? "1" : "0"
				);
			return result;
		}
		public void FromString(string str)
		{
			// All flags are reset first, so null input, a missing header or a short string leaves
			// defaults for every field that cannot be read.
			this.IgnoreItemSend		= false;
			this.Warnings			= 0;
			this.AddedBcc			= false;
			this.AttachedOnce		= false;
			this.PassMail			= false;

			if(str != null)
			{
				try
				{
					string[]	items		= str.Split(new char[]{','});
					uint	val		= 0;
					// A failed TryParse sets val to 0, so a non-numeric item reads as false or
					// zero warnings.
					uint.TryParse(items[0], out val);
					this.IgnoreItemSend = val != 0;
					// With fewer than five items, the index throws and the catch ends parsing; for
					// example, "1,3" gives IgnoreItemSend true and Warnings 3, with the rest
					// false.
					uint.TryParse(items[1], out val);
					this.Warnings		= val;
					uint.TryParse(items[2], out val);
					this.AddedBcc		= val != 0;
					uint.TryParse(items[3], out val);
					this.AttachedOnce	= val != 0;
					uint.TryParse(items[4], out val);
					this.PassMail		= val != 0;
				}
				catch(Exception)
				{
				}
			}
		}
		public void Load(ItemInterface item)
		{
			string	val		= null;
			// A null item leaves val null, so FromString resets every flag to its default.
			if(item != null)
			{
				val				= item.LoadExtraHeader(Header);
			}
			this.FromString(val);
		}
		public void Save(ItemInterface item)
		{
			string	val			= this.ToString();
			item.SaveExtraHeader(Header, val);
		}
	}
}
