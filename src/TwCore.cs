/*
 * Loads a user's friends and followers through OAuthTwitter: pages the id lists by cursor, looks the
 * users up, and keeps them in TwInfoTable by id. The long jobs run on a worker thread and end with
 * an event; a failed request leaves RaisedError and ErrorMessage for the form. The login user's
 * last load is kept in <screen name>.puf so the next load can tell who started or stopped following.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace TORVETRO.Pochitter
{
	public class TwCore
	{
		public enum EnumType
		{
			FriendGetIDs,
			FollowerGetIDs,
			UsersLookup,
		}

		public enum EnumRaisedError
		{
			None,
			Error,
		}

		public class LoadUpdateEventArgs : EventArgs
		{
			public bool IsFinish;
		}

		/// <summary>
		/// API残量
		/// </summary>
		public class TwLimit
		{
			public string Display;
		}

		public delegate void VerifyEndEventHandler(object sender, EventArgs e);
		public delegate void LoadEndEventHandler(object sender, LoadUpdateEventArgs e);
		public event VerifyEndEventHandler VerifyEnd;
		public event LoadEndEventHandler LoadEnd;

		/// <summary>
		/// ユーザーID→TwUserInfo
		/// </summary>
		public Hashtable TwInfoTable = new Hashtable();
		public TwUserInfo LoginUser;
		public EnumRaisedError RaisedError = EnumRaisedError.None;
		public string ErrorMessage = "";

		private OAuthTwitter twitter = new OAuthTwitter();
		private JavaScriptSerializer serializer = new JavaScriptSerializer();

		public void SetToken(string token, string tokenSecret)
		{
			twitter.Token = token;
			twitter.TokenSecret = tokenSecret;
		}

		/// <summary>
		/// 応答を解析して追加する。ID一覧なら次のカーソルを返す（それ以外は0）
		/// </summary>
		public void AddFollowXmlText(string text, EnumType type, out long cursor)
		{
			cursor = 0;
			foreach (string json in SplitJson(text))
			{
				object obj = serializer.DeserializeObject(json);
				Dictionary<string, object> dic = obj as Dictionary<string, object>;
				if (dic != null && dic.ContainsKey("ids"))
				{
					foreach (object id in (object[])dic["ids"])
					{
						TwUserInfo info = GetUserInfo(Convert.ToString(id));
						if (type == EnumType.FollowerGetIDs) info.フォローされている = true;
						if (type == EnumType.FriendGetIDs) info.フォローしている = true;
					}
					cursor = Convert.ToInt64(dic["next_cursor"]);
				}
				else
				{
					object[] users = (dic != null) ? new object[] { dic } : (object[])obj;
					foreach (Dictionary<string, object> user in users)
					{
						ReadUser(user, GetUserInfo(Convert.ToString(Get(user, "id_str"))));
					}
				}
			}
		}

		private TwUserInfo GetUserInfo(string id)
		{
			TwUserInfo info = (TwUserInfo)TwInfoTable[id];
			if (info == null)
			{
				info = new TwUserInfo();
				info.Id = id;
				TwInfoTable[id] = info;
			}
			return info;
		}

		/// <summary>
		/// JSONの値（ない時はnull。Convertはnullを空文字、0、falseにする）
		/// </summary>
		private static object Get(Dictionary<string, object> dic, string key)
		{
			object value;
			dic.TryGetValue(key, out value);
			return value;
		}

		private static void ReadUser(Dictionary<string, object> user, TwUserInfo info)
		{
			info.Id = Convert.ToString(Get(user, "id_str"));
			info.ScreenName = Convert.ToString(Get(user, "screen_name"));
			info.Username = Convert.ToString(Get(user, "name"));
			info.Location = Convert.ToString(Get(user, "location"));
			info.Description = Convert.ToString(Get(user, "description"));
			info.ImageUrl = Convert.ToString(Get(user, "profile_image_url"));
			info.Url = Convert.ToString(Get(user, "url"));
			info.Lang = Convert.ToString(Get(user, "lang"));
			info.Protected = Convert.ToBoolean(Get(user, "protected"));
			info.Verified = Convert.ToBoolean(Get(user, "verified"));
			info.NumFollowers = Convert.ToInt32(Get(user, "followers_count"));
			info.NumFollwing = Convert.ToInt32(Get(user, "friends_count"));
			info.NumFavorites = Convert.ToInt32(Get(user, "favourites_count"));
			info.StatusCount = Convert.ToInt32(Get(user, "statuses_count"));
			info.UtcOfs = Convert.ToInt32(Get(user, "utc_offset"));
			info.SetDateString(Convert.ToString(Get(user, "created_at")));
			Dictionary<string, object> status = Get(user, "status") as Dictionary<string, object>;
			if (status != null)
			{
				info.LatestTweet = Convert.ToString(Get(status, "text"));
				info.LatestTweetCrient = Convert.ToString(Get(status, "source"));
				info.SetDateStringLatestTweet(Convert.ToString(Get(status, "created_at")));
			}
		}

		/// <summary>
		/// 続けて並んだJSONの値（一括取得の応答）を一つずつに分ける
		/// </summary>
		private static List<string> SplitJson(string text)
		{
			List<string> list = new List<string>();
			int depth = 0;
			int start = 0;
			bool inString = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (inString)
				{
					if (c == '\\') i++;
					else if (c == '"') inString = false;
					continue;
				}
				if (c == '"') inString = true;
				else if (c == '{' || c == '[') depth++;
				else if ((c == '}' || c == ']') && --depth == 0)
				{
					list.Add(text.Substring(start, i + 1 - start));
					start = i + 1;
				}
			}
			return list;
		}

		/// <summary>
		/// 認証ユーザーを非同期で確認する
		/// </summary>
		public void AsyncVerify()
		{
			RaisedError = EnumRaisedError.None;
			new Thread(delegate()
			{
				try
				{
					TwUserInfo info = new TwUserInfo();
					ReadUser((Dictionary<string, object>)serializer.DeserializeObject(twitter.TwitterVerify()), info);
					info.IsLoginUser = true;
					LoginUser = info;
				}
				catch (Exception e)
				{
					ErrorMessage = e.Message;
					RaisedError = EnumRaisedError.Error;
				}
				if (VerifyEnd != null) VerifyEnd(this, EventArgs.Empty);
			}).Start();
		}

		/// <summary>
		/// ユーザーのフォロー、フォロワーを非同期で読み込む
		/// </summary>
		public void AsyncGetUserStatus(string screenName)
		{
			RaisedError = EnumRaisedError.None;
			new Thread(delegate()
			{
				try
				{
					TwInfoTable.Clear();
					AddUserIDs(OAuthTwitter.EnumInfoType.GetFriends, EnumType.FriendGetIDs, screenName);
					AddUserIDs(OAuthTwitter.EnumInfoType.GetFollowers, EnumType.FollowerGetIDs, screenName);
					if (TwInfoTable.Count > 0)
					{
						string[] ids = new string[TwInfoTable.Count];
						TwInfoTable.Keys.CopyTo(ids, 0);
						long cursor;
						AddFollowXmlText(twitter.TwitterGetUsersStatus(OAuthTwitter.EnumInfoType.GetFriends, String.Join(",", ids)), EnumType.UsersLookup, out cursor);
					}
				}
				catch (Exception e)
				{
					ErrorMessage = e.Message;
					RaisedError = EnumRaisedError.Error;
				}
				if (LoadEnd != null)
				{
					LoadUpdateEventArgs args = new LoadUpdateEventArgs();
					args.IsFinish = true;
					LoadEnd(this, args);
				}
			}).Start();
		}

		/// <summary>
		/// ID一覧を最後のページまで読み込む
		/// </summary>
		private void AddUserIDs(OAuthTwitter.EnumInfoType infoType, EnumType type, string screenName)
		{
			long cursor = -1;
			do
			{
				AddFollowXmlText(twitter.TwitterGetUserIDs(infoType, screenName, cursor), type, out cursor);
			} while (cursor != 0);
		}

		private string FollowInfoFileName
		{
			get { return LoginUser.ScreenName + ".puf"; }
		}

		/// <summary>
		/// ログインユーザーの読み込み結果を保存する
		/// </summary>
		public void SaveFollowInfo()
		{
			TwUserInfo[] users = new TwUserInfo[TwInfoTable.Count];
			TwInfoTable.Values.CopyTo(users, 0);
			using (StreamWriter writer = new StreamWriter(FollowInfoFileName, false, Encoding.UTF8))
			{
				new XmlSerializer(typeof(TwUserInfo[])).Serialize(writer, users);
			}
		}

		/// <summary>
		/// 前回の読み込み結果。まだない時はnull
		/// </summary>
		public Hashtable LoadFollowInfo()
		{
			if (!File.Exists(FollowInfoFileName))
			{
				return null;
			}
			Hashtable table = new Hashtable();
			using (StreamReader reader = new StreamReader(FollowInfoFileName, Encoding.UTF8))
			{
				foreach (TwUserInfo info in (TwUserInfo[])new XmlSerializer(typeof(TwUserInfo[])).Deserialize(reader))
				{
					table[info.Id] = info;
				}
			}
			return table;
		}

		public bool ToFollow(string id, bool notification)
		{
			return twitter.TwitterFollow(id, notification);
		}

		public bool ToRemove(string id)
		{
			return twitter.TwitterRemove(id);
		}

		public bool PostMessage(string text)
		{
			try
			{
				return !String.IsNullOrEmpty(twitter.TwitterPostMessage(text));
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// CSV（TSV）で保存する
		/// </summary>
		public void SaveCsvFile(string fileName, bool tsv)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				writer.WriteLine(TwUserInfo.GetCsvHeader(tsv));
				foreach (TwUserInfo info in TwInfoTable.Values)
				{
					writer.WriteLine(info.GetCsvLine(tsv));
				}
			}
		}

		/// <summary>
		/// API残量を取得する。取れない時はnull
		/// </summary>
		public TwLimit GetLimits()
		{
			try
			{
				Dictionary<string, object> status = (Dictionary<string, object>)serializer.DeserializeObject(twitter.TwitterGetLimit());
				StringBuilder buf = new StringBuilder();
				foreach (KeyValuePair<string, object> family in (Dictionary<string, object>)status["resources"])
				{
					foreach (KeyValuePair<string, object> resource in (Dictionary<string, object>)family.Value)
					{
						Dictionary<string, object> limit = (Dictionary<string, object>)resource.Value;
						DateTime reset = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToInt64(limit["reset"])).ToLocalTime();
						buf.AppendFormat("{0}\t{1} / {2}\treset {3:HH:mm:ss}\r\n", resource.Key, limit["remaining"], limit["limit"], reset);
					}
				}
				TwLimit ret = new TwLimit();
				ret.Display = buf.ToString();
				return ret;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public string GetUserTimelineLatest200(string screenName)
		{
			return twitter.TwitterUserTimelineLatest200(screenName);
		}
	}
}
