/*
 * Copies the properties of a NoteItem onto a Redemption RDONoteItem that the caller has already
 * created, as one part of the partial RedemptionWriter class. A source property is copied only
 * when it holds a value the method treats as set: a non-empty string, a true flag, a positive or
 * in-range number, or a date other than a sentinel. Otherwise the target keeps whatever value it
 * already had. Attachments are added and saved one at a time, each in its own try block, so one
 * failing attachment is logged and the rest are still copied. The method never saves the note
 * itself, so the caller has to do that after it returns.
 */
using System;
using Redemption;
using TORTEZA.SysMessagingItems;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Converts NoteItem to RDONoteItem.
        /// </summary>
        /// <param name="noteItem">The note object.</param>
        /// <param name="rdoNoteObj">The rdo NoteItem object.</param>
        public bool NoteItemToRDONote(NoteItem noteItem, ref RDONoteItem rdoNoteObj)
        {
            // Both arguments must be non-null. A null on either side returns false before any
            // property is touched, and this is the only path that gives false.
            if (noteItem == null || rdoNoteObj == null)
                return false;

            // Declared outside the loop and reassigned for each attachment added below.
            RDOAttachment attachment;
            try
            {
                // Zero or a negative value counts as unset, and the target's value is left as it
                // is.
                if (noteItem._Reserved4 > 0)
                    rdoNoteObj._Reserved4 = noteItem._Reserved4;
                // Boolean flags here and below are copied only when true, so a false source never
                // clears a true value already on the target.
                if (noteItem.AlternateRecipientAllowed)
                    rdoNoteObj.AlternateRecipientAllowed = noteItem.AlternateRecipientAllowed;
                // A null or empty collection skips the whole attachment block.
                if (noteItem.Attachments != null && noteItem.Attachments.Count > 0)
                {
                    foreach (TORTEZA.SysMessagingItems.Attachment temAttachment in noteItem.Attachments)
                    {
                        // Each attachment has its own try, so a failure in Add, in a property set
                        // or in Save is logged and the loop moves on to the next attachment.
                        // Without it, the error would fall to the outer catch and stop the copy of
                        // the whole note.
                        try
                        {
                            // Add receives the data, type, position and display name in one call.
                            // DisplayName and Position are then set again from the same source,
                            // each under its own emptiness or range check.
                            attachment = rdoNoteObj.Attachments.Add(temAttachment.AsArray, temAttachment.Type, temAttachment.Position, temAttachment.DisplayName);
                            if (!String.IsNullOrEmpty(temAttachment.DisplayName))
                                attachment.DisplayName = temAttachment.DisplayName;
                            if (!String.IsNullOrEmpty(temAttachment.FileName))
                                attachment.FileName = temAttachment.FileName;
                            if (temAttachment.Hidden)
                                attachment.Hidden = temAttachment.Hidden;
                            if (!String.IsNullOrEmpty(temAttachment.PathName))
                                attachment.PathName = temAttachment.PathName;
                            // Position is rewritten only when positive, while a zero or negative
                            // position is still passed to Add above.
                            if (temAttachment.Position > 0)
                                attachment.Position = temAttachment.Position;
                            if (!String.IsNullOrEmpty(temAttachment.ContentID))
                                attachment.Fields[0x3712001E] = temAttachment.ContentID; // PR_ATTACH_CONTENT_ID
                            // Save runs once per attachment, after all its properties are set. An
                            // exception before this point skips the save and goes to the log.
                            attachment.Save();
                        }
                        catch (Exception ex)
                        {
                            // The first log line marks the failure as coming from an attachment,
                            // which separates it from failures logged by the outer catch.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(ex.Message);
                            m_objLogFile.LogInformation(ex.StackTrace);
                        }
                    }
                }
                if (noteItem.AutoForwarded)
                    rdoNoteObj.AutoForwarded = noteItem.AutoForwarded;
                if (!String.IsNullOrEmpty(noteItem.BCC))
                    rdoNoteObj.BCC = noteItem.BCC;
                if (!String.IsNullOrEmpty(noteItem.BillingInformation))
                    rdoNoteObj.BillingInformation = noteItem.BillingInformation;
                if (!String.IsNullOrEmpty(noteItem.Body))
                    rdoNoteObj.Body = noteItem.Body;
                // Only values 1 to 3 pass, so for example 0 or 4 leaves the target's body format
                // unchanged.
                if (noteItem.BodyFormat > 0 && noteItem.BodyFormat < 4)
                    rdoNoteObj.BodyFormat = noteItem.BodyFormat;
                if (!String.IsNullOrEmpty(noteItem.Categories))
                    rdoNoteObj.Categories = noteItem.Categories;
                if (!String.IsNullOrEmpty(noteItem.CC))
                    rdoNoteObj.CC = noteItem.CC;
                // Any non-negative value, zero included, is cast straight to rdoNoteColor, and
                // negative values are skipped.
                if (noteItem.Color >= 0)
                    rdoNoteObj.Color = (rdoNoteColor)noteItem.Color;
                if (!String.IsNullOrEmpty(noteItem.Companies))
                    rdoNoteObj.Companies = noteItem.Companies;
                if (!String.IsNullOrEmpty(noteItem.ConversationTopic))
                    rdoNoteObj.ConversationTopic = noteItem.ConversationTopic;
                // A date equal to 1/1/4500 12:00:00 AM counts as unset and is not copied. The same
                // check guards every other date on this note. DateTime.Parse reads that string
                // with the invariant culture, so the comparison does not depend on the culture.
                if (noteItem.DeferredDeliveryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.DeferredDeliveryTime = noteItem.DeferredDeliveryTime;
                if (noteItem.DeleteAfterSubmit)
                    rdoNoteObj.DeleteAfterSubmit = noteItem.DeleteAfterSubmit;
                if (noteItem.DownloadPictures)
                    rdoNoteObj.DownloadPictures = noteItem.DownloadPictures;
                if (noteItem.ExpiryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.ExpiryTime = noteItem.ExpiryTime;
                if (noteItem.FlagDueBy != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.FlagDueBy = noteItem.FlagDueBy;
                // The accepted range is 1 through 6 inclusive, so 0 and 7 are both skipped.
                if (noteItem.FlagIcon > 0 && noteItem.FlagIcon <= 6)
                    rdoNoteObj.FlagIcon = noteItem.FlagIcon;
                if (!String.IsNullOrEmpty(noteItem.FlagRequest))
                    rdoNoteObj.FlagRequest = noteItem.FlagRequest;
                if (noteItem.FlagStatus > 0)
                    rdoNoteObj.FlagStatus = noteItem.FlagStatus;
                if (noteItem.Height > 0)
                    rdoNoteObj.Height = noteItem.Height;
                if (noteItem.HidePaperClip)
                    rdoNoteObj.HidePaperClip = noteItem.HidePaperClip;
                if (!String.IsNullOrEmpty(noteItem.HTMLBody))
                    rdoNoteObj.HTMLBody = noteItem.HTMLBody;
                // Importance accepts 0 through 2. Zero is copied here, whereas FlagStatus, Height,
                // Left, Top and Width skip it.
                if (noteItem.Importance >= 0 && noteItem.Importance <= 2)
                    rdoNoteObj.Importance = noteItem.Importance;
                if (noteItem.InternetCodepage > 0)
                    rdoNoteObj.InternetCodepage = noteItem.InternetCodepage;
                if (noteItem.Left > 0)
                    rdoNoteObj.Left = noteItem.Left;
                // The target always ends with the message class IPM.StickyNote. A source class
                // that matches is copied, and any other or empty class is replaced with that
                // value.
                if (!String.IsNullOrEmpty(noteItem.MessageClass) && noteItem.MessageClass == "IPM.StickyNote")
                    rdoNoteObj.MessageClass = noteItem.MessageClass;
                else
                    rdoNoteObj.MessageClass = "IPM.StickyNote";
                if (!String.IsNullOrEmpty(noteItem.Mileage))
                    rdoNoteObj.Mileage = noteItem.Mileage;
                if (noteItem.NoAging)
                    rdoNoteObj.NoAging = noteItem.NoAging;
                if (noteItem.OriginatorDeliveryReportRequested)
                    rdoNoteObj.OriginatorDeliveryReportRequested = noteItem.OriginatorDeliveryReportRequested;
                if (noteItem.ReadReceiptRequested)
                    rdoNoteObj.ReadReceiptRequested = noteItem.ReadReceiptRequested;
                if (!String.IsNullOrEmpty(noteItem.ReceivedByEntryID))
                    rdoNoteObj.ReceivedByEntryID = noteItem.ReceivedByEntryID;
                if (!String.IsNullOrEmpty(noteItem.ReceivedByName))
                    rdoNoteObj.ReceivedByName = noteItem.ReceivedByName;
                if (!String.IsNullOrEmpty(noteItem.ReceivedOnBehalfOfEntryID))
                    rdoNoteObj.ReceivedOnBehalfOfEntryID = noteItem.ReceivedOnBehalfOfEntryID;
                if (!String.IsNullOrEmpty(noteItem.ReceivedOnBehalfOfName))
                    rdoNoteObj.ReceivedOnBehalfOfName = noteItem.ReceivedOnBehalfOfName;
                if (noteItem.ReceivedTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.ReceivedTime = noteItem.ReceivedTime;
                if (noteItem.RecipientReassignmentProhibited)
                    rdoNoteObj.RecipientReassignmentProhibited = noteItem.RecipientReassignmentProhibited;
                if (noteItem.ReminderOverrideDefault)
                    rdoNoteObj.ReminderOverrideDefault =  noteItem.ReminderOverrideDefault;
                if (noteItem.ReminderPlaySound)
                    rdoNoteObj.ReminderPlaySound = noteItem.ReminderPlaySound;
                // ReminderSet is the only boolean written in both cases, so a false source does
                // clear a true value on the target.
                if (noteItem.ReminderSet)
                    rdoNoteObj.ReminderSet = true;
                else
                    rdoNoteObj.ReminderSet = false;
                if (!String.IsNullOrEmpty(noteItem.ReminderSoundFile))
                    rdoNoteObj.ReminderSoundFile = noteItem.ReminderSoundFile;
                if (noteItem.ReminderTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.ReminderTime = noteItem.ReminderTime;
                if (!String.IsNullOrEmpty(noteItem.RTFBody))
                    rdoNoteObj.RTFBody = noteItem.RTFBody;
                if (!String.IsNullOrEmpty(noteItem.SenderEmailAddress))
                    rdoNoteObj.SenderEmailAddress = noteItem.SenderEmailAddress;
                if (!String.IsNullOrEmpty(noteItem.SenderEmailType))
                    rdoNoteObj.SenderEmailType = noteItem.SenderEmailType;
                if (!String.IsNullOrEmpty(noteItem.SenderEntryID))
                    rdoNoteObj.SenderEntryID = noteItem.SenderEntryID;
                if (!String.IsNullOrEmpty(noteItem.SenderName))
                    rdoNoteObj.SenderName = noteItem.SenderName;
                // Sensitivity accepts 0 to 3, so 4 or any negative value is skipped.
                if (noteItem.Sensitivity >= 0 && noteItem.Sensitivity < 4)
                    rdoNoteObj.Sensitivity = noteItem.Sensitivity;
                if (noteItem.SentOn != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoNoteObj.SentOn = noteItem.SentOn;
                if (!String.IsNullOrEmpty(noteItem.SentOnBehalfOfEmailAddress))
                    rdoNoteObj.SentOnBehalfOfEmailAddress = noteItem.SentOnBehalfOfEmailAddress;
                if (!String.IsNullOrEmpty(noteItem.SentOnBehalfOfEmailType))
                    rdoNoteObj.SentOnBehalfOfEmailType = noteItem.SentOnBehalfOfEmailType;
                if (!String.IsNullOrEmpty(noteItem.SentOnBehalfOfEntryID))
                    rdoNoteObj.SentOnBehalfOfEntryID = noteItem.SentOnBehalfOfEntryID;
                if (!String.IsNullOrEmpty(noteItem.SentOnBehalfOfName))
                    rdoNoteObj.SentOnBehalfOfName = noteItem.SentOnBehalfOfName;
                if (!String.IsNullOrEmpty(noteItem.Subject))
                    rdoNoteObj.Subject = noteItem.Subject;
                if (!String.IsNullOrEmpty(noteItem.To))
                    rdoNoteObj.To = noteItem.To;
                if (noteItem.Top > 0)
                    rdoNoteObj.Top = noteItem.Top;
                if (!String.IsNullOrEmpty(noteItem.VotingOptions))
                    rdoNoteObj.VotingOptions = noteItem.VotingOptions;
                if (!String.IsNullOrEmpty(noteItem.VotingResponse))
                    rdoNoteObj.VotingResponse = noteItem.VotingResponse;
                if (noteItem.Width > 0)
                    rdoNoteObj.Width = noteItem.Width;
                // This property is written with no condition, so a zero flag value on the source
                // overwrites the target's flags. The value is widened to long before it is stored
                // through Fields.
                rdoNoteObj.Fields[0x0E070003] = (long)noteItem.Flags; // PR_MESSAGE_FLAGS
                // This inner try discards any error from the named-property write without logging
                // it. A failure here therefore never reaches the outer catch and does not change
                // the return value.
                try
                {
                    // The Contacts string is written to a named property addressed by its schema
                    // path rather than by a numeric tag, and only when the string is non-empty.
                    if (!String.IsNullOrEmpty(noteItem.Contacts))
                        rdoNoteObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F"] = noteItem.Contacts;
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
                // An exception outside the attachment loop and the Contacts write stops the copy
                // at the failing property. Every value set before it stays on the target, and the
                // error is only logged.
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            // True is returned whenever both arguments were non-null, even if the outer catch ran,
            // so the result does not tell a caller whether every property was copied.
            return true;
        }
    }
}
