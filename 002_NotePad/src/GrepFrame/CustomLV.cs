namespace GrepFrame
{
	/// <summary>
	/// A plain ListView subclass with no added behaviour of its own.
	/// </summary>
	internal class CustomLV : System.Windows.Forms.ListView
	{
		/// <summary>
		/// CustomLV の新しいインスタンスを初期化します。
		/// </summary>
		public CustomLV()
		{
		}
	}
}
