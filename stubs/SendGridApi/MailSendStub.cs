// Stand-in for SendGrid's Web API v3 mail-send endpoint (POST /v3/mail/send), for running and
// testing the library where the real service can't be reached. It checks the key and the message
// as the service does for the requests this library sends, and saves each accepted message to an
// outbox folder instead of delivering it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace SendGridApi
{
    public class MailSendStub : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string outbox;
        private readonly HashSet<string> keys;
        private int saved;

        public MailSendStub(string url, string outbox, IEnumerable<string> keys)
        {
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            this.outbox = outbox;
            this.keys = new HashSet<string>(keys);
            Directory.CreateDirectory(outbox);
            saved = Directory.GetFiles(outbox, "*.json").Length;
        }

        public void Start()
        {
            listener.Start();
            _ = Task.Run(Serve);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { await Handle(context); }
                catch (Exception ex) { Console.Error.WriteLine(ex.Message); }
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = await reader.ReadToEndAsync();

            var authorization = request.Headers["Authorization"] ?? string.Empty;
            int status;
            string error = null, field = null;
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/v3/mail/send")
                (status, error, field) = (404, "Not found", "path");
            else if (!authorization.StartsWith("Bearer ") || !keys.Contains(authorization.Substring("Bearer ".Length)))
                (status, error, field) = (401, "The provided authorization grant is invalid, expired, or revoked", "authorization");
            else
            {
                (error, field) = Check(body);
                status = error == null ? 202 : 400;
            }

            response.StatusCode = status;
            // An accepted request gets only the 202 status here, without the X-Message-Id header
            // that SendGrid's service returns with it.
            if (status == 202)
            {
                var number = Interlocked.Increment(ref saved);
                File.WriteAllText(Path.Combine(outbox, $"{number:D4}.json"), body);
                Console.WriteLine(Describe(body));
            }
            else
            {
                var bytes = JsonSerializer.SerializeToUtf8Bytes(new { errors = new[] { new { message = error, field } } });
                response.ContentType = "application/json";
                await response.OutputStream.WriteAsync(bytes);
            }
            response.Close();
        }

        /// <summary>
        /// Returns the first rule the message breaks, as (message, field), or (null, null).
        /// </summary>
        private static (string, string) Check(string body)
        {
            JsonElement root;
            try { root = JsonDocument.Parse(body).RootElement; }
            catch (JsonException) { return ("Bad Request: the body is not valid JSON", null); }
            if (root.ValueKind != JsonValueKind.Object)
                return ("Bad Request: the body is not a JSON object", null);

            if (string.IsNullOrEmpty(Text(Get(Get(root, "from"), "email"))))
                return ("The from email does not contain a valid address.", "from.email");

            var personalizations = Items(Get(root, "personalizations"));
            if (personalizations.Count == 0)
                return ("The personalizations field is required and must have at least one personalization.", "personalizations");

            var topSubject = Text(Get(root, "subject"));
            for (var i = 0; i < personalizations.Count; i++)
            {
                var tos = Items(Get(personalizations[i], "to"));
                // This stub only requires a non-blank string as a recipient address, whereas
                // SendGrid's service also rejects strings that are not in email address form.
                if (!tos.Any(to => !string.IsNullOrWhiteSpace(Text(Get(to, "email")))))
                    return ("The to array is required for all personalization objects, and must have at least one email object with a valid email address.", $"personalizations.{i}.to");

                if (string.IsNullOrEmpty(topSubject) && string.IsNullOrEmpty(Text(Get(personalizations[i], "subject"))))
                    return ("The subject is required. You can get around this requirement if you use a template with a subject defined or if every personalization has a subject defined.", "subject");

                var addresses = tos.Concat(Items(Get(personalizations[i], "cc"))).Concat(Items(Get(personalizations[i], "bcc")))
                    .Select(address => (Text(Get(address, "email")) ?? string.Empty).ToLowerInvariant());
                if (addresses.Any(string.IsNullOrWhiteSpace))
                    return ("Does not contain a valid address.", $"personalizations.{i}");
                if (addresses.GroupBy(address => address).Any(group => group.Count() > 1))
                    return ("Each email address in the personalization block should be unique between to, cc, and bcc.", $"personalizations.{i}");
            }

            if (!Items(Get(root, "content")).Any(content => !string.IsNullOrEmpty(Text(Get(content, "value")))))
                return ("The content value must be a string at least one character in length.", "content");

            var attachments = Items(Get(root, "attachments"));
            for (var i = 0; i < attachments.Count; i++)
            {
                if (string.IsNullOrEmpty(Text(Get(attachments[i], "filename"))))
                    return ("The attachment filename parameter is required.", $"attachments.{i}.filename");
                try { Convert.FromBase64String(Text(Get(attachments[i], "content")) ?? "?"); }
                catch (FormatException) { return ("The attachment content must be base64 encoded.", $"attachments.{i}.content"); }
            }
            return (null, null);
        }

        private static string Describe(string body)
        {
            var root = JsonDocument.Parse(body).RootElement;
            var to = Items(Get(root, "personalizations")).SelectMany(p => Items(Get(p, "to"))).Select(t => Text(Get(t, "email")));
            var subject = Text(Get(root, "subject")) ?? Text(Get(Items(Get(root, "personalizations"))[0], "subject"));
            return $"from {Text(Get(Get(root, "from"), "email"))} to {string.Join(",", to)}: {subject}";
        }

        private static JsonElement Get(JsonElement element, string name)
        {
            return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var value) ? value : default;
        }

        private static List<JsonElement> Items(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Array ? element.EnumerateArray().ToList() : new List<JsonElement>();
        }

        private static string Text(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : null;
        }
    }
}
