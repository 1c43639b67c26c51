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
                Assert.Equal("/feed?start-min=2020-01-02T03%3a04%3a05&x=%26%3d&kind=album&q=a+b", request.RawUrl);
            }
        }

        [Fact]
        public void PostWritesTheFormBodyWithTheValuesAsGiven()
        {
            using (RecordingServer server = new RecordingServer((r, response) => RecordingServer.Write(response, 200, "done")))
            {
                RestCommand command = new RestCommand();
                command.ServiceUri = new Uri(server.Url, "accounts/ClientLogin");
                command.Transport = new PostRestTransport();
                command.Transport.HttpContentType = HttpContentType.FormUrlEncoded;
                command.Parameters.Add("Email", "a%40b.com");
                command.Parameters.Add("Passwd", "p%26w");

                using (StreamReader reader = command.ExecuteStreamReader())
                    Assert.Equal("done", reader.ReadToEnd());

                RecordingServer.Request request = server.Requests.Single();
                Assert.Equal("POST", request.Method);
                Assert.Equal("application/x-www-form-urlencoded", request.ContentType);
                Assert.Equal("Email=a%40b.com&Passwd=p%26w", Encoding.UTF8.GetString(request.Body));
            }
        }

        [Fact]
        public void AtomWritesTheDeclarationAndTheFirstDataItem()
        {
            using (RecordingServer server = new RecordingServer((r, response) => RecordingServer.Write(response, 201, "<entry/>")))
            {
                RestCommand command = new RestCommand(server.Url, RestTransport.Post);
                command.Transport.HttpContentType = HttpContentType.Atom;
                command.Data.Add(new RestDataItem("atom", Encoding.UTF8.GetBytes("<entry><title>Ä</title></entry>")));

                command.ExecuteXml();

                RecordingServer.Request request = server.Requests.Single();
                Assert.Equal("application/atom+xml", request.ContentType);
                Assert.Equal("\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?><entry><title>Ä</title></entry>", Encoding.UTF8.GetString(request.Body));
            }
        }

        [Fact]
        public void MultipartWritesOnePartPerItemWithItsTypeAndKeepsTheSetTypeWithABoundary()
        {
            string file = Path.GetTempFileName();
            try
            {
                byte[] image = { 0xFF, 0xD8, 0x00, 0x0D, 0x0A, 0x80, 0xFF, 0xD9 };
                File.WriteAllBytes(file, image);
                using (RecordingServer server = new RecordingServer((r, response) => RecordingServer.Write(response, 201, "<entry/>")))
                {
                    RestCommand command = new RestCommand(server.Url, RestTransport.Post);
                    command.Transport.HttpContentType = HttpContentType.MultipartFormData;
                    command.Transport.HttpContentType.ContentType = "multipart/related";
                    RestDataItem entry = new RestDataItem("atom-header", Encoding.UTF8.GetBytes("<entry/>"));
                    entry.ContentType = "application/atom+xml";
                    command.Data.Add(entry);
                    command.Data.Add("sample", new FileInfo(file), "image/jpeg");

                    command.ExecuteXml();

                    RecordingServer.Request request = server.Requests.Single();
                    Assert.StartsWith("multipart/related; boundary=", request.ContentType);
                    string boundary = request.ContentType.Substring("multipart/related; boundary=".Length);
                    Encoding latin1 = Encoding.GetEncoding(28591);
                    string expected =
                        "--" + boundary + "\r\nContent-Disposition: form-data; name=\"atom-header\"\r\nContent-Type: application/atom+xml\r\n\r\n<entry/>\r\n" +
                        "--" + boundary + "\r\nContent-Disposition: form-data; name=\"sample\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: image/jpeg\r\n\r\n" +
                        latin1.GetString(image) + "\r\n--" + boundary + "--\r\n";
                    Assert.Equal(expected, latin1.GetString(request.Body));
                }
                // Each get hands out a new object, so the change above does not stick.
                Assert.StartsWith("multipart/form-data; boundary=", HttpContentType.MultipartFormData.ContentType);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RedirectKeepsPostBodyAndHeadersOnlyWhenThePolicySaysSo()
        {
            using (RecordingServer server = new RecordingServer((r, response) =>
            {
                if (r.RawUrl.StartsWith("/start"))
                {
                    response.RedirectLocation = "/next?gsessionid=S1";
                    RecordingServer.Write(response, 302, "");
                }
                else
                    RecordingServer.Write(response, 201, "<entry/>");
            }))
            {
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

                post(true, false).ExecuteXml();
                Assert.Equal("GET", server.Requests[3].Method);
                Assert.Equal("/next?gsessionid=S1", server.Requests[3].RawUrl);

                using (HttpWebResponse response = (HttpWebResponse)post(false, false).Execute())
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal(5, server.Requests.Count);
            }
        }
    }
}
