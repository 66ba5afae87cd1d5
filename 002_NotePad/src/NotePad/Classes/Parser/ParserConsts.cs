namespace NotePad.Classes.Parser
{
	/// <summary>
	/// パーサで共通に使う文字の判定。
	/// </summary>
	public class ParserConsts
	{
		/// <summary>
		/// Whether c may continue a URL: ASCII letters, digits and the marks a URL may hold
		/// (RFC 3986 unreserved, reserved and '%').
		/// </summary>
		protected static bool IsUrlChar(char c)
		{
			return ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') || ('0' <= c && c <= '9')
				|| "-._~:/?#[]@!$&'()*+,;=%".IndexOf(c) >= 0;
		}
	}
}
