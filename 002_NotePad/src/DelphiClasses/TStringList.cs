/*
 * Keeps an ordered list of strings, each paired with an optional object, in an array that grows in
 * steps. Only the first FCount slots of that array are in use. Every insertion goes through
 * InsertItem; when Sorted is set, Add places each string at the position Find returns, and
 * inserting at a chosen index or overwriting an entry is refused. Comparisons follow
 * CaseSensitive, using either ordinal comparison or CompareText. The Text property joins and
 * splits lines on CR, LF or CRLF, and file load and save convert that text to bytes, detecting or
 * writing a byte-order mark.
 */
using System;
using System.Text;

namespace DelphiClasses
{
	/// <summary>
	/// Summary description for TStringList.
	/// </summary>
	public class TStringList
	{
		#region 定数の宣言

		/// <summary>
		/// AssignError fills {0} and {1} with the source and target type names.
		/// </summary>
		private const string SAssignError    = "{0} を {1} に代入することはできません";
		/// <summary>
		/// Error fills {0} with the index that was out of range.
		/// </summary>
		private const string SListIndexError = "リストのインデックスが範囲を超えています ({0})";
		private const string SSortedListError = "ソートされる文字列リストに対しては許されない動作です";
		private const string sLineBreak = "\r\n";
		private const string FLineBreak = "\r\n"; // Delphiとのインターフェース用

		#endregion
		#region 簡易の型宣言

		/// <summary>
		/// The comparer gets the list and two indexes rather than two strings, so it can read the
		/// strings or the objects at those positions; like CompareStrings it returns a negative,
		/// zero or positive result.
		/// </summary>
		public delegate int TStringListSortCompare(TStringList List, int Index1, int Index2);

		#endregion
		#region フィールド宣言

		/// <summary>
		/// Bits recording which settings were given explicitly; of these, only sdNameValueSeparator
		/// is tested or set in this class.
		/// </summary>
		[Flags]
		private enum TStringsDefined : int
		{
			sdDelimiter           = 1,
			sdQuoteChar           = 2,
			sdNameValueSeparator  = 4,
			sdLineBreak           = 8
		}

		private TStringsDefined FDefined = 0;
		/// <summary>
		/// Holds '\0' until the NameValueSeparator getter first stores '='.
		/// </summary>
		private Char FNameValueSeparator = '\0';
		private int FUpdateCount = 0;

		/// <summary>
		/// A struct, so assignments to FList[Index].FString or FList[Index].FObject change the
		/// array slot itself.
		/// </summary>
		private struct TStringItem
		{
			public String FString;
			public object FObject;
		}
		/// <summary>
		/// Slots from FCount up to FList.Length are spare capacity; FList.Length is what Capacity
		/// reports.
		/// </summary>
		private TStringItem[] FList = new TStringItem[0];
		private int FCount = 0;
		private bool FSorted = false;
		private bool FCaseSensitive = false;

		#endregion

