/*
 * Signs and sends requests to the service's REST and streaming API with OAuth 1.0, using OAuthBase
 * for the nonce, timestamp, signature and encoding. Authorization runs in a fixed order.
 * TwitterGetAuthorizationUrl stores a request token and its secret in authToken and
 * authTokenSecret and returns the page where the user obtains a PIN, then TwitterGetToken trades
 * them and the PIN for the access token and secret. Those fields, plus verifier, feed every later
 * signature. Each API method builds a URL and calls RequestHttpOAuth, which retries
 * RequestHttpOAuthSub. That method signs the request, places the parameters and hands the request
 * to RequestHttp, which returns the body or, for stream hosts, keeps an open reader in
 * TwitterStream.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using System.Collections.Specialized;

namespace TORVETRO.Pochitter
{
	class OAuthTwitter : OAuthBase
	{
		//定数
		/// <summary>
		/// 使用するアカウントのConsumerKey
		/// </summary>
		private string consumerKey = "YOUR_CONSUMER_KEY";
		/// <summary>
		/// 使用するアカウントのConsumerSecret
		/// </summary>
		private string consumerSecret = "YOUR_CONSUMER_SECRET";
		/// <summary>
		/// URLドメイン
		/// </summary>
		public const string ConstUrlDomain = "https://api.twitter.com";
		/// <summary>
		/// リクエストトークン要求
		/// </summary>
		public const string ConstUrlRequestToken = "https://api.twitter.com/oauth/request_token";
		/// <summary>
		/// 認証要求
		/// </summary>
		public const string ConstUrlAuthorize = "https://api.twitter.com/oauth/authorize";
		/// <summary>
		/// アクセストークン要求
		/// </summary>
		public const string ConstUrlAccessToken = "https://api.twitter.com/oauth/access_token";
		/// <summary>
		/// Response拡張子指定(JSON)
		/// </summary>
		public const string ConstExtension = ".json";
		/// <summary>
		/// URL　APIドメイン
		/// </summary>
		public const string ConstUrlDomainApi = "https://api.twitter.com/1.1";
		/// <summary>
		/// ステータス更新
		/// </summary>
		public const string ConstUrlUpdateXml = "https://api.twitter.com/1.1/statuses/update.json";
		/// <summary>
		/// 認証要求
		/// </summary>
		public const string ConstUrlVerifyXml = "https://api.twitter.com/1.1/account/verify_credentials.json";
		/// <summary>
		/// API残量取得
		/// </summary>
		public const string ConstUrlLimitStatusXml = "https://api.twitter.com/1.1/application/rate_limit_status.json";
		/// <summary>
		/// ストリーミングAPI
		/// </summary>
		public const string ConstUrlStreamingSample = "https://stream.twitter.com/1.1/statuses/sample.json";
		/// <summary>
		/// ストリーミングAPI
		/// </summary>
		public const string ConstUrlStreamingUser = "https://userstream.twitter.com/1.1/user.json";
		/// <summary>
		/// Get Friends
		/// </summary>
		public const string ConstUrlFriends = "https://api.twitter.com/1.1/friends/ids.json";
		/// <summary>
		/// Get Followers
		/// </summary>
		public const string ConstUrlFollowers = "https://api.twitter.com/1.1/followers/ids.json";
		/// <summary>
		/// User Details
		/// </summary>
		public const string ConstUrlLookup = "https://api.twitter.com/1.1/users/lookup.json";
		/// <summary>
		/// Follow
		/// </summary>
		public const string ConstUrlFriendCreate = "https://api.twitter.com/1.1/friendships/create.json";
		/// <summary>
		/// Remove
		/// </summary>
		public const string ConstUrlFriendDestroy = "https://api.twitter.com/1.1/friendships/destroy.json";
		/// <summary>
		/// User Timeline
		/// </summary>
		public const string ConstUrlUserTimeline = "https://api.twitter.com/1.1/statuses/user_timeline/";
		/// <summary>
		/// Home Timeline
		/// </summary>
		public const string ConstUrlHomeTimeline = "https://api.twitter.com/1.1/statuses/home_timeline/";

		public enum EnumInfoType
		{
			GetFriends, GetFollowers
		}

		/// <summary>
		/// タイムアウト時間(ms)
		/// </summary>
		public int TimeoutTimeMs = 10000;
		/// <summary>
		/// リトライ数
		/// </summary>
		public int NumRetry = 5;

		//メンバ
		/// <summary>
		/// アクセストークン
		/// </summary>
		private string token = "";
		/// <summary>
		/// アクセストークンシークレット
		/// </summary>
		private string tokenSecret = "";
		/// <summary>
		/// Request token from TwitterGetAuthorizationUrl. TwitterGetToken throws while it is null
		/// or empty, so the two calls must run in that order on the same instance.
		/// </summary>
		private string authToken;
		/// <summary>
		/// リクエストトークンシークレット（アクセストークン要求の署名に使う）
		/// </summary>
		private string authTokenSecret = "";
		/// <summary>
		/// 2回目以降認証後に生成されるPIN（パスワード）
		/// 指定したアカウントの所有権確認を受けた時にURLに表示される oauth_verifier
		/// </summary>
		private string verifier = "";

		/// <summary>
		/// Web要求の実行回数
		/// </summary>
		public int WebRequestCount = 0;

		/// <summary>
		/// HTTPのメソッド（GET/POST）
		/// </summary>
		public enum EnumMethod
		{
			/// <summary>
			/// ToString of these members gives the HTTP verb for both the request and the
			/// signature, so the names must stay GET and POST.
			/// </summary>
			GET, POST
		}

		/// <summary>
		/// アクセストークン
		/// </summary>
		public string Token
		{
			get
			{
				return token;
			}
			set
			{
				token = value;
			}
		}

		/// <summary>
		/// アクセストークンシークレット
		/// </summary>
		public string TokenSecret
		{
			get
			{
				return tokenSecret;
			}
			set
			{
				tokenSecret = value;
			}
		}

		/// <summary>
		/// 認証検証コード
		/// </summary>
		/// <remarks>リクエストトークン認証後のコールバック要求から取得できる</remarks>
		public string Verifier
		{
			get
			{
				return verifier;
			}
			set
			{
				verifier = value;
			}
		}

		/// <summary>
		/// ミリ秒単位のタイムアウト
		/// </summary>
		public int TimeOutMs
		{
			get
			{
				return this.TimeoutTimeMs;
			}
			set
			{
				this.TimeoutTimeMs = value;
			}
		}

		/// <summary>
		/// Twitter認証用のURLFor使用者認証を取得する
		/// </summary>
		/// <returns></returns>
		public string TwitterGetAuthorizationUrl()
		{
			// Stays null when the response is empty or carries no oauth_token, and that null is
			// what the caller receives.
			string url = null;
			//リクエストトークン要求
			string res = this.RequestHttpOAuth(EnumMethod.GET, OAuthTwitter.ConstUrlRequestToken, string.Empty);

			//応答内容を解析
			if (res.Length > 0)
			{
				// The response is form-encoded text of oauth_token and oauth_token_secret pairs,
				// so ParseQueryString reads it.
				NameValueCollection qs = HttpUtility.ParseQueryString(res);
				if (qs[OAuthTokenKey] != null)
				{
					this.authToken = qs[OAuthTokenKey];
					this.authTokenSecret = qs[OAuthTokenSecretKey];
					//ブラウザで開いて、ユーザーに認証させる
					url = OAuthTwitter.ConstUrlAuthorize.Replace(ConstUrlDomain, Properties.Settings.Default.ServiceUrl) + "?oauth_token=" + this.authToken;
				}
			}
			//一応返すがあんま需要はなさげ
			return url;
		}

		/// <summary>
		/// PIN認証等PIN（パスワード）利用時のトークン取得。
		/// 戻ったブラウザからPINを写し取り
		/// アクセストークンを取得する
		/// </summary>
		/// <param name="verifier"></param>
		/// <returns></returns>
		public void TwitterGetToken(string verifier)
		{
			// A bare Exception signals that no request token has been obtained yet.
			if (String.IsNullOrEmpty(this.authToken))
			{
				throw new Exception();
			}
			this.GetToken(this.authToken, verifier);
		}

		/// <summary>
		/// コールバックURL（Callback URL）利用時のトークン取得。
		/// </summary>
		/// <param name="token">コールバック時に指定された認証済みトークン</param>
		/// <param name="verifier">コールバック時に指定された認証検証コード</param>
		/// <returns></returns>
		private void GetToken(string token, string verifier)
		{
			//要求を行うための文字列作成
			this.Token = token;
			this.TokenSecret = this.authTokenSecret;
			// The fields are set before the request because RequestHttpOAuthSub signs with the
			// instance fields. The exchange is therefore signed with the request token, its
			// secret and the PIN.
			this.Verifier = verifier;

			// RequestHttpOAuthSub is called directly, so this exchange is tried once and any
			// failure propagates.
			string api = OAuthTwitter.ConstUrlAccessToken;

			//実行.取得した要求を解析し、再代入する
			string res = this.RequestHttpOAuthSub(EnumMethod.GET, api, string.Empty);
			// When the response is empty or lacks a key, the matching field keeps its earlier
			// value. verifier stays set and goes into every later signature.
			if (res.Length > 0)
			{
				//トークン再代入
				NameValueCollection qs = HttpUtility.ParseQueryString(res);
				if (qs[OAuthTokenKey] != null)
				{
					this.Token = qs[OAuthTokenKey];
				}
				if (qs[OAuthTokenSecretKey] != null)
				{
					this.TokenSecret = qs[OAuthTokenSecretKey];
				}
			}
		}

		/// <summary>
		/// アクセストークンを取得（使用者認証の必要なTwitter APIを実行する場合のリクエスト生成用APIで, 全て内部で処理する）
		/// </summary>
		/// <param name="method"> GETかPOST</param>
		/// <param name="url"> URL.http:〜</param>
		/// <param name="postData"> POST時のデータ「あ=1&2=いbb」のようにイコールやアンド（&)はエンコードする</param>
		/// <returns>ウェブ要求結果</returns>
		public string RequestHttpOAuth(EnumMethod method, string url, string postData)
		{
			string res = null;
			// count starts at NumRetry and drops on each failure, so NumRetry 5 allows six
			// attempts. Failures with count 5 down to 1 retry, and the one at count 0 is rethrown.
			int count = this.NumRetry;
			while (true)
			{
				try
				{
					res = this.RequestHttpOAuthSub(method, url, postData);
				}
				catch (Exception e)
				{
					// An exception whose message contains 401 is rethrown at once, since retrying
					// with the same credentials cannot succeed. This depends on the message
					// carrying the HTTP status code.
					if (count <= 0 || e.Message.Contains("401")) //401 Unauthorized
					{
						throw e;
					}
					--count;
					continue;
				}
				break;
			}
			return res;
		}

		/// <summary>
		/// アクセストークンを取得（使用者認証の必要なTwitter APIを実行する場合のリクエスト生成用APIで, 全て内部で処理する）
		/// </summary>
		/// <param name="method"> GETかPOST</param>
		/// <param name="url"> URL.http:〜</param>
		/// <param name="postData"> POST時のデータ「あ=1&2=いbb」のようにイコールやアンド（&)はエンコードする</param>
		/// <returns>ウェブ要求結果</returns>
		private string RequestHttpOAuthSub(EnumMethod method, string url, string postData)
		{
			string normUrl = "";
			string normParams = "";
			string timeStamp = "";
			string nonce = "";
			string res = "";
			// The service's address comes from the ServiceUrl setting, so the signature covers the
			// address really called.
			url = url.Replace(ConstUrlDomain, Properties.Settings.Default.ServiceUrl);

			//使用者認証のうちPOSTの時は、URLで送る
			if (method == EnumMethod.POST)
			{
				// For POST the body parameters are first moved into the query string, so they are
				// part of the Uri given to GenerateSignature. ParseQueryString URL-decodes each value
				// once, then it is re-encoded as UTF-8 with the base UrlEncode, so a value already
				// encoded once, such as a%20b, is not encoded twice. Keys pass through unchanged.
				if (!String.IsNullOrEmpty(postData) && postData.Length > 0)
				{
					NameValueCollection qs = HttpUtility.ParseQueryString(postData);
					postData = "";
					foreach (string key in qs.AllKeys)
					{
						if (postData.Length > 0)
						{
							postData += "&";
						}
						qs[key] = UrlEncode(qs[key], System.Text.Encoding.UTF8);
						postData += key + "=" + qs[key];
					}
					// Joins with & when the URL already has a query, as TwitterFollow builds it,
					// otherwise with ?.
					if (url.IndexOf("?") > 0)
					{
						url += "&";
					}
					else
					{
						url += "?";
					}
					url += postData;
				}
			}

			Uri uri = new Uri(url);

			//一連のシグニチャの作成手順は、Consumerクラスで行っている
			nonce = this.GenerateNonce();
			timeStamp = this.GenerateTimeStamp();

			//Generate Signatureを作る
			string sig = this.GenerateSignature(uri,
				this.consumerKey, this.consumerSecret,
				this.token, this.tokenSecret, this.verifier,
				method.ToString(), timeStamp, nonce,
				out normUrl, out normParams);

			// The signature is URL-encoded and appended to the normalized parameters returned by
			// GenerateSignature.
			normParams +=
				"&oauth_signature=" + HttpUtility.UrlEncode(sig);

			//GETの時はURLに付けて送る
			if (method == EnumMethod.POST)
			{
				// For POST the signed parameters, signature included, become the form body, and
				// the URL goes out without a query. For GET they follow normUrl after ?.
				postData = normParams + "";
				normParams = "";
			}

			if (normParams.Length > 0)
			{
				normUrl += "?";
			}

			//実行
			this.WebRequestCount++;
			// WebRequestCount counts every sent attempt, retries included.
			res = this.RequestHttp(method, normUrl + normParams, postData);

			return res;
		}

		/// <summary>
		/// ウェブ要求を発行し、取得する
		/// </summary>
		/// <param name="method"> GETかPOST</param>
		/// <param name="url"> URL.http:〜</param>
		/// <param name="postData"> POST時のデータ「あ=1&2=いbb」のようにイコールやアンド（&)はエンコードする</param>
		/// <returns>ウェブ要求結果</returns>
		public string RequestHttp(EnumMethod method, string url, string postData)
		{
			StreamWriter requestWriter = null;
			string result = "";
			//要求先指定
			HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
			//パラメータ指定
			webRequest.Method = method.ToString();
			// A streaming host (stream or userstream) gets an effectively unlimited timeout and
			// Expect100Continue. Other requests use TimeoutTimeMs and skip the 100-continue round
			// trip.
			if (webRequest.RequestUri.Host.Contains("stream"))
			{
				webRequest.ServicePoint.Expect100Continue = true;
				webRequest.Timeout = int.MaxValue;
			}
			else
			{
				webRequest.ServicePoint.Expect100Continue = false;
				webRequest.Timeout = this.TimeoutTimeMs;
			}

			if (method == EnumMethod.POST)
			{
				//POST時はエンコード指定が必須
				webRequest.ContentType = "application/x-www-form-urlencoded";
				// The using block closes the request stream after writing, which has to happen
				// before GetResponse.
				using (requestWriter = new StreamWriter(webRequest.GetRequestStream()))
				{
					requestWriter.Write(postData);
				}
				requestWriter = null;
			}

			//ストリーミング呼出の時はラインで返す
			if (webRequest.RequestUri.Host.Contains("stream"))
			{
				StreamReader responseReader = null;
				responseReader = new StreamReader(webRequest.GetResponse().GetResponseStream());
				// For streams the reader stays open in TwitterStream, and the caller reads it line
				// by line through TwitterGetStreamingLine. "ok" is returned in place of a body.
				this.TwitterStream = responseReader;
				return "ok";
			}

			//HTTPレスポンスを取得する
			result = this.GetHttpResponse(webRequest);
			webRequest = null;
			return result;
		}

		/// <summary>
		/// ストリーミングライン取得
		/// </summary>
		public StreamReader TwitterStream
		{
			get;
			set;
		}

		/// <summary>
		/// 特定のHTTP要求から応答を取得する
		/// </summary>
		/// <param name="webRequest"></param>
		/// <returns>結果文字列</returns>
		public string GetHttpResponse(HttpWebRequest webRequest)
		{
			StreamReader responseReader = null;
			string responseData = "";
			try
			{
				// An HTTP error status surfaces here as a WebException from GetResponse and is
				// rethrown to the retry loop. The reader is closed in finally either way.
				responseReader = new StreamReader(webRequest.GetResponse().GetResponseStream());
				responseData = responseReader.ReadToEnd();
			}

			catch (Exception e)
			{
				throw e;
			}

			finally
			{
				if (responseReader != null)
				{
					responseReader.Close();
					responseReader = null;
				}
			}
			return responseData;
		}

		/// <summary>
		/// ポストを投稿する
		/// </summary>
		/// <param name="msg">ポストする文字列</param>
		/// <returns>投稿結果</returns>
		public string TwitterPostMessage(string msg)
		{
			// The text is encoded once here, then decoded and re-encoded in RequestHttpOAuthSub,
			// which keeps characters such as & and = inside the status value.
			string res =
				RequestHttpOAuth(EnumMethod.POST, OAuthTwitter.ConstUrlUpdateXml,"status=" + UrlEncode(msg));

			return res;
		}

		/// <summary>
		/// ユーザーの情報を最大100まで取得、受信
		/// </summary>
		/// <param name="users">ユーザーIDスクリーンネーム混在可カンマ区切り</param>
		/// <returns>ウェブ要求結果</returns>
		public string TwitterGetUsersStatus(EnumInfoType type, string users)
		{
			string[] userList = users.Split(',');

			int length = userList.Length;
			StringBuilder buf = new StringBuilder();
			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				buf.Append(userList[i]);
				// A request is sent when i is a multiple of 100 or the last index. Example: 250
				// ids go out as [0], [1..100], [101..200] and [201..249]. Responses are appended
				// raw, so several batches give JSON arrays back to back, and an exception from any
				// batch discards the earlier results.
				if (i % 100 == 0 || (i + 1) == length)
				{
					//POSTで送る
					string tmp = this.RequestHttpOAuth(EnumMethod.POST, OAuthTwitter.ConstUrlLookup, "user_id=" + buf.ToString());
					ret.Append(tmp);
					buf = new StringBuilder();
				}
				else
				{
					buf.Append(",");
				}
			}
			return ret.ToString();
		}

		/// <summary>
		/// ユーザーの関わっている人（いわゆるFireing or Frllower）のユーザーID.一度に5000件取得できる
		/// </summary>
		/// <param name="type"></param>
		/// <param name="screenName"></param>
		/// <returns>ウェブ要求結果</returns>
		public string TwitterGetUserIDs(EnumInfoType type, string screenName, long cursor)
		{
			switch (type)
			{
				case EnumInfoType.GetFriends:
					{
						// The switch picks the endpoint; a value outside the two defined members
						// throws.
						return this.GetUserStatusFriends(screenName, cursor);
					}
				case EnumInfoType.GetFollowers:
					{
						return this.GetUserStatusFollowers(screenName, cursor);
					}
				default:
					{
						throw new Exception("Unknowntype");
					}
			}

		}

		/// <summary>
		/// ユーザーの現在フォローしているユーザーのID
		/// </summary>
		/// <param name="screenName"></param>
		/// <returns></returns>
		private string GetUserStatusFriends(string screenName, long cursor)
		{
			// screenName and cursor go into the URL as given, so screenName must already be
			// URL-safe.
			string api = "https://api.twitter.com/1.1/friends/ids.json?cursor=" + cursor + "&screen_name=" + screenName;

			string ret = this.RequestHttpOAuth(EnumMethod.GET, api, null);

			return ret;
		}

		/// <summary>
		/// ユーザーを現在フォローしているユーザーのID
		/// </summary>
		/// <param name="screenName"></param>
		/// <returns></returns>
		private string GetUserStatusFollowers(string screenName, long cursor)
		{
			string api = "https://api.twitter.com/1.1/followers/ids.json?cursor=" + cursor + "&screen_name=" + screenName;
			string ret = this.RequestHttpOAuth(EnumMethod.GET, api, null);
			return ret;
		}

		/// <summary>
		/// ストリーミングAPIスタート
		/// </summary>
		/// <returns></returns>
		public string TwitterStartStreaming()
		{
			// The stream host makes RequestHttp keep the open reader in TwitterStream and return
			// "ok". This must run before TwitterGetStreamingLine.
			string res = this.RequestHttpOAuth(EnumMethod.POST, ConstUrlStreamingSample, null);
			return res;
		}

		/// <summary>
		/// ストリーミングラインゲット
		/// </summary>
		/// <returns></returns>
		public string TwitterGetStreamingLine()
		{
			// ReadLine blocks until a full line arrives and returns null when the server ends the
			// stream.
			return this.TwitterStream.ReadLine();
		}

		/// <summary>
		/// remaining_hitsゲット
		/// </summary>
		/// <returns></returns>
		public string TwitterGetLimit()
		{
			string res = RequestHttpOAuth(EnumMethod.GET, ConstUrlLimitStatusXml, null);
			return res;
		}

		/// <summary>
		/// 認証要求 
		/// </summary>
		/// <returns></returns>
		public string TwitterVerify()
		{
			string res =
				 RequestHttpOAuth(EnumMethod.GET, ConstUrlVerifyXml, "");

			// Only a body that starts as a JSON object or an XML document is returned. Anything
			// else gives null, while request failures still throw.
			if (res.StartsWith("{\""))
			{
				return res;
			}
			else if (res.StartsWith("<?xml"))
			{
				return res;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// userNameにフォローを行う
		/// </summary>        
		/// <returns></returns>
		public bool TwitterFollow(string userName, bool notification)
		{
			try
			{
				string strNotification = (notification) ? "true" : "false";
				// userName is sent as user_id and notification as follow in the query string. Any
				// failure is written to debug output and reported as false.
				string url = ConstUrlFriendCreate + "?user_id=" + userName + "&follow=" + strNotification;

				this.RequestHttpOAuth(EnumMethod.POST, url, null);
				return true;
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// userNameのフォローを解除する
		/// </summary>        
		/// <returns></returns>
		public bool TwitterRemove(string userName)
		{
			try
			{
				// Same query-string pattern as TwitterFollow; a failure becomes false.
				string url = ConstUrlFriendDestroy + "?user_id=" + userName;

				this.RequestHttpOAuth(EnumMethod.POST, url, null);
				return true;
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// 他のユーザーのタイムラインを取得
		/// </summary>
		/// <param name="screenName">ユーザー名</param>
		/// <returns></returns>
		public string TwitterUserTimelineLatest200(string screenName)
		{
			// The path is user_timeline/ plus screenName plus .json, with screenName inserted
			// unencoded.
			string res = RequestHttpOAuth(EnumMethod.GET, OAuthTwitter.ConstUrlUserTimeline + screenName + OAuthTwitter.ConstExtension, "");
			return res;
		}
	}
}
