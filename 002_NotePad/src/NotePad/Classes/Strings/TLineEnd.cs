namespace NotePad.Classes.Strings
{
	/// <summary>
	/// How a row ends: leNone is the end of the text (the last row), leWrap a soft wrap with no
	/// characters; leCR and leLF take one character, leCRLF two.
	/// </summary>
	internal enum TLineEnd
	{
		leNone,
		leCR,
		leLF,
		leCRLF,
		leWrap
	}

	/// <summary>
	/// A caret place: X is the character index in the visual row Y, Position the offset in the
	/// whole text.
	/// </summary>
	internal struct TCaretPosition
	{
		public int X;
		public int Y;
		public int Position;
	}
}
