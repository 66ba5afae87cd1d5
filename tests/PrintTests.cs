/*
 * Drives the main window's print menu items and checks the preview pages, a job sent to the
 * default printer, and the page setup values stored in the program INI. The shared print document
 * is read by reflection, and the static TNotePadPrint settings a test changes are restored in
 * finally blocks so later tests in the collection start from the same values.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DelphiClasses;
using EditorDialogs;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>The print items: the pages go to print preview or to the default printer (a CUPS-PDF queue here).</summary>
	[Collection("Prinelor")]
	public class PrintTests : FormTest
	{
		/// <summary>
		/// Reads the private static field on every call, so it returns whatever document
		/// TNotePadPrint holds at that moment.
		/// </summary>
		private static PrintDocument Document()
		{
			return (PrintDocument)typeof(TNotePadPrint).GetField("FPrintDocument", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		/// <summary>
		/// Builds count lines of the form "line i", each ending in CRLF; 300 of them span several
		/// pages and 3 fit on one.
		/// </summary>
		private static string Lines(int count)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < count; i++)
				text.Append("line " + i + "\r\n");
			return text.ToString();
		}

		/// <summary>Opens print preview and returns the pages its document draws.</summary>
		private static PreviewPageInfo[] PreviewPages(TPrinelorTabForm form)
		{
			PreviewPageInfo[] pages = null;
			// The menu click blocks in the modal preview, so the dialog's own document is printed
			// again through a PreviewPrintController to capture its pages, and its controller is
			// put back before the dialog closes.
			TestRun.Answer<PrintPreviewDialog>(() => TestRun.Item(form, "menuPrintPreview").PerformClick(), delegate(PrintPreviewDialog dialog) {
				PreviewPrintController controller = new PreviewPrintController();
				PrintController shown = dialog.Document.PrintController;
				dialog.Document.PrintController = controller;
				dialog.Document.Print();
				dialog.Document.PrintController = shown;
				pages = controller.GetPreviewPageInfo();
				dialog.Close();
			});
			return pages;
		}

		[Fact]
		public void PreviewDrawsEachPageOfTheDocument()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TestRun.EditorWith(form, Lines(300));
			Assert.True(PreviewPages(form).Length > 1);
			TestRun.EditorWith(form, Lines(3));
			Assert.Single(PreviewPages(form));
			int mode = TNotePadPrint.PrintMode;
			TNotePadPrint.PrintMode = 3;
			try {
				// The back colour fills the whole area inside the margins, up to its far corner.
				System.Drawing.Bitmap page = new System.Drawing.Bitmap(PreviewPages(form)[0].Image);
				Margins margins = Document().DefaultPageSettings.Margins;
				int back = form.GetActiveEditor().Options.BackColor.ToArgb();
				Assert.Equal(back, page.GetPixel(margins.Left + 2, margins.Top + 2).ToArgb());
				// Both probes sit two pixels inside the margins, as the test treats margins as
				// pixel offsets: with a width of 850 and a right margin of 100, the last inside
				// column is 749 and the probe reads 747.
				Assert.Equal(back, page.GetPixel(page.Width - margins.Right - 3, page.Height - margins.Bottom - 3).ToArgb());
			} finally {
				TNotePadPrint.PrintMode = mode;
			}
		}

		[Fact]
		public void PrintSendsThePagesToTheDefaultPrinter()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TestRun.EditorWith(form, Lines(3));
			string output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			Directory.CreateDirectory(output);
			string[] before = Directory.GetFiles(output);
			int printed = 0;
			// Counts PrintPage raises; three lines should give one page, and the handler is
			// removed in finally so it counts nothing in later tests.
			PrintPageEventHandler count = delegate { printed++; };
			Document().PrintPage += count;
			try {
				TestRun.Item(form, "menuPrint").PerformClick();
			} finally {
				Document().PrintPage -= count;
			}
			Assert.Equal(1, printed);
			Assert.Equal(new PrinterSettings().PrinterName, Document().PrinterSettings.PrinterName);
			// The cups-pdf queue writes the job as a PDF into ~/PDF.
			string[] made = new string[0];
			// The queue writes its file outside this process, so messages are pumped for up to 30
			// seconds until a file that was not there before appears.
			Assert.True(TestRun.Pump(() => (made = Directory.GetFiles(output).Except(before).ToArray()).Length > 0, 30000));
			foreach (string pdf in made)
				File.Delete(pdf);
		}

		[Fact]
		public void PageSetupIsKeptInThePrintSection()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			int margin = TNotePadPrint.LineMargin, mode = TNotePadPrint.PrintMode;
			TestRun.Answer<PrintSettingForm>(() => TestRun.Item(form, "menuPrintPageSetup").PerformClick(), delegate(PrintSettingForm dialog) {
				dialog.LineMargin = 7;
				dialog.PrintMode = 2;
				dialog.DialogResult = DialogResult.OK;
			});
			try {
				Assert.Equal(7, TNotePadPrint.LineMargin);
				using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
					Assert.Equal(7, ini.ReadInteger("PRINT", "LINEMARGIN", 0));
					Assert.Equal(2, ini.ReadInteger("PRINT", "PRINTMODE", 0));
				}
			} finally {
				TNotePadPrint.LineMargin = margin;
				TNotePadPrint.PrintMode = mode;
			}
		}
	}
}
