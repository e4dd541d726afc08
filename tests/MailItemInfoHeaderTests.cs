/*
 * Checks that MailItemInfoHeader round-trips through a mail item's extra header as five
 * comma-separated fields, in the order IgnoreItemSend, Warnings, AddedBcc, AttachedOnce, PassMail.
 */
using System;

using SsAddin.Logic;
using Xunit;

namespace SsAddin.Tests
{
	public class MailItemInfoHeaderTests : AddinTest
	{
		[Fact]
		public void SavedHeaderLoadsIntoNewHeader()
		{
			BizLogic			logic		= Start();
			Stubs.MailItem		item		= new Stubs.MailItem();
			MailItemInfoHeader	header		= new MailItemInfoHeader(logic);
			header.Warnings		= 2;
			header.AddedBcc		= true;
			header.PassMail		= true;
			header.Save(item);

			MailItemInfoHeader	loaded		= new MailItemInfoHeader(logic);
			loaded.Load(item);
			// Warnings is 2, AddedBcc and PassMail are set, and the rest are clear, which gives
			// 0,2,1,0,1.
			Assert.Equal("0,2,1,0,1", item.LoadExtraHeader(MailItemInfoHeader.Header));
			Assert.False(loaded.IgnoreItemSend);
			Assert.Equal(2u, loaded.Warnings);
			Assert.True(loaded.AddedBcc);
			Assert.False(loaded.AttachedOnce);
			Assert.True(loaded.PassMail);
		}

		[Theory]
		[InlineData(null, "0,0,0,0,0")]
		[InlineData("1,5", "1,5,0,0,0")]
		[InlineData("1,x,1,0,1", "1,0,1,0,1")]
		public void MissingShortOrUnparsableValueLoadsDefaults(string value, string loaded)
		{
			Stubs.MailItem		item		= new Stubs.MailItem();
			if(value != null)
			{
				item.SaveExtraHeader(MailItemInfoHeader.Header, value);
			}
			MailItemInfoHeader	header		= new MailItemInfoHeader(null);
			// Every field is set to 1 first, so each case shows Load putting 0 in a missing,
			// absent or unparsable field instead of keeping the old value.
			header.FromString("1,1,1,1,1");
			header.Load(item);
			Assert.Equal(loaded, header.ToString());
		}
	}
}
