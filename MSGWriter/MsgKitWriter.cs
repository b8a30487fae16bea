/*
 * Turns each message item into an Outlook .msg file through MsgKit. WriteItem asks ToMessage for
 * the MsgKit object that fits the item's type, saves it, and for notes, journal entries and
 * distribution lists then opens the saved compound file with OpenMcdf to put back the item's own
 * message class. ToMessage calls itself for each embedded message attachment, so nested messages
 * become .msg attachments inside their parent. AddRecipients turns one recipients string into
 * calls on a MsgKit add method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgKit;
using OpenMcdf;
using TORTEZA.SysMessagingItems;
using Attachment = TORTEZA.SysMessagingItems.Attachment;
using Task = MsgKit.Task;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace MSGWriter
{
    /// <summary>
    /// Class name : MsgKitWriter.
    /// purpose : writes each item as an Outlook message file (.msg) with MsgKit: a mail with its
    /// sender, recipients, subject, bodies and attachments, an appointment, a contact or a task
    /// as its own kind of message, and any other item as a message of its own message class.
    /// </summary>
    public class MsgKitWriter : FileWriter
    {
        /// <summary>
        /// The root path goes unchanged to FileWriter.
        /// </summary>
        public MsgKitWriter(string p_strRootPath) : base(p_strRootPath)
        {
        }

        protected override string Extension { get { return ".msg"; } }

        protected override void WriteItem(GenericMessageItem p_objItem, string p_strPath)
        {
            // The message is disposed as soon as it is saved, so the file is complete before
            // SetMessageClass reopens it.
            using (Email l_objMessage = ToMessage(p_objItem))
                ((dynamic)l_objMessage).Save(p_strPath); // the Save of the message's own MsgKit class: it is not virtual
            // Notes, journal entries and distribution lists come out of ToMessage as plain Email
            // objects, so their class is rewritten in the saved file; an empty or null class
            // leaves the saved one as it is.
            if ((p_objItem is NoteItem || p_objItem is JournalItem || p_objItem is DistListItem) && !string.IsNullOrEmpty(p_objItem.MessageClass))
                SetMessageClass(p_strPath, p_objItem.MessageClass);
        }

        /// <summary>
        /// Writes the message class (PR_MESSAGE_CLASS_W) of a saved message: its value stream and
        /// its size in the property stream.
        /// </summary>
        private static void SetMessageClass(string p_strPath, string p_strMessageClass)
        {
            byte[] l_arrValue = Encoding.Unicode.GetBytes(p_strMessageClass);
            // The file is opened in place, after the using block around Save has released it.
            using (RootStorage l_objRoot = RootStorage.Open(p_strPath, FileMode.Open, StorageModeFlags.None))
            {
                // The stream name ends in the same tag the property stream is searched for below.
                using (CfbStream l_objValue = l_objRoot.OpenStream("__substg1.0_001A001F"))
                {
                    // The stream is emptied first so that a value shorter than the old one leaves
                    // none of the old bytes behind.
                    l_objValue.SetLength(0);
                    l_objValue.Write(l_arrValue, 0, l_arrValue.Length);
                }
                using (CfbStream l_objProperties = l_objRoot.OpenStream("__properties_version1.0"))
                {
                    // After the 32-byte header, 16 bytes a property: its tag, flags, then the
                    // size of a variable-length value (with its terminating null).
                    byte[] l_arrEntry = new byte[16];
                    // Entries are read until fewer than 16 bytes come back; if the tag is never
                    // found, the value stream changes but no size does.
                    for (l_objProperties.Position = 32; l_objProperties.Read(l_arrEntry, 0, 16) == 16;)
                    {
                        if (BitConverter.ToUInt32(l_arrEntry, 0) == 0x001A001F)
                        {
                            // The read left the position at the end of the entry, so going back 8
                            // bytes lands on the size field that follows the tag and flags.
                            l_objProperties.Position -= 8;
                            // The size counts the two bytes of the UTF-16 terminating null: a
                            // class of 10 characters is 20 bytes and is stored as 22.
                            l_objProperties.Write(BitConverter.GetBytes(l_arrValue.Length + 2), 0, 4);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the MsgKit object for an item: the first type test that matches, in the order
        /// appointment, contact, task, picks the class; anything else becomes an Email. A null
        /// sender address, sender name or subject becomes an empty string.
        /// </summary>
        private static Email ToMessage(GenericMessageItem p_objItem)
        {
            Sender l_objSender = new Sender(p_objItem.SenderEmailAddress ?? string.Empty, p_objItem.SenderName ?? string.Empty);
            string l_strSubject = p_objItem.Subject ?? string.Empty;
            Email l_objMessage;
            if (p_objItem is AppointmentItem)
            {
                AppointmentItem l_objItem = (AppointmentItem)p_objItem;
                Appointment l_objAppointment = new Appointment(l_objSender, l_strSubject, false);
                l_objAppointment.Location = l_objItem.Location;
                l_objAppointment.AllDay = l_objItem.AllDayEvent;
                l_objAppointment.MeetingStart = l_objItem.Start;
                l_objAppointment.MeetingEnd = l_objItem.End;
                // Only the required attendees become the appointment's recipients, as To entries.
                AddRecipients(l_objAppointment.Recipients.AddTo, l_objItem.RequiredAttendees);
                l_objMessage = l_objAppointment;
            }
            else if (p_objItem is ContactItem)
            {
                ContactItem l_objItem = (ContactItem)p_objItem;
                Contact l_objContact = new Contact(l_objSender, l_strSubject, false, false);
                l_objContact.FileUnder = l_objItem.FileAs;
                l_objContact.GivenName = l_objItem.FirstName;
                l_objContact.SurName = l_objItem.LastName;
                l_objContact.MobileTelephoneNumber = l_objItem.MobileTelephoneNumber;
                l_objContact.OfficeTelephoneNumber = l_objItem.BusinessTelephoneNumber;
                if (!string.IsNullOrEmpty(l_objItem.Email1Address))
                    l_objContact.Email1 = new Address(l_objItem.Email1Address, l_objItem.FullName ?? l_objItem.Email1Address);
                l_objMessage = l_objContact;
            }
            else if (p_objItem is TaskItem)
            {
                TaskItem l_objItem = (TaskItem)p_objItem;
                Task l_objTask = new Task(l_objSender, l_strSubject, false);
                // DateTime.MinValue marks an unset date and becomes null rather than a real date.
                l_objTask.StartDate = l_objItem.StartDate == DateTime.MinValue ? (DateTime?)null : l_objItem.StartDate;
                l_objTask.DueDate = l_objItem.DueDate == DateTime.MinValue ? (DateTime?)null : l_objItem.DueDate;
                // The item holds a whole percentage while MsgKit takes a fraction: 40 becomes 0.4.
                l_objTask.PercentageComplete = l_objItem.PercentComplete / 100.0;
                l_objTask.Complete = l_objItem.Complete;
                l_objTask.Owner = l_objItem.Owner;
                l_objMessage = l_objTask;
            }
            else
            {
                l_objMessage = new Email(l_objSender, l_strSubject, false, false, false);
                Mail l_objMail = p_objItem as Mail;
                if (null != l_objMail)
                {
                    // To, CC and BCC each go through AddRecipients with the matching add method.
                    AddRecipients(l_objMessage.Recipients.AddTo, l_objMail.To);
                    AddRecipients(l_objMessage.Recipients.AddCc, l_objMail.CC);
                    AddRecipients(l_objMessage.Recipients.AddBcc, l_objMail.BCC);
                    l_objMessage.BodyHtml = l_objMail.HTMLBody;
                    l_objMessage.SentOn = l_objMail.SentOn == DateTime.MinValue ? (DateTime?)null : l_objMail.SentOn;
                    l_objMessage.ReceivedOn = l_objMail.ReceivedDateTime == DateTime.MinValue ? (DateTime?)null : l_objMail.ReceivedDateTime;
                }
                else
                {
                    // A note, journal entry or distribution list: a message that WriteItem gives
                    // the item's own class, its header fields in the text before the body.
                    List<string> l_lstLines = new List<string>();
                    // Each header field becomes a "Key: Value" line; the lines, a blank line and
                    // then the original body make the text written below.
                    foreach (KeyValuePair<string, string> l_objField in HeaderFields(p_objItem))
                        l_lstLines.Add(l_objField.Key + ": " + l_objField.Value);
                    // Rebinding the parameter to a new Mail lets the shared body and attachment
                    // steps below use the built text and the same attachments, while the caller's
                    // item stays as it was.
                    p_objItem = new Mail { Body = string.Join("\r\n", l_lstLines) + "\r\n\r\n" + p_objItem.Body, Attachments = p_objItem.Attachments };
                }
            }
            // Every kind of item gets its text body here, after the branch above.
            l_objMessage.BodyText = p_objItem.Body;
            foreach (Attachment l_objAttachment in p_objItem.Attachments)
            {
                // An embedded message is converted by calling ToMessage again and saved into
                // memory; an attachment that is neither an embedded message nor holds bytes is
                // skipped.
                if (l_objAttachment.IsEmbeded && l_objAttachment.EmbeddedMessage is GenericMessageItem)
                {
                    MemoryStream l_objEmbedded = new MemoryStream();
                    using (Email l_objInner = ToMessage((GenericMessageItem)l_objAttachment.EmbeddedMessage))
                        ((dynamic)l_objInner).Save(l_objEmbedded);
                    // The stream is rewound so that MsgKit reads the saved message from its first
                    // byte.
                    l_objEmbedded.Position = 0;
                    // ".msg" is appended to the attachment's name, so a nameless one becomes
                    // "Untitled.msg".
                    l_objMessage.Attachments.Add(l_objEmbedded, (l_objAttachment.FileName ?? "Untitled") + ".msg");
                }
                else if (null != l_objAttachment.AsArray)
                    l_objMessage.Attachments.Add(new MemoryStream(l_objAttachment.AsArray), l_objAttachment.FileName ?? l_objAttachment.DisplayName ?? "Untitled");
            }
            return l_objMessage;
        }

        /// <summary>
        /// Recipients as an item holds them: "a@x.com; Bob &lt;b@y.com&gt;".
        /// </summary>
        private static void AddRecipients(Action<string, string, MsgKit.Enums.AddressType, MsgKit.Enums.MapiObjectType, MsgKit.Enums.RecipientRowDisplayType> p_objAdd, string p_strRecipients)
        {
            // A null or empty string adds no recipient.
            if (string.IsNullOrEmpty(p_strRecipients))
                return;
            // Both ';' and ',' separate recipients.
            foreach (string l_strRecipient in p_strRecipients.Split(';', ','))
            {
                string l_strText = l_strRecipient.Trim();
                int l_nOpen = l_strText.IndexOf('<');
                string l_strAddress = l_nOpen < 0 ? l_strText : l_strText.Substring(l_nOpen + 1).TrimEnd('>');
                string l_strName = l_nOpen < 0 ? l_strText : l_strText.Remove(l_nOpen).Trim();
                // Empty pieces, such as the one after a trailing ';', are skipped.
                if (l_strText.Length > 0)
                    p_objAdd(l_strAddress, l_strName, MsgKit.Enums.AddressType.Smtp, MsgKit.Enums.MapiObjectType.MAPI_MAILUSER, MsgKit.Enums.RecipientRowDisplayType.MessagingUser);
            }
        }
    }

    /// <summary>
    /// Class name : MsgKitWriterFactory.
    /// purpose : the plug-in's entry: WriterManager finds it by the name in the writer list.
    /// </summary>
    public class MsgKitWriterFactory : IWriterFactory
    {
        /// <summary>
        /// The writer is rooted at the path the parameters carry.
        /// </summary>
        public override object CreateInstance(CreateWriterParams p_objParams)
        {
            return new MsgKitWriter(p_objParams.p_strPath);
        }
    }
}
