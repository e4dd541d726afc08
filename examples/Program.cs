// Plays Outlook's part, and no more: it loads the add-in as Outlook does, then hands it a
// stand-in mail item to keep its state header on.
using System;

using SsAddin;
using SsAddin.Logic;

namespace Start
{
	class Program
	{
		static void Main()
		{
			ThisAddIn	addin		= new ThisAddIn();
			addin.ThisAddIn_Startup(addin, EventArgs.Empty);

			Stubs.MailItem		item		= new Stubs.MailItem();
			MailItemInfoHeader	header		= new MailItemInfoHeader(addin.Logic);
			header.Warnings		= 2;
			header.AddedBcc		= true;
			header.Save(item);

			MailItemInfoHeader	loaded		= new MailItemInfoHeader(addin.Logic);
			loaded.Load(item);
			Console.WriteLine("{0}: {1}", MailItemInfoHeader.Header, item.LoadExtraHeader(MailItemInfoHeader.Header));
			Console.WriteLine
				(
					"IgnoreItemSend={0} Warnings={1} AddedBcc={2} AttachedOnce={3} PassMail={4}",
					loaded.IgnoreItemSend, loaded.Warnings, loaded.AddedBcc, loaded.AttachedOnce, loaded.PassMail
				);
		}
	}
}
