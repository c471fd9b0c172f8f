/*
 * Sends email through the SendGrid client using a family of SendMail overloads. The overloads
 * differ in how recipients are given (one string, an array or a list) and in options: an HTML
 * body, high-priority headers, attachments read from disk, and a Cc list. Overloads without a from
 * address forward to the matching overload with string.Empty as strFrom. Each full overload
 * follows the same steps: get a client from the EnviromentVariable field, stop if its Version is
 * empty, stop if ValidField rejects the inputs, build the sender through the ConfigureEmail field,
 * assemble the message with MailHelper, send it and report. Exceptions raised inside the try come
 * back as a false result carrying the exception text, so callers read the (wasSend, message) tuple
 * rather than catching.
 */
using SendGrid.Helpers.Mail;
using SendGridManager.Commons;
using SendGridManager.Consts;
using SendGridManager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SendGridManager.Implementations
{
    /// <summary>
    /// Provides the service to manage the SendGrid.
    /// </summary>
    public class GeneralProcess : IGeneralProcess
    {
        /// <summary>
        /// Built in each constructor, with a key in one of them. Every full SendMail overload asks
        /// it for a client through Configure at the start of the call, so this class keeps no
        /// client between sends.
        /// </summary>
        private EnviromentVariable environment;

        /// <summary>
        /// Turns strFrom and displayNameFrom into the From address. In the two overloads that take
        /// a Cc list, it also supplies the Cc addresses through SanitizeCcsEmail.
        /// </summary>
        private ConfigureEmail configureEmail;

        /// <summary>
        /// Creates both helpers with their parameterless constructors, so the key and the sender
        /// are whatever those constructors set up on their own.
        /// </summary>
        public GeneralProcess()
        {
            environment = new EnviromentVariable();
            configureEmail = new ConfigureEmail();
        }

        /// <summary>
        /// Sets only the sender. The key helper is built the same way as in the parameterless
        /// constructor.
        /// </summary>
        public GeneralProcess(string sender)
        {
            environment = new EnviromentVariable();
            configureEmail = new ConfigureEmail(sender);
        }

        /// <summary>
        /// Sets both the key and the sender explicitly. This is the only constructor that passes a
        /// key to EnviromentVariable.
        /// </summary>
        public GeneralProcess(string apikey, string sender)
        {
            environment = new EnviromentVariable(apikey);
            configureEmail = new ConfigureEmail(sender);
        }

        /// <summary>
        /// Return the current sender.
        /// </summary>
        public string GetSender()
        {
            return configureEmail.Sender;
        }

        /// <summary>
        /// Set the value of the sender.
        /// </summary>
        public void SetSender(string sender)
        {
            // Changes the helper that every later From call goes through. Sends already awaiting
            // From are not covered by this comment's guarantee, since the field is shared and not
            // locked.
            configureEmail.SetSender(sender);
        }

        /// <summary>
        /// Set the value of the Apikey.
        /// </summary>
        public void SetApiKey(string apikey)
        {
            // Configure is called at the start of every SendMail. A key set here is therefore
            // handed to the next Configure call and not to a client kept in this class.
            environment.SetApiKey(apikey);
        }

        /// <summary>
        /// Every overload without strFrom, down to the first full overload, works the same way. It
        /// puts string.Empty in front as strFrom and forwards its other arguments in the same
        /// order. It adds no checks of its own and returns the forwarded tuple unchanged, so the
        /// From address then depends only on what configureEmail.From does with an empty address.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo, string strSubject
            , string strMessage)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage);
        }

        /// <summary>
        /// Reaches the array overload that takes both attachments and a Cc array. That is the only
        /// array path that adds copies.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string displayNameFrom, string[] strTo, string strSubject,
            string strMessage
            , bool highPriority, bool useHtml, string[] attachFileList, bool enableSsl, string[] strToCc)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml,
                attachFileList
                , enableSsl, strToCc);
        }

        /// <summary>
        /// List form of the previous overload. It reaches the list overload that handles
        /// attachments and a Cc list.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string displayNameFrom, List<string> toList, string strSubject,
            string strMessage
            , bool highPriority, bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc)
        {
            return await SendMail(string.Empty, displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml,
                attachFileList
                , enableSsl, toListCc);
        }

        /// <summary>
        /// Single recipient string. The target overload uses it directly, with no blank check and
        /// no splitting on commas.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo, string strSubject
            , string strMessage)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage);
        }

        /// <summary>
        /// Without a Cc list, attachments still go out but no copies are added.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string displayNameFrom, List<string> toList, string strSubject,
            string strMessage
            , bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL)
        {
            return await SendMail(string.Empty, displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml, AttachFileList
            , EnableSSL);
        }

        /// <summary>
        /// Array form of the previous overload. It has the same attachment handling and also adds
        /// no copies.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml,
                AttachFileList
                , EnableSSL);
        }

        /// <summary>
        /// One recipient plus a list of attachment paths. The attachment rules are the same as in
        /// the multi-recipient overloads.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo, string strSubject
            , string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml,
                AttachFileList);
        }

        /// <summary>
        /// Array recipients with the HTML and priority options only. No attachments or copies are
        /// possible on this path.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml);
        }

        /// <summary>
        /// Single recipient with the HTML and priority options only.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            return await SendMail(string.Empty, displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml);
        }

        /// <summary>
        /// List recipients, plain text, no options.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage)
        {
            return await SendMail(string.Empty, displayNameFrom, toList, strSubject, strMessage);
        }

        /// <summary>
        /// List recipients with the HTML choice, priority and attachments.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
        {
            return await SendMail(string.Empty, displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml,
                AttachFileList);
        }

        /// <summary>
        /// List recipients with the HTML and priority options only.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            return await SendMail(string.Empty, displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml);
        }

        /// <summary>
        /// Plain-text send to several recipients. It never adds an HTML body, headers, attachments
        /// or copies.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, string[] strTo, string strSubject,
            string strMessage)
        {
            try
            {
                // The client is obtained before any input is checked. An empty Version is
                // therefore reported even when the fields would also fail validation.
                var client = await environment.Configure();

                // This branch only runs when Version is null or empty. The interpolated value is
                // then empty, so the message ends right after the colon.
                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                // ValidField alone decides what counts as valid. A false result returns at once,
                // without building a message or contacting SendGrid.
                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                // Awaited before the message is built. It receives string.Empty as strFrom when
                // reached through a short overload.
                var from = await configureEmail.From(strFrom, displayNameFrom);
                // FirstOrDefault gives the first non-blank entry, or null when there is none. The
                // message is still created, because the loop below adds each non-blank entry as its
                // own recipient.
                var to = new EmailAddress(strTo.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                // The last argument is the HTML body and is passed empty here, so this overload
                // only ever supplies plain text.
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, string.Empty);
                foreach (var customTo in strTo)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                // Any exception thrown here, or earlier in the try, goes to the catch below and
                // becomes a false result instead of propagating.
                var response = await client.SendEmailAsync(msg);

                var toParsed = string.Join(",", strTo);

                // Success is taken only from the status code of the response. The same flag is
                // returned and also picks which of the two texts is used.
                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");
            }
            catch (Exception ex)
            {
                // Recipients are joined the same way as on success, and the exception's Message is
                // appended unchanged.
                return (false, $"error Sending Email: {string.Join(",", strTo)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// The fullest array path: an optional HTML body, priority headers, attachments from disk
        /// and a Cc list that is checked against the To array before use.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, string[] strTo, string strSubject,
            string strMessage, bool highPriority, bool useHtml, string[] attachFileList, bool enableSsl, string[] strToCc)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);

                var to = new EmailAddress(strTo.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);
                // When useHtml is true, the same text is sent as both the plain and the HTML body.
                // When false, the HTML argument is empty and only the plain text is supplied.
                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in strTo)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                // Adds two header pairs whose keys and values come from HeaderConst. Nothing else
                // in this method marks the message as urgent.
                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                // A null list skips attachments entirely. Inside the loop, blank paths and paths
                // that do not exist are passed over silently, so a mistyped path still yields a
                // sent message with fewer files and a success result.
                if (attachFileList != null)
                {
                    foreach (var fileToAddPath in attachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAddPath) && System.IO.File.Exists(fileToAddPath))
                        {
                            // The whole file is read into memory at once. If the read throws, for
                            // example because the file was removed after the Exists check, the
                            // catch ends the entire send with a false result.
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAddPath);
                            // The attachment API takes Base64 text, which is four characters for
                            // every three bytes. A 3,000-byte file becomes a 4,000-character
                            // string.
                            var attachment = Convert.ToBase64String(attachBytes);

                            // Only the file name is sent, so "/tmp/out/report.pdf" is attached as
                            // "report.pdf". Two paths that end in the same name give two
                            // attachments with that same name.
                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAddPath), attachment);
                        }
                }

                // The To array is passed along with the Cc array so that configureEmail can weigh
                // one against the other. Only the returned sequence is used, both for AddCc and
                // for the report.
                var sanititeCcs = await configureEmail.SanitizeCcsEmail(strTo, strToCc);
                // When nothing remains after sanitizing, no Cc is added and the message goes to
                // the To recipients only.
                if (sanititeCcs.Any())
                    foreach (var customToCc in sanititeCcs)
                        msg.AddCc(new EmailAddress(customToCc, string.Empty));

                var response = await client.SendEmailAsync(msg);

                var toParsed = string.Join(",", strTo);
                // Stays empty when no Cc remained, leaving nothing after "emails copy:" in the
                // returned text.
                var ccParsed = sanititeCcs.Any() ? string.Join(",", sanititeCcs) : string.Empty;

                // Both texts list the raw To entries and the Cc entries that were actually added.
                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}, emails copy: {ccParsed} " : $"Emails not sent successfully {toParsed}, emails copy: {ccParsed}");
            }
            catch (Exception ex)
            {
                // Reports the Cc list as it was passed in, not the sanitized one, because the
                // failure may have happened before sanitizing ran. A null Cc list shows as empty.
                var toCcValue = strToCc != null ? string.Join(",", strToCc) : string.Empty;
                return (false, $"error Sending Email: {string.Join(",", strTo)},, emails copy: {toCcValue}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// The same steps as the array overload with Cc, applied to List inputs. A change to either
        /// one has to be repeated in the other to keep both paths behaving alike.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, List<string> toList, string strSubject,
            string strMessage, bool highPriority, bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {toList}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // FirstOrDefault over the list gives the first non-blank entry. When there is
                // none, the EmailAddress is built with a null address.
                var to = new EmailAddress(toList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                // The same HTML rule as the array form: the text is sent twice when useHtml is
                // true, and the HTML part is empty otherwise.
                var htmlMessage = useHtml ? strMessage : string.Empty;
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in toList)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                if (attachFileList != null)
                {
                    foreach (var fileToAdd in attachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAdd) && System.IO.File.Exists(fileToAdd))
                        {
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAdd);
                            var attachment = Convert.ToBase64String(attachBytes);

                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAdd), attachment);
                        }
                }

                // The list of To addresses goes in with the Cc list, mirroring the array overload.
                // Only the returned addresses become copies.
                var sanititeCcs = await configureEmail.SanitizeCcsEmail(toList, toListCc);
                if (sanititeCcs.Any())
                    foreach (var customToCc in sanititeCcs)
                        msg.AddCc(new EmailAddress(customToCc, string.Empty));

                var response = await client.SendEmailAsync(msg);

                // Joined from the raw list, so blank entries appear as empty or whitespace items
                // between the commas.
                var toParsed = string.Join(",", toList);
                var ccParsed = sanititeCcs.Any() ? string.Join(",", sanititeCcs) : string.Empty;

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}, emails copy: {ccParsed} " : $"Emails not sent successfully {toParsed}, emails copy: {ccParsed}");
            }
            catch (Exception ex)
            {
                // Falls back to an empty string for a null Cc list, as in the array version.
                var toCcValue = toListCc != null ? string.Join(",", toListCc) : string.Empty;
                return (false, $"error Sending Email: {string.Join(",", toList)},, emails copy: {toCcValue}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// Single-recipient plain-text send. There is no loop and no blank filtering: strTo goes
        /// straight into the one EmailAddress.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, string strTo, string strSubject,
            string strMessage)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // Used as given, so whether an empty or badly formed string stops the send depends
                // on ValidField and the SendGrid API.
                var to = new EmailAddress(strTo, string.Empty);

                // The HTML body is empty, as in the other plain-text overloads.
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, string.Empty);
                var response = await client.SendEmailAsync(msg);

                // The texts repeat strTo exactly as the caller passed it.
                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {strTo}" : $"Emails not sent successfully {strTo}");

            }
            catch (Exception ex)
            {
                // The recipient is echoed as given, next to the exception's Message.
                return (false, $"error Sending Email: {strTo}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// List recipients with the HTML choice, priority and attachments, but no Cc step, so no
        /// copies are ever added here.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, List<string> toList, string strSubject,
            string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {toList}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The first non-blank list entry becomes the primary address. The loop below then
                // adds each non-blank entry with AddTo.
                var to = new EmailAddress(toList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in toList)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                // Attachment rules match the other overloads: a null list is skipped, and blank or
                // missing paths are ignored without affecting the result.
                if (AttachFileList != null)
                {
                    foreach (var fileToAdd in AttachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAdd) && System.IO.File.Exists(fileToAdd))
                        {
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAdd);
                            var attachment = Convert.ToBase64String(attachBytes);

                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAdd), attachment);
                        }
                }

                // The send happens only after all attachments are read. A large file therefore
                // delays the request rather than failing it part-way.
                var response = await client.SendEmailAsync(msg);

                // Lists the raw entries, blanks included, and no copy section, because this path
                // never adds copies.
                var toParsed = string.Join(",", toList);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");

            }
            catch (Exception ex)
            {
                return (false, $"error Sending Email: {string.Join(",", toList)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// Array form of the previous overload. It has the same HTML, priority and attachment steps
        /// and also sends no copies.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, string[] strTo, string strSubject,
            string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The same first-non-blank pick as the other array overloads. With an all-blank
                // array, the address is null.
                var to = new EmailAddress(strTo.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in strTo)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                // Same attachment handling as the list overloads, applied to a string array of
                // paths.
                if (AttachFileList != null)
                {
                    foreach (var fileToAdd in AttachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAdd) && System.IO.File.Exists(fileToAdd))
                        {
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAdd);
                            var attachment = Convert.ToBase64String(attachBytes);

                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAdd), attachment);
                        }
                }

                var response = await client.SendEmailAsync(msg);

                // Joined from the raw array, so the returned text can show blank entries that were
                // never sent to.
                var toParsed = string.Join(",", strTo);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");

            }
            catch (Exception ex)
            {
                return (false, $"error Sending Email: {string.Join(",", strTo)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// One recipient given as a string, with attachments given as a list. Apart from the
        /// recipient step, it matches the list overloads with attachments.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(string strFrom,
            string displayNameFrom, string strTo, string strSubject,
            string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // No first-non-blank pick is needed because there is only one address. It is used
                // unchecked here.
                var to = new EmailAddress(strTo, string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                // With useHtml true, the body is sent as both plain and HTML text. Otherwise the
                // HTML argument is empty.
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);

                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                // A null list means no attachments. Files that are blank or missing are skipped
                // one by one while the rest are still attached.
                if (AttachFileList != null)
                {
                    foreach (var fileToAdd in AttachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAdd) && System.IO.File.Exists(fileToAdd))
                        {
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAdd);
                            var attachment = Convert.ToBase64String(attachBytes);

                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAdd), attachment);
                        }
                }

                // The response status alone decides the returned flag, as in every other full
                // overload.
                var response = await client.SendEmailAsync(msg);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {strTo}" : $"Emails not sent successfully {strTo}");

            }
            catch (Exception ex)
            {
                return (false, $"error Sending Email: {strTo}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// Array recipients with the HTML and priority options. There are no attachments or copies
        /// on this path.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string strFrom, string displayNameFrom, string[] strTo,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The first non-blank entry becomes the primary address. The loop below adds each
                // non-blank entry as a recipient.
                var to = new EmailAddress(strTo.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in strTo)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                // The same two HeaderConst pairs as the other overloads are added only when
                // highPriority is true.
                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                var response = await client.SendEmailAsync(msg);

                var toParsed = string.Join(",", strTo);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");
            }
            catch (Exception ex)
            {
                return (false, $"error Sending Email: {string.Join(",", strTo)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// Single recipient with the HTML and priority options. It mirrors the array overload above
        /// without the recipient loop.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string strFrom, string displayNameFrom, string strTo,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {strTo}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The recipient string becomes the only address, with an empty display name.
                var to = new EmailAddress(strTo, string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);

                // Priority headers are added before sending. Without highPriority, the message
                // carries no extra headers from this class.
                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                var response = await client.SendEmailAsync(msg);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {strTo}" : $"Emails not sent successfully {strTo}");
            }
            catch (Exception ex)
            {
                // The recipient is echoed as given, next to the exception's Message.
                return (false, $"error Sending Email: {strTo}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// List recipients, plain text only. This is the List counterpart of the first full array
        /// overload.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string strFrom, string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {toList}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // Picks the first non-blank list entry. The loop below then adds each non-blank
                // entry as a recipient.
                var to = new EmailAddress(toList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                // The HTML body is passed empty, so only plain text is supplied.
                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, string.Empty);
                foreach (var customTo in toList)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                var response = await client.SendEmailAsync(msg);
                // Built only after the send returns. It lists every raw entry, blank ones
                // included.
                var toParsed = string.Join(",", toList);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");

            }
            catch (Exception ex)
            {
                // Recipients are joined as on success, followed by the exception's Message.
                return (false, $"error Sending Email: {string.Join(",", toList)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// List recipients with the HTML choice, priority and a list of attachment paths. There is
        /// no Cc step.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string strFrom, string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {toList}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The same first-non-blank pick as the other list overloads.
                var to = new EmailAddress(toList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in toList)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                // Null means no attachments. Each blank or missing path is skipped without
                // affecting whether the message is sent.
                if (AttachFileList != null)
                {
                    foreach (var fileToAdd in AttachFileList)
                        if (!string.IsNullOrWhiteSpace(fileToAdd) && System.IO.File.Exists(fileToAdd))
                        {
                            var attachBytes = System.IO.File.ReadAllBytes(fileToAdd);
                            // The attachment content is passed as Base64 text, for example 3,000
                            // bytes as 4,000 characters.
                            var attachment = Convert.ToBase64String(attachBytes);

                            // Only the file name part of the path is sent as the attachment name.
                            msg.AddAttachment(System.IO.Path.GetFileName(fileToAdd), attachment);
                        }
                }

                // Sent after every readable attachment has been added. A read error earlier has
                // already ended the call through the catch.
                var response = await client.SendEmailAsync(msg);

                var toParsed = string.Join(",", toList);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");

            }
            catch (Exception ex)
            {
                return (false, $"error Sending Email: {string.Join(",", toList)}, Error Message: {ex.Message}");
            }
        }

        /// <summary>
        /// List recipients with the HTML and priority options only. This is the last of the full
        /// overloads and follows the same order of steps as the others.
        /// </summary>
        public async Task<(bool wasSend, string message)> SendMail(
            string strFrom, string displayNameFrom, List<string> toList,
            string strSubject
            , string strMessage, bool highPriority, bool useHtml)
        {
            try
            {
                var client = await environment.Configure();

                if (string.IsNullOrEmpty(client.Version))
                    return (false, $"Api Key Version not found: {client.Version}");

                if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
                    return (false, $"Fields Validation is Required: {displayNameFrom}, {toList}, {strSubject}, {strMessage}");

                var from = await configureEmail.From(strFrom, displayNameFrom);
                // The first non-blank entry becomes the primary address. With none, the
                // EmailAddress gets a null address.
                var to = new EmailAddress(toList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)), string.Empty);

                var htmlMessage = useHtml ? strMessage : string.Empty;

                var msg = MailHelper.CreateSingleEmail(from, to, strSubject, strMessage, htmlMessage);
                foreach (var customTo in toList)
                    if (!string.IsNullOrWhiteSpace(customTo))
                        msg.AddTo(new EmailAddress(customTo, string.Empty));

                // The priority headers come from HeaderConst and are added only when highPriority
                // is true.
                if (highPriority)
                {
                    msg.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
                    msg.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
                }

                var response = await client.SendEmailAsync(msg);

                // Lists every raw entry, blanks included. This is the text returned on both
                // success and failure.
                var toParsed = string.Join(",", toList);

                return (response.IsSuccessStatusCode
                    , response.IsSuccessStatusCode ? $"Emails sent successfully: {toParsed}" : $"Emails not sent successfully {toParsed}");

            }
            catch (Exception ex)
            {
                // The failure text joins the raw list and appends the exception's Message.
                return (false, $"error Sending Email: {string.Join(",", toList)}, Error Message: {ex.Message}");
            }
        }
    }
}
