// Starts the stand-in for SendGrid's v3 mail-send endpoint (see MailSendStub).
using System;
using System.Threading;

namespace SendGridApi
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: SendGridApi <url> <outbox-folder> <key>[,<key>...]");
                return 2;
            }

            using (var stub = new MailSendStub(args[0], args[1], args[2].Split(',', StringSplitOptions.RemoveEmptyEntries)))
            {
                stub.Start();
                Console.WriteLine($"Listening on {args[0]}, saving to {args[1]}");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
