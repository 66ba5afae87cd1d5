/*
 * Event data and delegate for dropping files; the constructor leaves Files null for whoever raises
 * the event to fill.
 */
using System;
using System.Windows.Forms;

namespace NotePad
{
	public class FileDropEventArgs : System.EventArgs
	{
		public FileDropEventArgs()
		{
		}

		public string[] Files;
	}
}

namespace NotePad
{
	public delegate void FileDropEventHandler(object sender, FileDropEventArgs e);
}
