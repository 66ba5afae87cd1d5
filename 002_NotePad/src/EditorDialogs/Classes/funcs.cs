/*
 * Small helpers that choose an editor font and turn a path into tab text or a full path.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace EditorDialogs.Classes
{
    class funcs
    {
        public static Font TryToGetFont(string AName, float ASize)
        {
            // Sizes below 6 are raised to 6, so a request for 4 gets a 6-point font.
            ASize = Math.Max(ASize, 6);
            InstalledFontCollection fonts = new InstalledFontCollection();
            FontFamily[] ffList = fonts.Families;
            fonts.Dispose();
            FontFamily ff = null;
            for (int f = 0; f <= ffList.Length - 1; f++)
            {
                // Exact, case-sensitive match on the family name.
                if (AName.Equals(ffList[f].Name))
                {
                    ff = ffList[f];
                    break;
                }
            }
            // A family is used only if it offers regular, bold and italic. Otherwise, as for an
            // unknown name, the generic monospace family is used.
            if (ff != null && ff.IsStyleAvailable(FontStyle.Regular) == true && ff.IsStyleAvailable(FontStyle.Bold) == true && ff.IsStyleAvailable(FontStyle.Italic) == true)
            {
                return new Font(AName, ASize);
            }
            return new Font(FontFamily.GenericMonospace, ASize);
        }

        /// <summary>
        /// The tab caption for a path: its file name, "" for a new text.
        /// </summary>
        public static string TabShort(string APath)
        {
            return string.IsNullOrEmpty(APath) ? "" : System.IO.Path.GetFileName(APath);
        }

        /// <summary>
        /// The full long form of a path.
        /// </summary>
        public static string GetLongName(string APath)
        {
            // Relative paths resolve against the process's current directory.
            return System.IO.Path.GetFullPath(APath);
        }
    }
}
