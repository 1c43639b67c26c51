/*
 * Checks what RestCommand puts on the wire by reading back the requests RecordingServer recorded:
 * how a GET joins added parameters with the URI's own query, and how a POST that meets a 302
 * behaves under AllowAutoRedirect and the redirection policy. Each test starts its own server, so
 * request indexes count from zero.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Rest;
using Rest.Http;
using Rest.Transport;
using Xunit;

namespace Melvizo.Tests
{
    public class RestCommandTests
    {
        [Fact]
        public void GetMergesTheQueryOfTheUriWithTheParametersAndEncodesThem()
        {
            using (RecordingServer server = new RecordingServer((r, response) => RecordingServer.Write(response, 200, "<ok/>")))
            {
                RestCommand command = new RestCommand(new Uri(server.Url, "feed?kind=album&q=a+b"), RestTransport.Get);
                command.Parameters.Add("start-min", "2020-01-02T03:04:05");
                command.Parameters.Add("x", "&=");

                Assert.Equal("ok", command.ExecuteXml().DocumentElement.Name);

                RecordingServer.Request request = server.Requests.Single();
                Assert.Equal("GET", request.Method);
                // Added parameters come first, encoded with lower-case hex (":" becomes %3a, "&="
                // becomes %26%3d), then the URI's own query exactly as given, so "a+b" is not
                // encoded again.
                Assert.Equal("/feed?start-min=2020-01-02T03%3a04%3a05&x=%26%3d&kind=album&q=a+b", request.RawUrl);
                // With null parameters the query of the URI goes out unchanged.
                Assert.Equal("/feed?kind=album", RestTransport.Get.CreateRequest(new Uri(server.Url, "feed?kind=album"), null).RequestUri.PathAndQuery);
            }
        }

        [Fact]
        public void RedirectKeepsPostBodyAndHeadersOnlyWhenThePolicySaysSo()
        {
            using (RecordingServer server = new RecordingServer((r, response) =>
            {
                // Only paths under /start get the 302 to /next with a session id; every other path
                // gets 201 with an entry.
                if (r.RawUrl.StartsWith("/start"))
                {
                    response.RedirectLocation = "/next?gsessionid=S1";
                    RecordingServer.Write(response, 302, "");
                }
                else
                    RecordingServer.Write(response, 201, "<entry/>");
            }))
            {
                // Every call builds the same POST with an Authorization header and the form field
                // a=1; only redirect following and transport preserving vary.
                Func<bool, bool, RestCommand> post = (follow, preserve) =>
                {
                    RestCommand command = new RestCommand(new Uri(server.Url, "start"), RestTransport.Post);
                    command.AllowAutoRedirect = follow;
                    RestRedirectionPolicy policy = default(RestRedirectionPolicy);
                    policy.PreserveHttpTransportOnRedirect = preserve;
                    command.RedirectionPolicy = policy;
                    command.Headers.Add("Authorization", "GoogleLogin auth=T");
                    command.Parameters.Add("a", "1");
                    return command;
                };

                // Following and preserving: the Redirecting event sees the Location, and the
                // second request repeats the POST to it with the same body and header.
                RestCommand kept = post(true, true);
                string seen = null;
                kept.Redirecting += (s, e) => seen = e.Response.Headers["Location"];
                kept.ExecuteXml();
                Assert.Equal("/next?gsessionid=S1", seen);
                RecordingServer.Request next = server.Requests[1];
                Assert.Equal("POST", next.Method);
                Assert.Equal("/next?gsessionid=S1", next.RawUrl);
                Assert.Equal("a=1", Encoding.UTF8.GetString(next.Body));
                Assert.Equal("GoogleLogin auth=T", next.Headers["Authorization"]);

                // Without preserving, the followed redirect goes out as a GET to the same
                // location; these are requests 2 and 3.
                post(true, false).ExecuteXml();
                Assert.Equal("GET", server.Requests[3].Method);
                Assert.Equal("/next?gsessionid=S1", server.Requests[3].RawUrl);

                // Without following, the 302 itself is returned, so only one more request is made:
                // 2 + 2 + 1 = 5.
                using (HttpWebResponse response = (HttpWebResponse)post(false, false).Execute())
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal(5, server.Requests.Count);
            }
        }
    }
}
