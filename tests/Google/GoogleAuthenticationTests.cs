/*
 * Exercises the library's sign-in routes: ClientLogin tickets, ClientAuth tokens, account cookies
 * and the SASL PLAIN encoding. Most tests sign in with the one account of the HTTP server that
 * GoogleFixture starts and points the service-URL environment variable at, then check that a wrong
 * password throws. One test points that process-wide variable at a RecordingServer of its own and
 * restores the earlier value in finally, so the class's later tests reach the fixture's server
 * again.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using Coriander.Google.Services;
using Coriander.Google.Services.Authentication;
using Rest.Transport;
using Xunit;

namespace Melvizo.Tests
{
    public class GoogleAuthenticationTests : IClassFixture<GoogleFixture>
    {
        /// <summary>
        /// The parameter is unused; taking it makes xUnit build one GoogleFixture for the whole
        /// class and dispose it after the class's tests.
        /// </summary>
        public GoogleAuthenticationTests(GoogleFixture fixture) { }

        [Fact]
        public void ClientLoginIssuesATicketTheServicesAcceptAndRefusesAWrongPassword()
        {
            GoogleAuthTicket ticket = new ClientLogin().Authenticate("HOSTED_OR_GOOGLE",
                GoogleFixture.Email, GoogleFixture.Password, "cl", "Melvizo-Tests-1.0");

            Assert.Matches("^[A-Za-z0-9_-]+$", ticket.Auth);
            // The ticket is proven by use: a calendar built from it alone must fetch a feed whose
            // first title is the account's email.
            Assert.Equal(GoogleFixture.Email, new GoogleCalendar(ticket).GetItems(DateTime.Now, DateTime.Now)
                .GetElementsByTagName("title")[0].InnerText);
            Assert.Throws<WebException>(() => new ClientLogin().Authenticate("GOOGLE",
                GoogleFixture.Email, "wrong", "mail", "Melvizo-Tests-1.0"));
        }

        [Fact]
        public void ClientLoginReadsATicketSentInPiecesAndRefusesOneItCannotParse()
        {
            string previous = Environment.GetEnvironmentVariable(RestTransport.ServiceUrlVariable);
            using (RecordingServer server = new RecordingServer((r, response) =>
            {
                // Only a form body containing Passwd=good gets the three-line ticket; any other
                // password gets a single Error line, which Authenticate must turn into
                // GoogleAuthenticationException rather than a ticket.
                byte[] ticket = Encoding.ASCII.GetBytes(Encoding.UTF8.GetString(r.Body).Contains("Passwd=good")
                    ? "SID=s1\r\nLSID=l1\r\nAuth=a1\r\n" : "Error=Unknown\n");
                response.ContentLength64 = ticket.Length;
                // The first piece ends at a line end.
                int first = Array.IndexOf(ticket, (byte)'\n') + 1;
                // The full length is declared first, but only the first line is sent now. For the
                // good ticket that is "SID=s1\r\n", 8 bytes, while Auth=a1 comes only in the
                // second write, so a client that parsed the first piece alone would find no Auth.
                response.OutputStream.Write(ticket, 0, first);
                response.OutputStream.Flush();
                // The flush and pause make the two pieces arrive separately instead of in one
                // read.
                Thread.Sleep(200);
                response.OutputStream.Write(ticket, first, ticket.Length - first);
            }))
            {
                try
                {
                    Environment.SetEnvironmentVariable(RestTransport.ServiceUrlVariable, server.Url.ToString());
                    Assert.Equal("a1", new ClientLogin().Authenticate("GOOGLE", "bob", "good", "mail", "x").Auth);
                    Assert.Throws<GoogleAuthenticationException>(() => new ClientLogin().Authenticate("GOOGLE", "bob", "other", "mail", "x"));
                }
                finally
                {
                    // Restores the value read before the test, even when an assertion failed.
                    Environment.SetEnvironmentVariable(RestTransport.ServiceUrlVariable, previous);
                }
            }
        }

        [Fact]
        public void ClientAuthTurnsTheSignInIntoAnXGoogleToken()
        {
            XGoogleToken token = ClientAuth.Authenticate(new NetworkCredential(GoogleFixture.Email, GoogleFixture.Password), "mail");

            // The token decodes to a NUL, the email, another NUL and an auth string, which the
            // pattern below pins down.
            string value = Encoding.UTF8.GetString(Convert.FromBase64String(token.Value));
            Assert.Matches("^\0" + GoogleFixture.Email + "\0[A-Za-z0-9_-]+$", value);
            Assert.Throws<WebException>(() => ClientAuth.Authenticate(new NetworkCredential(GoogleFixture.Email, "wrong"), "mail"));
        }

        [Fact]
        public void GoogleAccountsLoginReturnsTheSessionCookies()
        {
            CookieCollection cookies = new GoogleAccounts().Login(new NetworkCredential(GoogleFixture.Email, GoogleFixture.Password));

            Assert.Matches("^[A-Za-z0-9_-]+$", cookies["SID"].Value);
            Assert.Matches("^[A-Za-z0-9_-]+$", cookies["LSID"].Value);
            Assert.Throws<WebException>(() => new GoogleAccounts().Login(new NetworkCredential(GoogleFixture.Email, "wrong")));
        }

        [Fact]
        public void SaslPlainAndXGoogleTokenEncodeUserAndSecretBetweenNulBytes()
        {
            // Both overloads must give the same text; the non-ASCII letter in the secret makes the
            // expected value depend on how the text is turned into bytes.
            Assert.Equal("AHVzZXIAcHfDpA==", SaslPlain.GetSaslPlainAuth("user", "pwä"));
            Assert.Equal("AHVzZXIAcHfDpA==", SaslPlain.GetSaslPlainAuth(new NetworkCredential("user", "pwä")));
            // XGoogleToken must lay out user and token the same way as SaslPlain.
            Assert.Equal("AHVzZXIAdG9rZW4=", new XGoogleToken("user", "token").Value);
        }
    }
}
