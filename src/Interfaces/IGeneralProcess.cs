/*
 * Declares the mail-sending contract as twenty-four SendMail overloads, each returning whether the
 * mail was sent together with a message string. They vary along three axes: recipients given as
 * one string, a string array or a List; an optional leading sender address; and progressively
 * longer trailing options for priority, HTML body, attachments, SSL and Cc. The recipient shapes
 * mirror the ValidFields overloads, and the Cc-taking forms mirror the array and list
 * SanitizeCcsEmail overloads.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SendGridManager.Interfaces
{
    public interface IGeneralProcess
    {

        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage);
        /// <summary>
        /// Cc recipients come last and appear only in forms that also take the SSL flag.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] attachFileList, bool enableSsl, string[] strToCc);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc);
        /// <summary>
        /// Four positional strings select this overload, while five select the strFrom version,
        /// whose first string is then the sender address rather than the display name.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage);
        /// <summary>
        /// These parameters are named AttachFileList and EnableSSL, while the Cc forms use
        /// attachFileList and enableSsl, so named arguments must match each overload's own casing.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL);
        /// <summary>
        /// The single-recipient shape accepts attachments only as a List and has no SSL or Cc
        /// variant.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
        Task<(bool wasSend, string message)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml);
        /// <summary>
        /// The strFrom forms repeat the twelve preceding signatures one for one, with the sender
        /// address placed before the display name.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string[] strTo, string strSubject, string strMessage);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] attachFileList, bool enableSsl, string[] strToCc);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string strTo, string strSubject, string strMessage);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, List<string> toList, string strSubject, string strMessage);
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
        /// <summary>
        /// List recipients with only the priority and HTML flags, and no attachments, SSL or Cc.
        /// </summary>
        Task<(bool wasSend, string message)> SendMail(string strFrom, string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml);
    } 
}
