using SendGridManager.Implementations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace SendGridManager.Tests
{
    /// <summary>
    /// Joining this collection gives the class the single shared fixture, and xUnit runs the tests
    /// of one collection sequentially, so Last() returns this test's own message.
    /// </summary>
    [Collection("mail service")]
    public class GeneralProcessTests
    {
        private const string A = "a@example.com", B = "b@example.com", C = "c@example.com";
        private readonly MailServiceFixture service;

        public GeneralProcessTests(MailServiceFixture service)
        {
            this.service = service;
        }

        private static GeneralProcess Process()
        {
            return new GeneralProcess(MailServiceFixture.TestKey, "sender@example.com");
        }

        /// <summary>
        /// Reads only the first personalization; a list the request left out, such as cc when there
        /// are no copies, yields an empty array.
        /// </summary>
        private static string[] Emails(JsonElement saved, string field)
        {
            var personalization = saved.GetProperty("personalizations")[0];
            return personalization.TryGetProperty(field, out var list)
                ? list.EnumerateArray().Select(address => address.GetProperty("email").GetString()).ToArray()
                : new string[0];
        }

        /// <summary>
        /// Keeps the posted order of the parts, so tests can check that plain text comes before
        /// HTML.
        /// </summary>
        private static string[] ContentTypes(JsonElement saved)
        {
            return saved.GetProperty("content").EnumerateArray().Select(part => part.GetProperty("type").GetString()).ToArray();
        }

        [Fact]
        public async Task SendsToOneRecipientFromTheDefaultSender()
        {
            // Uses the parameterless constructor plus SetApiKey; the blank display name passed
            // below is expected to be replaced by the default sender name asserted afterwards.
            var process = new GeneralProcess();
            process.SetApiKey(MailServiceFixture.TestKey);

            Assert.Equal((true, $"Emails sent successfully: {A}"), await process.SendMail(" ", A, "Subject", "Body"));

            var saved = service.Last();
            Assert.Equal("notifications@sender.example", saved.GetProperty("from").GetProperty("email").GetString());
            Assert.Equal("Notificaciones Ejemplo", saved.GetProperty("from").GetProperty("name").GetString());
            Assert.Equal(new[] { A }, Emails(saved, "to"));
            Assert.Equal(new[] { "text/plain" }, ContentTypes(saved));
        }

        [Fact]
        public async Task SendsToSeveralRecipientsSkippingBlanks()
        {
            var expected = (true, $"Emails sent successfully: {A}, ,{B}");

            Assert.Equal(expected, await Process().SendMail("Me", new[] { A, " ", B }, "Subject", "Body"));
            Assert.Equal(new[] { A, B }, Emails(service.Last(), "to"));

            // The List overload must give exactly the same result as the array overload.
            Assert.Equal(expected, await Process().SendMail("Me", new List<string> { A, " ", B }, "Subject", "Body"));
            Assert.Equal(new[] { A, B }, Emails(service.Last(), "to"));

            // A leading blank or empty entry must neither stop the send nor appear in the request.
            Assert.True((await Process().SendMail("Me", new[] { " ", A }, "Subject", "Body")).wasSend);
            Assert.Equal(new[] { A }, Emails(service.Last(), "to"));

            Assert.True((await Process().SendMail("Me", new List<string> { "", A }, "Subject", "Body")).wasSend);
            Assert.Equal(new[] { A }, Emails(service.Last(), "to"));
        }

        [Fact]
        public async Task AddsHtmlAndPriorityOnlyWhenAsked()
        {
            // With both flags true the request carries a text/plain part, a text/html part, and
            // Priority and Importance headers on the personalization; with both false it has one
            // plain part and no headers object at all.
            Assert.True((await Process().SendMail("Me", new[] { A }, "Subject", "<b>Body</b>", true, true)).wasSend);
            var saved = service.Last();
            Assert.Equal(new[] { "text/plain", "text/html" }, ContentTypes(saved));
            var headers = saved.GetProperty("personalizations")[0].GetProperty("headers");
            Assert.Equal("Urgent", headers.GetProperty("Priority").GetString());
            Assert.Equal("High", headers.GetProperty("Importance").GetString());

            Assert.True((await Process().SendMail("Me", new[] { A }, "Subject", "Body", false, false)).wasSend);
            saved = service.Last();
            Assert.Equal(new[] { "text/plain" }, ContentTypes(saved));
            Assert.False(saved.GetProperty("personalizations")[0].TryGetProperty("headers", out _));
        }

        [Fact]
        public async Task AttachesExistingFilesByName()
        {
            // Bytes 250 and 255 cannot occur in UTF-8 text, so the decoded comparison fails if the
            // file was read and sent as text rather than as raw bytes.
            var bytes = new byte[] { 0, 1, 2, 250, 255 };
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);
            try
            {
                // The second path does not exist, yet the send is still expected to succeed with
                // exactly one attachment, named by the file name without its folder.
                var files = new List<string> { file, file + ".missing" };
                Assert.True((await Process().SendMail("Me", new List<string> { A }, "Subject", "Body", false, false, files)).wasSend);

                var attachment = Assert.Single(service.Last().GetProperty("attachments").EnumerateArray());
                Assert.Equal(Path.GetFileName(file), attachment.GetProperty("filename").GetString());
                Assert.Equal(bytes, Convert.FromBase64String(attachment.GetProperty("content").GetString()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task CopiesOnlyAddressesThatAreNotRecipients()
        {
            var expected = (true, $"Emails sent successfully: {A},{B}, emails copy: {C} ");

            Assert.Equal(expected, await Process().SendMail("Me", new[] { A, B }, "Subject", "Body", false, false,
                new string[0], false, new[] { B, C }));
            Assert.Equal(new[] { C }, Emails(service.Last(), "cc"));

            Assert.Equal(expected, await Process().SendMail("Me", new List<string> { A, B }, "Subject", "Body", false, false,
                new List<string>(), false, new List<string> { B, C }));
            Assert.Equal(new[] { C }, Emails(service.Last(), "cc"));
        }

        [Fact]
        public async Task UsesTheGivenSenderElseTheCurrentDefault()
        {
            var process = Process();
            // Spaces around an explicit sender are expected to be trimmed; a blank sender falls
            // back to whatever SetSender last set.
            Assert.True((await process.SendMail("  me@example.com  ", "Me", A, "Subject", "Body")).wasSend);
            Assert.Equal("me@example.com", service.Last().GetProperty("from").GetProperty("email").GetString());

            process.SetSender("other@example.com");
            Assert.Equal("other@example.com", process.GetSender());
            Assert.True((await process.SendMail(" ", "Me", A, "Subject", "Body")).wasSend);
            Assert.Equal("other@example.com", service.Last().GetProperty("from").GetProperty("email").GetString());
        }

        [Fact]
        public async Task KeepsTheBuiltInAndTheCallersKeyApart()
        {
            Environment.SetEnvironmentVariable("ApiEmailProvekv3", null);
            Environment.SetEnvironmentVariable("ApiEmailClient", null);
            var process = new GeneralProcess("sender@example.com");
            var count = service.Count;

            Assert.Equal((false, $"Emails not sent successfully {A}"), await process.SendMail("Me", A, "Subject", "Body"));
            Assert.Equal(count, service.Count);
            Assert.Equal("YOUR_SENDGRID_API_KEY", Environment.GetEnvironmentVariable("ApiEmailProvekv3"));
            Assert.Null(Environment.GetEnvironmentVariable("ApiEmailClient"));

            process.SetApiKey(MailServiceFixture.TestKey);
            Assert.True((await process.SendMail("Me", A, "Subject", "Body")).wasSend);
            Assert.Equal(MailServiceFixture.TestKey, Environment.GetEnvironmentVariable("ApiEmailClient"));
        }

        [Fact]
        public async Task RefusesMissingFields()
        {
            var count = service.Count;

            // An empty subject and an empty recipient array must each be refused with the
            // validation message, and the unchanged Count shows nothing was saved.
            var (wasSend, message) = await Process().SendMail("Me", A, "", "Body");
            Assert.False(wasSend);
            Assert.StartsWith("Fields Validation is Required: ", message);

            (wasSend, message) = await Process().SendMail("Me", new string[0], "Subject", "Body");
            Assert.False(wasSend);
            Assert.StartsWith("Fields Validation is Required: ", message);

            Assert.Equal(count, service.Count);
        }

        [Fact]
        public async Task ReportsAnUnreachableService()
        {
            // ApiEmailHost is process-wide and was set by the fixture, so the finally block
            // restores it; otherwise every later test would post to a dead port.
            var host = Environment.GetEnvironmentVariable("ApiEmailHost");
            // Nothing listens on the port FreePort returns once it has returned, so the connection
            // fails.
            Environment.SetEnvironmentVariable("ApiEmailHost", $"http://127.0.0.1:{MailServiceFixture.FreePort()}");
            try
            {
                var (wasSend, message) = await Process().SendMail("Me", A, "Subject", "Body");
                Assert.False(wasSend);
                Assert.StartsWith($"error Sending Email: {A}, Error Message: ", message);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ApiEmailHost", host);
            }
        }
    }
}
