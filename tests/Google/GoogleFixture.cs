using System;
using System.Collections.Generic;
using Rest.Transport;
using Stubs.Google;

namespace Melvizo.Tests
{
    // Starts the Google stand-in with one account and points the library's google.com addresses at
    // it; both are undone on Dispose.
    public sealed class GoogleFixture : IDisposable
    {
        public const string Email = "alice@example.com", Password = "p&ss+w=rd";
        readonly string previous = Environment.GetEnvironmentVariable(RestTransport.ServiceUrlVariable);
        public readonly GoogleServer Server = new GoogleServer(new Dictionary<string, string> { { Email, Password } });

        public GoogleFixture()
        {
            Environment.SetEnvironmentVariable(RestTransport.ServiceUrlVariable, Server.Url.ToString());
        }

        public void Dispose()
        {
            Server.Dispose();
            Environment.SetEnvironmentVariable(RestTransport.ServiceUrlVariable, previous);
        }
    }
}
