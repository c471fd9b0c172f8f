/*
 * Builds the sender address for outgoing mail and filters carbon-copy recipients. A mutable sender
 * string backs From whenever no explicit address is given; either constructor or SetSender sets
 * it. SanitizeCcsEmail drops any Cc address that is already among the To recipients.
 */
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SendGridManager.Commons
{
    internal class ConfigureEmail
    {

        private string m_sender;
        public string Sender
        {
            get { return this.m_sender; }
        }

        public ConfigureEmail()
        {
            this.m_sender = "notifications@sender.example";
        } 

        public ConfigureEmail(string sender)
        {
            this.m_sender = sender;
        }

        public void SetSender(string sender)
        {
            this.m_sender = sender;
        }
 
        /// <summary>
        /// Passes an empty address, so the two-argument overload falls back to Sender.
        /// </summary>
        public Task<EmailAddress> From(string displayNameFrom)
        {
            return this.From(string.Empty, displayNameFrom);
        }
        public Task<EmailAddress> From(string strFrom,string displayNameFrom)
        {

            // Null, empty or whitespace-only values are replaced before trimming, so From("", "
            // Alerts ") yields Sender with the display name "Alerts".
            displayNameFrom = string.IsNullOrWhiteSpace(displayNameFrom) ? "Notificaciones Ejemplo" : displayNameFrom;
            strFrom = string.IsNullOrWhiteSpace(strFrom) ? this.Sender : strFrom;
            return Task.FromResult<EmailAddress>(new EmailAddress(strFrom.Trim(), displayNameFrom.Trim()));
        }


        public  Task<IEnumerable<string>> SanitizeCcsEmail( string[] arrTo, string[] arrToCc)
        {
            // The filter is deferred, so To membership is checked only when the result is
            // enumerated.
            return Task.FromResult<IEnumerable<string>>(arrToCc
          .Where(x => !arrTo.Contains(x))
          .Select(x => x));

        } 

        public Task< IEnumerable<string>> SanitizeCcsEmail( List<string> listTo, List<string> listCc)
        {
            return Task.FromResult<IEnumerable<string>>(listCc
               .Where(x => !listTo.Contains(x))
               .Select(x => x));
        } 
    }
}
