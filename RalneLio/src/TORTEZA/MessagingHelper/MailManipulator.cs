using System;
using System.IO;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Class name : MailManipulator.
    /// purpose : writes a mail as an EML file (MIME): sender, recipients, subject, date, the text
    /// and HTML bodies, the attachments and the mails embedded in it.
    /// </summary>
    public class MailManipulator
    {
        #region Class Variables

        private const string CLASS_NAME = "MailManipulator";
        private static global::Logger.ExceptionLogger m_objLogFile = new global::Logger.ExceptionLogger(CLASS_NAME);

        #endregion

        #region Behaviors

        /*******************************************************
             * FUNCTION:         convertEmailItemToEml
             * DESCRIPTION:      writes the mail as an EML file at
             *                   p_strEmlPath (a new name in
             *                   p_strTempFolder when none is given)
             * PARAMETERS:       the mail, the EML path, the temp folder
             * SIDE EFFECTS:     the mail keeps the path in m_strEMLFilePath
             * RETURNS:          true when the file is written
        *******************************************************/
        public bool convertEmailItemToEml(ref Mail p_objMail, string p_strEmlPath, string p_strTempFolder)
        {
            try
            {
                if (string.IsNullOrEmpty(p_strEmlPath))
                    p_strEmlPath = Path.Combine(p_strTempFolder, Guid.NewGuid().ToString("N") + ".eml");
                Directory.CreateDirectory(Path.GetDirectoryName(p_strEmlPath));
                ToMimeMessage(p_objMail).WriteTo(p_strEmlPath);
                p_objMail.m_strEMLFilePath = p_strEmlPath;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "convertEmailItemToEml", ex);
                return false;
            }
        }

        private static MimeMessage ToMimeMessage(Mail p_objMail)
        {
            MimeMessage l_objMessage = new MimeMessage();
            if (!string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                l_objMessage.From.Add(new MailboxAddress(p_objMail.SenderName, p_objMail.SenderEmailAddress));
            AddAddresses(l_objMessage.To, p_objMail.To);
            AddAddresses(l_objMessage.Cc, p_objMail.CC);
            AddAddresses(l_objMessage.Bcc, p_objMail.BCC);
            l_objMessage.Subject = p_objMail.Subject ?? string.Empty;
            DateTime l_dtDate = p_objMail.SentOn != DateTime.MinValue ? p_objMail.SentOn : p_objMail.ReceivedDateTime;
            if (l_dtDate != DateTime.MinValue)
                l_objMessage.Date = l_dtDate;

            BodyBuilder l_objBody = new BodyBuilder();
            l_objBody.TextBody = p_objMail.Body;
            l_objBody.HtmlBody = p_objMail.HTMLBody;
            foreach (Attachment l_objAttachment in p_objMail.Attachments)
            {
                if (l_objAttachment.IsEmbeded && l_objAttachment.EmbeddedMessage is Mail)
                    l_objBody.Attachments.Add(new MessagePart
                    {
                        Message = ToMimeMessage((Mail)l_objAttachment.EmbeddedMessage),
                        ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) { FileName = l_objAttachment.FileName }
                    });
                else if (null != l_objAttachment.AsArray)
                    l_objBody.Attachments.Add(l_objAttachment.FileName ?? l_objAttachment.DisplayName ?? "Untitled", l_objAttachment.AsArray);
            }
            l_objMessage.Body = l_objBody.ToMessageBody();
            return l_objMessage;
        }

        /// <summary>
        /// Recipients as a mail holds them: "a@x.com; Bob <b@y.com>".
        /// </summary>
        private static void AddAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            InternetAddressList l_objParsed;
            if (!string.IsNullOrEmpty(p_strAddresses) && InternetAddressList.TryParse(p_strAddresses.Replace(';', ','), out l_objParsed))
                p_objList.AddRange(l_objParsed);
        }

        #endregion
    }
}