		/// <summary>
		/// True when Buffer starts with every byte of Signature; an empty signature always matches,
		/// and a buffer shorter than the signature never does.
		/// </summary>
		private bool ContainsPreamble(byte[] Buffer, byte[] Signature)
		{
			if (Buffer.Length >= Signature.Length) {
				for(int i = 0; i < Signature.Length; i++) {
					if (Buffer[i] != Signature[i]) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares char pairs after char.ToUpper and returns the first difference, else the length
		/// difference. For example, "abc" against "ABD" gives 'C'-'D' = -1, "ab" against "abc"
		/// gives 2-3 = -1, and "abc" against "ab" returns 1 at the third char.
		/// </summary>
		internal static int CompareText(String S1, String S2)
		{
			int Result;
			int Len1 = S1.Length, Len2 = S2.Length;
			for (int i = 1; i <= Len1; i++) {
				if (i > Len2) {
					return 1;
				}
				if ( (Result = char.ToUpper(S1[i-1]) - char.ToUpper(S2[i-1])) != 0 ) {
					return Result;
				}
			}
			return Len1 - Len2;
		}

		/// <summary>
		/// Default comparer used by Sort, so sorting follows CaseSensitive.
		/// </summary>
		private static int StringListCompareStrings(TStringList List, int Index1, int Index2)
		{
			return List.CompareStrings(List.FList[Index1].FString, List.FList[Index2].FString);
		}

		private void ExchangeItems(int Index1, int Index2)
		{
		    TStringItem tmp = FList[Index1];
		    FList[Index1] = FList[Index2];
		    FList[Index2] = tmp;
        }

		/// <summary>
		/// Capacity grows by 4 up to 8 slots, by 16 up to 64 slots, then by a quarter. From empty
		/// the steps are 0, 4, 8, 12, 28, 44, 60, 76, 95.
		/// </summary>
		private void Grow()
		{
			int Delta;
			int LastLen = FList.Length;

			if (LastLen > 64) {
				Delta = LastLen / 4;
			}
			else if (LastLen > 8) {
				Delta = 16;
			}
			else {
				Delta = 4;
			}
			Capacity = LastLen + Delta;
		}

		private void QuickSort(int L, int R, TStringListSortCompare SCompare)
		{
			int I, J, P;
			do {
				I = L;
				J = R;
				P = (L + R) / 2;
				do {
					while (SCompare(this, I, P) < 0) {
						I++;
					}
					while (SCompare(this, J, P) > 0) {
						J--;
					}
					if (I <= J) {
						ExchangeItems(I, J);
						// SCompare reads the pivot by its index, so when the pivot entry was one
						// of the two swapped, P must follow it to its new slot.
						if (P == I) {
							P = J;
						}
						else if (P == J) {
							P = I;
						}
						I++;
						J--;
					}
				} while (I <= J);
				if (L < J) {
					QuickSort(L, J, SCompare);
				}
				L = I;
			} while (I < R);
		}

		/// <summary>
		/// Always throws, naming the source type (or "nil") and this list's type.
		/// </summary>
		private void AssignError(TStringList Source)
		{
			String SourceName;
			if (Source != null) {
				SourceName = Source.GetType().FullName;
			}
			else{
				SourceName = "nil";
			}
			throw new Exception(string.Format(SAssignError, SourceName, GetType().FullName));
		}

		#region Error
		/// <summary>
		/// 例外処理を投げる
		/// </summary>
		/// <param name="Msg">例外メッセージ</param>
		/// <param name="Data">値</param>
		protected void Error(String Msg, int Data)
		{
			// Throws in every case, so no caller continues past a call to Error.
			throw new Exception(string.Format(Msg, Data));
		}
		#endregion

		#region ExtractName
		/// <summary>
		/// 名前を抽出する
		/// </summary>
		/// <param name="S">抽出元の文字列</param>
		/// <returns>抽出された名前</returns>
		protected String ExtractName(String S)
		{
			// P is the 1-based position of the first separator, or 0 when there is none; "key=val"
			// gives P = 4 and the name "key".
			int P = S.IndexOf(NameValueSeparator) + 1;
			if (P > 0) {
				return S.Substring(0, P - 1);
			}
			else {
				return "";
			}
		}
		#endregion

		#region CompareStrings
		/// <summary>
		/// 比較
		/// </summary>
		/// <param name="S1">比較したい文字列１</param>
		/// <param name="S2">比較したい文字列２</param>
		/// <returns>比較結果の数値</returns>
		protected int CompareStrings(String S1, String S2)
		{
			// When CaseSensitive is set, the ordinal comparison is used; otherwise CompareText,
			// which compares after char.ToUpper.
			if (CaseSensitive) {
				return String.CompareOrdinal(S1, S2);
			}
			else {
				return CompareText(S1, S2);
			}
		}
		#endregion

		#region InsertItem
		/// <summary>
		/// アイテムに文字列を挿入する
		/// </summary>
		/// <param name="Index">挿入先のアイテムのインデックス</param>
		/// <param name="S">挿入したい文字列</param>
		/// <param name="AObject">入れたいオブジェクト</param>
		protected void InsertItem(int Index, String S, object AObject)
		{
			// A full array is grown first so that the shift and the writes below stay inside
			// FList. Index is not checked here: InsertObject checks it, and AddObject takes it
			// from FCount or from Find.
			if (FCount == FList.Length) {
				Grow();
			}
			if (Index < FCount) {
				// Moves entries Index to FCount-1 up one slot to free slot Index.
				Array.Copy(FList, Index, FList, Index + 1, FCount - Index);
			}
			FList[Index].FObject = AObject;
			FList[Index].FString = S;
			FCount++;
		}
		#endregion
		#region AssignTo
		/// <summary>
		/// 文字列リストを別の文字列リストに代入する
		/// </summary>
		/// <param name="Dest">文字列リスト</param>
		protected void AssignTo(TStringList Dest)
		{
			// Always throws, through Dest.AssignError.
			Dest.AssignError(this);
		}
		#endregion
		#region GetOwner
		protected TStringList GetOwner()
		{
			return null;
		}
		#endregion

		#region UpdateCount
		/// <summary>
		/// 更新数
		/// </summary>
		protected int UpdateCount
		{
			get {
				return FUpdateCount;
			}
		}
		#endregion

		public String GetNamePath()
		{
			// GetOwner returns null, so the result is just this list's full type name.
			String Result = GetType().FullName;
			if (GetOwner() != null) {
				String OwnerName = GetOwner().GetNamePath();
				if (OwnerName != "") {
					Result = OwnerName + "." + Result;
				}
			}
			return Result;
		}

		#region Find
		/// <summary>
		/// 探す
		/// </summary>
		/// <param name="S">探したい文字列</param>
		/// <param name="Index">位置</param>
		public bool Find(String S, ref int Index)
		{
			// Binary search over a list ordered by CompareStrings. It leaves Index at the first
			// position whose string is not less than S: the first match when found, otherwise the
			// insertion point. On [a, b, b, c] with S = b, I=1 matches and Hi becomes 0; I=0 is
			// less, so Lo becomes 1; the result is true with Index 1.
			bool Result = false;
			int Lo = 0;
			int Hi = FCount - 1;

			while ((Lo <= Hi)) {
				int I = (Lo + Hi) / 2;
				int C = CompareStrings(FList[I].FString, S);
				if (C < 0) {
					Lo = I + 1;
				}
				else {
					// An equal entry still moves Hi left, so among duplicates the first one is
					// reached.
					Hi = I - 1;
					if (C == 0) {
						Result = true;
					}
				}
			}
			Index = Lo;
			return Result;
		}
		#endregion
		#region Sort
		/// <summary>
		/// 整列
		/// </summary>
		public void Sort()
		{
			CustomSort(new TStringListSortCompare(StringListCompareStrings));
		}
		#endregion

		#region CustomSort
		/// <summary>
		/// デリゲート
		/// </summary>
		/// <param name="Compare">比較用のデリゲート</param>
		public void CustomSort(TStringListSortCompare Compare)
		{
			// A list that is already Sorted is skipped, since it is kept in order; zero or one
			// entry needs no sorting.
			if (!Sorted && FCount > 1) {
				QuickSort(0, FCount - 1, Compare);
			}
		}
		#endregion

		#region Add
		/// <summary>
		/// 項目を追加する。
		/// </summary>
		/// <param name="S">追加したい文字列</param>
		public int Add(String S)
		{
			return AddObject(S, null);
		}
		#endregion
		#region AddObject
		/// <summary>
		/// オブジェクトを追加する
		/// </summary>
		/// <param name="S">追加したい文字列</param>
		/// <param name="AObject">オブジェクト</param>
		public int AddObject(String S, object AObject)
		{
			int Index;

			// An unsorted list appends at the end; a sorted one inserts at the Find position,
			// which puts a duplicate before its equal entries. The returned value is where the
			// string went.
			Index = FCount;
			if (Sorted) {
				// Sortedがtrueだったら整列させる
				Find(S, ref Index);
			}
			InsertItem(Index, S, AObject);
			return Index;
		}
		#endregion
		#region Append
		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="S">追加したい文字列</param>
		public void Append(String S)
		{
			Add(S);
		}
		#endregion

		#region AddStrings
		/// <summary>
		/// 文字列を追加
		/// </summary>
		/// <param name="Strings">文字列リスト</param>
		public void AddStrings(TStringList Strings)
		{
			// Each string keeps its object; in a sorted list each one lands at its Find position.
			BeginUpdate();
			try
			{
				int I, Cnt;
				Cnt = Strings.Count;
				for (I = 0; I < Cnt; I++) {
					AddObject(Strings[I], Strings.get_Objects(I));
				}
			}
			finally
			{
				EndUpdate();
			}
		}
		#endregion
		#region Assign
		/// <summary>
		/// 文字列リストを代入する
		/// </summary>
		/// <param name="Source">文字列リスト</param>
		public void Assign(TStringList Source)
		{
			BeginUpdate();
			try
			{
				// Copies the separator setting and the entries after clearing. This list's Sorted
				// and CaseSensitive stay as they were, so a sorted target orders the copied
				// strings.
				Clear();
				FDefined = Source.FDefined;
				FNameValueSeparator = Source.FNameValueSeparator;
				AddStrings(Source);
			}
			finally
			{
				EndUpdate();
			}
		}
		#endregion

		#region BeginUpdate
		/// <summary>
		/// 更新開始
		/// </summary>
		public void BeginUpdate()
		{
			// Only the counter read by UpdateCount changes; nothing else in this class tests it.
			FUpdateCount++;
		}
		#endregion
		#region Clear
		/// <summary>
		/// 消去
		/// </summary>
		public void Clear()
		{
			// Setting Capacity to 0 releases the array; a list that is already empty keeps its
			// capacity.
			if (FCount != 0) {
				FCount = 0;
				Capacity = 0;
			}
		}
		#endregion
		#region Delete
		/// <summary>
		/// 削除
		/// </summary>
		/// <param name="Index">位置</param>
		public void Delete(int Index)
		{
			if (Index < 0 || Index >= FCount) {
				Error(SListIndexError, Index);
				return;
			}
			// The entries after Index move down one slot; the old last slot keeps its contents but
			// now lies past FCount.
			FCount--;
			if (Index < FCount) {
				Array.Copy(FList, Index + 1, FList, Index, FCount - Index);
			}
		}
		#endregion

		#region EndUpdate
		/// <summary>
		/// 更新終了
		/// </summary>
		public void EndUpdate()
		{
			FUpdateCount--;
		}
		#endregion

		#region Equals
		/// <summary>
		/// TStringListが等しいかどうか判定する。
		/// </summary>
		/// <param name="Strings">文字列</param>
		public bool Equals(TStringList Strings)
		{
			int I, Count;
			// Compares only the strings, with ordinal equality whatever CaseSensitive says;
			// objects are not compared.
			Count = this.FCount;
			if (Count != Strings.Count) {
				return false;
			}
			for (I = 0; I < Count; I++) {
				if (this[I] != Strings[I]) {
					return false;
				}
			}
			return true;
		}

		#endregion
		#region Exchange
		/// <summary>
		/// 交換する。
		/// </summary>
		/// <param name="Index1">位置１</param>
		/// <param name="Index2">位置２</param>
		public void Exchange(int Index1, int Index2)
		{
			if (Index1 < 0 || Index1 >= FCount) {
				Error(SListIndexError, Index1);
				return;
			}
			if (Index2 < 0 || Index2 >= FCount) {
				Error(SListIndexError, Index2);
				return;
			}
			ExchangeItems(Index1, Index2);
		}
		#endregion
		#region IndexOf
		/// <summary>
		/// Index探し
		/// </summary>
		/// <param name="S">探す文字列</param>
		public int IndexOf(String S)
		{
			int I, Cnt;
			Cnt = Count;
			// An unsorted list is scanned from the start; a sorted one uses Find, which returns
			// the first of any equal entries. Both follow CaseSensitive.
			if (!Sorted) {
				for (I = 0; I < Cnt; I++) {
					if (CompareStrings(this[I], S) == 0) {
						return I;
					}
				}
				return -1;
			}
			else {
				int Index = 0;
				if (!Find(S, ref Index)) {
					return -1;
				}
				return Index;
			}
		}

		/// <summary>
		/// 名前のインデックスを得る
		/// </summary>
		/// <param name="Name">名前</param>
		/// <returns>位置</returns>
		public int IndexOfName(String Name)
		{
			int I, P;
			String S;
			for (I = 0; I < Count; I++) {
				S = this[I];
				P = S.IndexOf(NameValueSeparator);
				// Only the text before the first separator is the name, compared with
				// CompareStrings; lines without a separator are skipped.
				if (P >= 0 && CompareStrings(S.Substring(0, P), Name) == 0) {
					return I;
				}
			}
			return -1;
		}
		#endregion
		#region IndexOfObject
		/// <summary>
		/// オブジェクトのインデックスを得る
		/// </summary>
		/// <param name="AObject">オブジェクト</param>
		/// <returns>位置</returns>
		public int IndexOfObject(object AObject)
		{
			int I, Cnt;
			Cnt = this.Count;
			// A null argument matches the first entry with no object; otherwise the argument's
			// Equals decides.
			if (AObject == null) {
				for (I = 0; I < Cnt; I++) {
					if (this.get_Objects(I) == null) {
						return I;
					}
				}
			}
			else {
				for (I = 0; I < Cnt; I++) {
					if (AObject.Equals(this.get_Objects(I))) {
						return I;
					}
				}
			}
			return -1;
		}
		#endregion

		#region Insert
		/// <summary>
		/// 挿入
		/// </summary>
		/// <param name="Index">位置</param>
		/// <param name="S">挿入する文字列</param>
		public void Insert(int Index, String S)
		{
			InsertObject(Index, S, null);
		}
		#endregion
		#region InsertObject
		/// <summary>
		/// オブジェクトを挿入
		/// </summary>
		/// <param name="Index">位置</param>
		/// <param name="S">挿入したい文字列</param>
		/// <param name="AObject">挿入するオブジェクト</param>
		public void InsertObject(int Index, String S, object AObject)
		{
			// Inserting at a chosen position could break a sorted list's order, so it is refused.
			// Index may equal Count, which appends.
			if (Sorted) {
				Error(SSortedListError, 0);
				return;
			}
			if (Index < 0 || Index > Count) {
				Error(SListIndexError, Index);
				return;
			}
			InsertItem(Index, S, AObject);
		}
		#endregion

		#region LoadFromFile
		/// <summary>
		/// ファイルから読む
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		public void LoadFromFile(String FileName)
		{
			LoadFromFile(FileName, null);
		}

		/// <summary>
		/// ファイルから読む
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		public void LoadFromFile(String FileName, Encoding Encoding)
		{
			BeginUpdate();
			try
			{
				// 拡張可能な文字ファイルのエンコーディングを判定する処理の実装
				byte[] Buffer = EncodingOperation.TextFileEncoding.BytesFromFile(FileName);
				
				int StartIndex = 0;
				// エンコーディングの入力が無い場合（通常）
				// エンコーディングの自動判別をする。
				// 入力が有る場合は、そのエンコーディングとして開く。
				// その際入力値どおりのエンコーディングにするか、BOMを識別して
				// Unicode等に開くかの判断が必要。ファイルを開くダイアログで、
				// エンコーディングの選択をする場合も、
				// 自動判別する場合と同様の判別をする必要がある。
				// 但し、ここではファイル指定により、確定しているので、
				// あえて判別を入れなくても良いと思う。
				// エンコーディングが決定
				if (Encoding == null) {
					// Without a given encoding, the byte-order mark picks one: UTF-16
					// little-endian is checked first, then big-endian, then UTF-8. With no mark,
					// Encoding.Default is used.
					if (ContainsPreamble(Buffer, Encoding.Unicode.GetPreamble())) {
						Encoding = Encoding.Unicode;
					}
					else if (ContainsPreamble(Buffer, Encoding.BigEndianUnicode.GetPreamble())) {
						Encoding = Encoding.BigEndianUnicode;
					}
					else if (ContainsPreamble(Buffer, Encoding.UTF8.GetPreamble())) {
						Encoding = Encoding.UTF8;
					}
					else {
						Encoding = Encoding.Default; // 既定のエンコーディング：Shift-JIS
					}
					// Skips as many bytes as the chosen encoding's preamble; a detected mark is
					// exactly that preamble.
					StartIndex = Encoding.GetPreamble().Length;
				}
				else {
					//指定されたエンコードにプリアンブルがある時、
					//指定されたエンコードを使用し文字列取得する動作
					//ベースのコードが複雑なので、簡潔に記述している
					byte[] PreambleBytes = Encoding.GetPreamble();
					// A given encoding is used as it is; its mark is skipped only when the file
					// starts with it.
					if ( ContainsPreamble( Buffer, PreambleBytes ) ) {
						StartIndex = PreambleBytes.Length;
					};

				}
				
				// Assigning Text clears the list and splits the decoded string into lines.
				Text = Encoding.GetString( Buffer, StartIndex, Buffer.Length - StartIndex);
			}
			finally
			{
				EndUpdate();
			}
		}
		#endregion
		
		#region Move
		/// <summary>
		/// 移動
		/// </summary>
		/// <param name="CurIndex">現在位置</param>
		/// <param name="NewIndex">新しい位置</param>
		public void Move(int CurIndex, int NewIndex)
		{
			// For example, on [a, b, c], Move(0, 2) deletes to [b, c] and then inserts at 2,
			// giving [b, c, a]; the object moves with its string.
			if (CurIndex != NewIndex) {
				BeginUpdate();
				try
				{
					String TempString = this[CurIndex];
					object TempObject = get_Objects(CurIndex);
					Delete(CurIndex);
					InsertObject(NewIndex, TempString, TempObject);
				}
				finally
				{
					EndUpdate();
				}
			}
		}
		#endregion

		#region SaveToFile
		/// <summary>
		/// ファイルに保存
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		public bool SaveToFile(String FileName)
		{
			return SaveToFile(FileName, null);
		}

		/// <summary>
		/// ファイルに保存
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		public bool SaveToFile(String FileName, Encoding Encoding)
		{
			// Without an encoding, Encoding.Default is used.
			if (Encoding == null) {
				Encoding = Encoding.Default; // 既定のエンコーディング：Shift-JIS
			}

			// Text ends every line with CRLF, so the file ends with a line break; the encoding's
			// preamble, if any, is written before the text.
			byte[] TextBytes = Encoding.GetBytes(this.Text);
			//成果物（完成品）であるbyte配列の生成
			byte[] Data = new byte[TextBytes.Length + Encoding.GetPreamble().Length];
			byte[] PreambleBytes = Encoding.GetPreamble();
			//プリアンブル（BOM的な情報）の部分
			Array.Copy( PreambleBytes, 0, Data, 0, PreambleBytes.Length );
			//生成したbyte配列に本文をコピー
			Array.Copy( TextBytes, 0, Data, PreambleBytes.Length, TextBytes.Length );

			// Returns whatever BytesToFile reports.
			return EncodingOperation.TextFileEncoding.BytesToFile(FileName, Data);
		}
		#endregion

		#region Capacity
		/// <summary>
		/// 容量をセットやゲットしたりする
		/// </summary>
		public int Capacity
		{
			get {
				return FList.Length;
			}
			set {
				// for C#
				TStringItem[] Temp = new TStringItem[System.Math.Max(FList.Length, value)];
				Array.Copy(FList, Temp, FList.Length);
				Array.Resize(ref FList, value);
				Array.Copy(Temp, FList, value);
			}
		}
		#endregion

		/// <summary>
		/// 文字列の数を返す
		/// </summary>
		public int Count
		{
			get {
				return FCount;
			}
		}

		/// <summary>
		/// 名前を返す
		/// </summary>
		/// <param name="Index">位置</param>
		public String Names(int Index)
		{
			return ExtractName(this[Index]);
		}

		/// <summary>
		/// オブジェクトを返す
		/// </summary>
		/// <param name="Index">位置</param>
		public object get_Objects(int Index)
		{
			if (Index < 0 || Index >= FCount) {
				Error(SListIndexError, Index);
			}
			return FList[Index].FObject;
		}
		public void set_Objects(int Index, object AObject)
		{
			if (Index < 0 || Index >= FCount) {
				Error(SListIndexError, Index);
			}
			FList[Index].FObject = AObject;
		}

		public String get_Values(String Name)
		{
			int I = IndexOfName(Name);
			if (I >= 0) {
				// IndexOfName matched a name of the same length as Name, since both comparisons
				// return 0 only for equal lengths, so the value starts right after the separator.
				// "Width=80" gives "80".
				return this[I].Substring(Name.Length + 1);
			}
			else {
				return "";
			}
		}
		public void set_Values(String Name, String AString)
		{
			int I = IndexOfName(Name);
			StringBuilder S = new StringBuilder();
			// An empty value removes the entry. Otherwise it replaces the existing entry or adds a
			// new one, whole, so that a sorted list puts it in its place.
			if (AString != "") {
				S.Append(Name);
				S.Append(NameValueSeparator);
				S.Append(AString);
				if (I < 0) {
					Add(S.ToString());
				}
				else {
					this[I] = S.ToString();
				}
			}
			else {
				if (I >= 0) {
					Delete(I);
				}
			}
		}

		public String get_ValueFromIndex(int Index)
		{
			// The value follows the first separator; a line without one has no value.
			if (Index >= 0 && this[Index].IndexOf(NameValueSeparator) >= 0) {
				// "a=b=c" has the name "a", so its value is "b=c".
				return this[Index].Substring(Names(Index).Length + 1);
			}
			else {
				return "";
			}
		}
		public void set_ValueFromIndex(int Index, String AString)
		{
			StringBuilder S = new StringBuilder();
			if (AString != "") {
				// A negative Index first adds an empty line, whose name is empty, so the line
				// becomes the separator followed by AString, e.g. "=x".
				if (Index < 0) {
					Index = Add("");
				}
				// Rebuilds the line from its current name, the separator and the new value,
				// dropping the old value.
				S.Insert(0, Names(Index));
				S.Insert(Names(Index).Length, NameValueSeparator);
				S.Insert(Names(Index).Length + 1, AString);
				this[Index] = S.ToString();
			}
			else {
				// An empty value deletes the line.
				if (Index >= 0) {
					Delete(Index);
				}
			}
		}
		public char NameValueSeparator
		{
			get {
				// The first read while no separator is defined stores '=' through the setter,
				// which also marks it as defined.
				if ((FDefined & TStringsDefined.sdNameValueSeparator) != TStringsDefined.sdNameValueSeparator) {
					NameValueSeparator = '=';
				}
				return FNameValueSeparator;
			}
			set {
				// The flag test lets the first assignment mark the separator as defined even when
				// value equals the stored character.
				if (FNameValueSeparator != value || ((FDefined & TStringsDefined.sdNameValueSeparator) != TStringsDefined.sdNameValueSeparator)) {
					FDefined |= TStringsDefined.sdNameValueSeparator;
					FNameValueSeparator = value;
				}
			}
		}

		/// <summary>
		/// IndexerName changes the indexer's metadata name from Item to String.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("String")]
		public String this[int Index]
		{
			get {
				if (Index < 0 || Index >= FCount) {
					Error(SListIndexError, Index);
					return "";
				}
				else {
					return FList[Index].FString;
				}
			}
			set {
				// Overwriting a string could break a sorted list's order, so it is refused.
				if (Sorted) {
					Error(SSortedListError, 0);
					return;
				}
				if (Index < 0 || Index >= FCount) {
					Error(SListIndexError, Index);
					return;
				}
				FList[Index].FString = value;
			}
		}

		/// <summary>
		/// 文字列リストの文字列を操作する。取得・設定共に利用可能
		/// </summary>
		public string Text
		{
			get {
				// Every line, the last one included, is followed by CRLF: [a, b] gives
				// "a\r\nb\r\n", and an empty list gives an empty string.
				int Cnt;
				Cnt = Count;
				StringBuilder Sbld = new StringBuilder();
				for(int i = 0; i < Cnt; i++) {
					Sbld.Append(this[i]);
					Sbld.Append(sLineBreak);
				}
				return Sbld.ToString();
			}
			set {
				BeginUpdate();
				try 
				{
					// Clears the list, then adds each line through Add, so a sorted list orders
					// them. CRLF, a lone LF and a lone CR each end a line; text after the last
					// break forms a final line, and a trailing break adds no empty line.
					Clear();
					bool BreakFind = true;
					int SP = 0;
					for (int i = 0; i < value.Length; i++) {
						// SP marks where the current line starts; it is reset only at the char
						// that follows a completed break.
						if (BreakFind) {
							SP = i;
							BreakFind = false;
						}
						switch (value[i])
						{
							case '\n':
								BreakFind = true;
								// The CR of a CRLF was passed over earlier, so it is cut from the
								// line here. For "a\r\nb", the LF adds Substring(0, 1), which is
								// "a".
								if ((i > 0) && (value[i-1] == '\r')) {
									Add(value.Substring(SP, i - SP - 1));
								}
								else {
									Add(value.Substring(SP, i - SP));
								}
								continue;

							case '\r':
								// A CR followed by an LF leaves the break to the LF case, without
								// resetting SP.
								if ((i < (value.Length - 1)) && (value[i+1] == '\n')) {
									continue;
								}
								BreakFind = true;
								Add(value.Substring(SP, i - SP));
								continue;
						}
						// The final char, with no break after it, closes the last line; in
						// "a\r\nb" this adds "b".
						if (i == value.Length-1) {
							Add(value.Substring(SP, i - SP + 1));
						}
					}
				}
				finally
				{
					EndUpdate();
				}
			}
		}
		public bool Sorted
		{
			get {
				return FSorted;
			}
			set {
				if (FSorted != value) {
					// Sort runs while FSorted is still false, because CustomSort skips sorted
					// lists; clearing the flag leaves the order unchanged.
					if (value) {
						Sort();
					}
					FSorted = value;
				}
			}
		}
		public bool CaseSensitive
		{
			get {
				return FCaseSensitive;
			}
			set {
				if (value != FCaseSensitive) {
					FCaseSensitive = value;
					// Sort does nothing while Sorted is set, so the flag is cleared and set again.
					if (Sorted) {
						Sorted = false;
						Sorted = true;
					}
				}
			}
		}
	}
}
