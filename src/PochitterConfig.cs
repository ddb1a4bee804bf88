/*
 * The program's settings, kept as plain XML in Pochitter.cfg: the account that logs in without
 * the dialog, whether list icons are loaded, and the list's column widths.
 */
using System.IO;
using System.Xml.Serialization;

namespace TORVETRO.Pochitter
{
	public class PochitterConfig
	{
		/// <summary>
		/// 自動ログインするユーザー名（しない時は空）
		/// </summary>
		public string AutoLogin = "";
		/// <summary>
		/// アイコンを読み込むか
		/// </summary>
		public bool EnableIconLoad = true;
		/// <summary>
		/// 一覧の列幅
		/// </summary>
		public int[] ColumnWidths;

		/// <summary>
		/// 設定を読み込む。ファイルがなければ新しい設定
		/// </summary>
		public static PochitterConfig Load(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return new PochitterConfig();
			}
			using (StreamReader reader = new StreamReader(fileName))
			{
				return (PochitterConfig)new XmlSerializer(typeof(PochitterConfig)).Deserialize(reader);
			}
		}

		/// <summary>
		/// 設定を保存する
		/// </summary>
		public void Save(string fileName)
		{
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				new XmlSerializer(typeof(PochitterConfig)).Serialize(writer, this);
			}
		}
	}
}
