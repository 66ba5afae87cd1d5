/*
 * Per-line record: start, length, wrap flag, line end and parser end state.
 */
namespace NotePad.Classes.Strings
{
internal class TLineData
{
	public bool NeedWrap;
	public TLineEnd LineEnd;
	public int Start;
	public int Length;
	public char EndToken;
	public char EndElement;

}
}
