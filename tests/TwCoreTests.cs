/*
 * Checks TwCore and OAuthBase against fixed inputs and a local test service. The first test feeds
 * id pages and then a lookup response, so relationship types come from which id lists held each
 * user. The second drives async calls through World.Pump until their end events fire, then reads
 * RaisedError and ErrorMessage. The third checks how requests are normalised before signing.
 */
using System;
using TORVETRO.Pochitter;
using Xunit;

namespace Pochitter.Tests
{
    public class TwCoreTests
    {
        [Fact]
        public void IdsPagesGiveTheCursorAndLookupBatchesBackToBackFillTheSameUsers()
        {
            TwCore core = new TwCore();
            long cursor;
            // A page with next_cursor 2 yields cursor 2 for the next request; a last page gives 0.
            core.AddFollowXmlText("{\"ids\":[7,8],\"next_cursor\":2,\"previous_cursor\":0}", TwCore.EnumType.FriendGetIDs, out cursor);
            Assert.Equal(2, cursor);
            core.AddFollowXmlText("{\"ids\":[8],\"next_cursor\":0,\"previous_cursor\":-2}", TwCore.EnumType.FollowerGetIDs, out cursor);
            Assert.Equal(0, cursor);

            // Two lookup arrays arrive joined in one text, and seven's description holds "]["
            // inside a string, so the batches must be split by parsing rather than by searching
            // for that bracket pair.
            core.AddFollowXmlText(
                "[{\"id\":7,\"id_str\":\"7\",\"screen_name\":\"seven\",\"description\":\"a \\\"][\\\" b\",\"followers_count\":10," +
                "\"created_at\":\"Wed Aug 27 13:08:45 +0000 2008\",\"protected\":true," +
                "\"status\":{\"text\":\"hi\",\"source\":\"web\",\"created_at\":\"Mon Dec 01 08:00:00 +0000 2025\"}}]" +
                "[{\"id\":8,\"id_str\":\"8\",\"screen_name\":\"eight\",\"url\":null,\"created_at\":\"Mon Jan 05 09:00:00 +0000 2009\"}]",
                TwCore.EnumType.UsersLookup, out cursor);

            Assert.Equal(2, core.TwInfoTable.Count);
            TwUserInfo seven = (TwUserInfo)core.TwInfoTable["7"];
            TwUserInfo eight = (TwUserInfo)core.TwInfoTable["8"];
            Assert.Equal("a \"][\" b", seven.Description);
            Assert.Equal(10, seven.NumFollowers);
            Assert.Equal("2008-08-27", seven.DateString);
            Assert.True(seven.Protected);
            Assert.Equal("hi", seven.LatestTweet);
            Assert.Equal("2025-12-01", seven.LatestTweetDate);
            // Seven was only in the friend ids, so FollowingOnly; eight was in both lists, so
            // EachFollow.
            Assert.Equal(TwUserInfo.EnumUserType.FollowingOnly, seven.UserType);
            Assert.Equal("eight", eight.ScreenName);
            // A JSON null url is expected as an empty string, not null.
            Assert.Equal("", eight.Url);
            Assert.Equal(TwUserInfo.EnumUserType.EachFollow, eight.UserType);
        }

        [Fact]
        public void FailedRequestsReachRaisedErrorAndErrorMessage()
        {
            using (new World())
            {
                OAuthTwitter alice = World.SignIn("alice");
                TwCore core = new TwCore();
                core.SetToken(alice.Token, alice.TokenSecret);
                bool finished = false;
                core.LoadEnd += (sender, e) => finished = e.IsFinish;
                // The service does not know "nobody", so the request fails and the message is
                // expected to carry the 404 status.
                core.AsyncGetUserStatus("nobody");
                World.Pump(() => finished);
                Assert.Equal(TwCore.EnumRaisedError.Error, core.RaisedError);
                Assert.Contains("404", core.ErrorMessage);

                // A wrong token secret breaks the signature, giving 401; afterwards GetLimits and
                // PostMessage are expected to report failure too.
                core.SetToken(alice.Token, "wrong");
                bool verified = false;
                core.VerifyEnd += (sender, e) => verified = true;
                core.AsyncVerify();
                World.Pump(() => verified);
                Assert.Equal(TwCore.EnumRaisedError.Error, core.RaisedError);
                Assert.Contains("401", core.ErrorMessage);
                Assert.Null(core.GetLimits());
                Assert.False(core.PostMessage("hello"));
            }
        }

        [Fact]
        public void SignedParametersAreSortedAndPercentEncodedAsRfc3986()
        {
            OAuthBase oauth = new OAuthBase();
            // Space becomes %20 rather than +, ~-._ stay literal, and the star is encoded as its
            // UTF-8 bytes.
            Assert.Equal("a%20b%26%3D%2B~-._%E2%98%86", oauth.UrlEncode("a b&=+~-._\u2606"));

            string url, parameters;
            // The host is lowercased, the default port 443 dropped, and query pairs move into the
            // sorted parameter string; empty token and verifier are left out.
            oauth.GenerateSignature(new Uri("https://Example.COM:443/p?b=2&a=x%2Cy"), "ck", "cs", "", "", "", "GET", "1", "n", out url, out parameters);
            Assert.Equal("https://example.com/p", url);
            Assert.Equal("a=x%2Cy&b=2&oauth_consumer_key=ck&oauth_nonce=n&oauth_signature_method=HMAC-SHA1&oauth_timestamp=1&oauth_version=1.0", parameters);
            // A non-default port such as 8080 stays in the base URL.
            oauth.GenerateSignature(new Uri("http://127.0.0.1:8080/p"), "ck", "cs", "t", "s", "v", "POST", "1", "n", out url, out parameters);
            Assert.Equal("http://127.0.0.1:8080/p", url);
            Assert.EndsWith("&oauth_token=t&oauth_verifier=v&oauth_version=1.0", parameters);
        }
    }
}
