/*
 * Command-line sample that sends one message through GeneralProcess. The arguments are the API
 * key, the sender address, the display name, a comma-separated recipient list, the subject and the
 * body. These can be followed by an optional comma-separated cc list and any number of attachment
 * paths. It prints the returned flag and message, then exits with 0 on success, 1 on failure and 2
 * when too few arguments are given.
 */
using SendGridManager.Implementations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SendGridManager.Examples
{
    /// <summary>
    /// Sends one message through GeneralProcess and prints the flag and message it returns.
    /// </summary>
    public class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.WriteLine("usage: SendMail <apikey> <sender> <display-name> <to[,to...]> <subject> <message> [cc[,cc...]] [file...]");
                return 2;
            }

            var process = new GeneralProcess(args[0], args[1]);
            var strTo = args[3].Split(',', StringSplitOptions.RemoveEmptyEntries);
            var strToCc = args.Length > 6 ? args[6].Split(',', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            var attachFileList = args.Skip(7).ToArray();

            var (wasSend, message) = await process.SendMail(args[2], strTo, args[4], args[5], false, false, attachFileList, false, strToCc);
            Console.WriteLine($"{wasSend}, {message}");
            return wasSend ? 0 : 1;
        }
    }
}
