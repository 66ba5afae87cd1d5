namespace EncodingOperation
{
	/// <summary>
	/// テキストファイルの文字コード。fcAuto から fc1251 までは開く・保存ダイアログの
	/// 文字コード一覧と同じ順で、fcNONE は未指定 (自動判別) を表します。
	/// </summary>
	public enum TFileCode
	{
		fcAuto = 0,
		fcANSI = 1,
		fcUNICODE = 2,
		fcBIGEND = 3,
		fcUTF8W = 4,
		fcUTF7 = 5,
		fcUTF8U = 6,
		fcEUC = 7,
		fcJIS = 8,
		fcASCII = 9,
		fc1251 = 10,
		fcNONE = -1
	}
}
