/*
 * Test fixture that runs one MailSendStub for the whole "mail service" collection, accepting only
 * TestKey. Tests read what the library posted through Count and Last, which inspect the JSON files
 * the stub writes into the outbox. Dispose stops the listener first and then deletes the outbox
 * together with every saved message.
 */
using SendGridApi;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

namespace SendGridManager.Tests
{
    /// <summary>
    /// Starts the mail-send stand-in on a free 127.0.0.1 port with a fresh outbox, and points
    /// the library at it through ApiEmailHost.
    /// </summary>
    public class MailServiceFixture : IDisposable
    {
        public const string TestKey = "test-key";
        private readonly string outbox = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly MailSendStub stub;

        public MailServiceFixture()
        {
            var url = $"http://127.0.0.1:{FreePort()}";
            stub = new MailSendStub(url, outbox, new[] { TestKey });
            stub.Start();
            Environment.SetEnvironmentVariable("ApiEmailHost", url);
        }

        /// <summary>
        /// Binding port 0 lets the operating system pick a free port, and the listener is stopped
        /// at once. The port is only known to be free at that moment, so another process could take
        /// it before it is used again.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public int Count => Directory.GetFiles(outbox, "*.json").Length;

        public JsonElement Last()
        {
            // The stub names files with zero-padded sequence numbers starting from the count
            // already present, so the greatest name is the most recently saved message.
            var file = Directory.GetFiles(outbox, "*.json").OrderBy(name => name).Last();
            return JsonDocument.Parse(File.ReadAllText(file)).RootElement;
        }

        public void Dispose()
        {
            stub.Dispose();
            Directory.Delete(outbox, true);
        }
    }

    /// <summary>
    /// Binds the collection name used by GeneralProcessTests to one shared MailServiceFixture
    /// instance.
    /// </summary>
    [CollectionDefinition("mail service")]
    public class MailServiceCollection : ICollectionFixture<MailServiceFixture>
    {
    }
}
