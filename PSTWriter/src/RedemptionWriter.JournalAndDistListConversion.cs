/*
 * Copies an in-memory journal item or distribution-list item onto a Redemption RDO item of the
 * matching kind, property by property. Each method checks its arguments, writes the attachments,
 * then copies the scalar fields. Most copies are guarded: empty strings, false flags, out-of-range
 * numbers and the 1/1/4500 date are skipped, so the target keeps whatever value it already had.
 * Failures are written to m_objLogFile and are not rethrown. Each method returns false only when
 * an argument is null. These methods save only attachments and never save the target item itself.
 */
using System;
using System.Diagnostics;
using Redemption;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {

        /// <summary>
        /// Fills rdoJrnlObj from JrnlItem. It returns true whenever both arguments are non-null,
        /// even if an exception stopped the copy partway. The ref parameter is never reassigned
        /// here, so the caller's object is changed in place. Fields copied before an exception stay
        /// set on it.
        /// </summary>
        public Boolean JournalItemToRDOJrnl(JournalItem JrnlItem, ref RDOJournalItem rdoJrnlObj)
        {
            try
            {
                // This null check sits inside the try block, so it returns false before anything
                // is logged or written.
                if (JrnlItem == null || rdoJrnlObj == null)
                    return false;

                // Flags are copied only when true and counts only when positive. A false or zero
                // source value therefore leaves the target's existing value in place rather than
                // clearing it.
                if (JrnlItem._Reserved4 > 0)
                    rdoJrnlObj._Reserved4 = JrnlItem._Reserved4;
                if (JrnlItem.AlternateRecipientAllowed)
                    rdoJrnlObj.AlternateRecipientAllowed = JrnlItem.AlternateRecipientAllowed;

                // Attachments are written before the scalar properties, one at a time. A failure
                // on one attachment is logged, and the loop moves on to the next one.
                if (JrnlItem.Attachments != null && JrnlItem.Attachments.Count > 0)
                {
                    // rdoAttachment is shared across iterations. It is also passed by ref to the
                    // embedded-message mapper, so the finally block can release whatever COM
                    // object either path left in it.
                    RDOAttachment rdoAttachment = null;
                    // addContentID is reset for each plain attachment. It decides whether Hidden
                    // is copied and whether the attachment counts toward totalAttachmentsCounter.
                    bool addContentID = false;
                    // totalAttachmentsCounter counts plain attachments whose content ID appears in
                    // the HTML body, or that have a content ID when there is no HTML body.
                    // Embedded and skipped attachments never add to it.
                    int totalAttachmentsCounter = 0;
                    foreach (TORTEZA.SysMessagingItems.Attachment attachment in JrnlItem.Attachments)
                    {
                        try
                        {
                            // A non-embedded attachment with no byte data has nothing to add, so
                            // it is skipped. Its iteration also skips the counter check further
                            // down, because continue leaves the loop body after finally runs.
                            if (!attachment.IsEmbeded && null == attachment.AsArray)
                            {
                                continue;
                            }

                            // Only an embedded attachment that carries a message takes this path.
                            // An embedded attachment with a null EmbeddedMessage falls through to
                            // the plain Add below.
                            if (attachment.IsEmbeded && null != attachment.EmbeddedMessage)
                            {
                                object parentItem = rdoJrnlObj;
                                // The journal object is boxed as object because the mapper takes a
                                // generic parent by ref. The continue skips the Save below; the
                                // finally block still runs and releases rdoAttachment if the
                                // mapper set it.
                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.journal", ref parentItem, ref rdoAttachment, attachment);
                                continue;
                            }
                            else
                            {
                                // Add creates the attachment from the raw bytes, type, position
                                // and display name. The properties below then overwrite individual
                                // values only when the source has them.
                                rdoAttachment = rdoJrnlObj.Attachments.Add(attachment.AsArray, attachment.Type, attachment.Position, attachment.DisplayName);
                                addContentID = false;

                                if (!string.IsNullOrEmpty(attachment.DisplayName))
                                    rdoAttachment.DisplayName = attachment.DisplayName;
                                if (!string.IsNullOrEmpty(attachment.FileName))
                                    rdoAttachment.FileName = attachment.FileName;
                                if (!string.IsNullOrEmpty(attachment.PathName))
                                    rdoAttachment.PathName = attachment.PathName;
                                if (attachment.Position > 0)
                                    rdoAttachment.Position = attachment.Position;
                                if (!string.IsNullOrEmpty(attachment.ContentID))
                                {
                                    // The content ID is stored on the attachment under property
                                    // tag 0x3712001E whenever one is present, whether or not the
                                    // HTML body uses it.
                                    rdoAttachment.set_Fields(0x3712001E, attachment.ContentID);
                                    // IndexOf is a plain substring search. For example, with
                                    // ContentID "img1" and an HTMLBody containing "cid:img1", the
                                    // result is not -1 and the attachment counts. A null HTMLBody
                                    // makes every attachment with a content ID count.
                                    if (null == JrnlItem.HTMLBody || null != JrnlItem.HTMLBody && JrnlItem.HTMLBody.IndexOf(attachment.ContentID) != -1)
                                    {
                                        addContentID = true;
                                        totalAttachmentsCounter++;
                                    }
                                }
                                // Hidden is copied only for attachments that counted as referenced
                                // above. A hidden attachment whose content ID is absent from the
                                // HTML body therefore stays visible.
                                if (addContentID && attachment.Hidden)
                                    rdoAttachment.Hidden = attachment.Hidden;
                            }
                            // Saving commits this attachment alone. If Save throws, the catch logs
                            // it and the counter check for this iteration is skipped.
                            rdoAttachment.Save();
                        }
                        catch (Exception rdoAttachEx)
                        {
                            // The catch logs a fixed marker, the message and the stack trace, then
                            // continues. One bad attachment does not abort the journal copy.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(rdoAttachEx.Message);
                            m_objLogFile.LogInformation(rdoAttachEx.StackTrace);
                            continue;
                        }
                        finally
                        {
                            // The finally block releases the COM wrapper on every path out of the
                            // try, including continue. Setting the variable to null keeps a later
                            // iteration from releasing it twice.
                            if (null != rdoAttachment)
                            {
                                if (System.Runtime.InteropServices.Marshal.IsComObject(rdoAttachment)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoAttachment);
                                rdoAttachment = null;
                            }
                        }

                        // This check runs only after a plain attachment was saved without error.
                        // Because the counter can equal Count only once every attachment has
                        // counted, it can match at most on the last iteration.
                        try
                        {
                            // The named boolean property is set only when every attachment counted
                            // as referenced. For example, 3 attachments with all 3 content IDs
                            // found in the HTML body give a counter of 3. If one is embedded, the
                            // counter stays at 2 and the property is never set.
                            if (totalAttachmentsCounter == JrnlItem.Attachments.Count)
                                ((RDOJournalItem)rdoJrnlObj).set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8514000B", true);
                        }
                        catch (Exception)
                        { }
                    }
                }

                if (JrnlItem.AutoForwarded)
                    rdoJrnlObj.AutoForwarded = JrnlItem.AutoForwarded;
                if (!string.IsNullOrEmpty(JrnlItem.BCC))
                    rdoJrnlObj.BCC = JrnlItem.BCC;
                if (!string.IsNullOrEmpty(JrnlItem.BillingInformation))
                    rdoJrnlObj.BillingInformation = JrnlItem.BillingInformation;
                if (!string.IsNullOrEmpty(JrnlItem.Body))
                    rdoJrnlObj.Body = JrnlItem.Body;
                // BodyFormat is copied only for the values 1 to 3. Zero and anything outside that
                // range leave the target's format unchanged.
                if (JrnlItem.BodyFormat > 0 && JrnlItem.BodyFormat < 4)
                    rdoJrnlObj.BodyFormat = JrnlItem.BodyFormat;
                if (!string.IsNullOrEmpty(JrnlItem.Categories))
                    rdoJrnlObj.Categories = JrnlItem.Categories;
                if (!string.IsNullOrEmpty(JrnlItem.CC))
                    rdoJrnlObj.CC = JrnlItem.CC;

                if (!string.IsNullOrEmpty(JrnlItem.Companies))
                    rdoJrnlObj.Companies = JrnlItem.Companies;
                if (!string.IsNullOrEmpty(JrnlItem.ConversationTopic))
                    rdoJrnlObj.ConversationTopic = JrnlItem.ConversationTopic;
                // The date 1/1/4500 is treated as "no value" throughout this file. It is parsed
                // with the invariant culture so the month/day order does not depend on the
                // machine's locale. Any other date, including DateTime.MinValue, is copied.
                if (JrnlItem.DeferredDeliveryTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.DeferredDeliveryTime = JrnlItem.DeferredDeliveryTime;
                if (JrnlItem.DeleteAfterSubmit)
                    rdoJrnlObj.DeleteAfterSubmit = JrnlItem.DeleteAfterSubmit;
                if (JrnlItem.DocPosted)
                    rdoJrnlObj.DocPosted = JrnlItem.DocPosted;
                if (JrnlItem.DocPrinted)
                    rdoJrnlObj.DocPrinted = JrnlItem.DocPrinted;
                if (JrnlItem.DocRouted)
                    rdoJrnlObj.DocRouted = JrnlItem.DocRouted;
                if (JrnlItem.DocSaved)
                    rdoJrnlObj.DocSaved = JrnlItem.DocSaved;

                if (JrnlItem.DownloadPictures)
                    rdoJrnlObj.DownloadPictures = JrnlItem.DownloadPictures;
                // A zero or negative Duration is skipped, so the target keeps its own duration.
                if (JrnlItem.Duration > 0)
                    rdoJrnlObj.Duration = JrnlItem.Duration;
                if (JrnlItem.ExpiryTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.ExpiryTime = JrnlItem.ExpiryTime;

                if (JrnlItem.FlagDueBy != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.FlagDueBy = JrnlItem.FlagDueBy;
                // FlagIcon is copied only for 1 to 6, and FlagStatus for any positive value. Zero
                // leaves both unflagged on the target.
                if (JrnlItem.FlagIcon > 0 && JrnlItem.FlagIcon <= 6)
                    rdoJrnlObj.FlagIcon = JrnlItem.FlagIcon;
                if (!string.IsNullOrEmpty(JrnlItem.FlagRequest))
                    rdoJrnlObj.FlagRequest = JrnlItem.FlagRequest;
                if (JrnlItem.FlagStatus > 0)
                    rdoJrnlObj.FlagStatus = JrnlItem.FlagStatus;

                if (JrnlItem.HidePaperClip)
                    rdoJrnlObj.HidePaperClip = JrnlItem.HidePaperClip;
                if (!string.IsNullOrEmpty(JrnlItem.HTMLBody))
                    rdoJrnlObj.HTMLBody = JrnlItem.HTMLBody;

                // Importance accepts 0 to 2 inclusive, so unlike the flag fields a zero value is
                // copied.
                if (JrnlItem.Importance >= 0 && JrnlItem.Importance <= 2)
                    rdoJrnlObj.Importance = JrnlItem.Importance;
                if (JrnlItem.InternetCodepage > 0)
                    rdoJrnlObj.InternetCodepage = JrnlItem.InternetCodepage;

                // Both branches assign "IPM.Activity", so the target's message class is always
                // that literal. The comparison is ordinal and case-sensitive; a source value such
                // as "IPM.Activity.Custom" is replaced.
                if (!string.IsNullOrEmpty(JrnlItem.MessageClass) && "IPM.Activity" == JrnlItem.MessageClass)
                    rdoJrnlObj.MessageClass = JrnlItem.MessageClass;
                else
                    rdoJrnlObj.MessageClass = "IPM.Activity";


                if (!string.IsNullOrEmpty(JrnlItem.Mileage))
                    rdoJrnlObj.Mileage = JrnlItem.Mileage;
                if (JrnlItem.NoAging)
                    rdoJrnlObj.NoAging = JrnlItem.NoAging;
                if (JrnlItem.OriginatorDeliveryReportRequested)
                    rdoJrnlObj.OriginatorDeliveryReportRequested = JrnlItem.OriginatorDeliveryReportRequested;

                if (JrnlItem.ReadReceiptRequested)
                    rdoJrnlObj.ReadReceiptRequested = JrnlItem.ReadReceiptRequested;
                if (!string.IsNullOrEmpty(JrnlItem.ReceivedByName))
                    rdoJrnlObj.ReceivedByName = JrnlItem.ReceivedByName;
                if (!string.IsNullOrEmpty(JrnlItem.ReceivedOnBehalfOfEntryID))
                    rdoJrnlObj.ReceivedOnBehalfOfEntryID = JrnlItem.ReceivedOnBehalfOfEntryID;
                if (!string.IsNullOrEmpty(JrnlItem.ReceivedOnBehalfOfName))
                    rdoJrnlObj.ReceivedOnBehalfOfName = JrnlItem.ReceivedOnBehalfOfName;
                if (JrnlItem.ReceivedTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.ReceivedTime = JrnlItem.ReceivedTime;

                if (JrnlItem.RecipientReassignmentProhibited)
                    rdoJrnlObj.RecipientReassignmentProhibited = JrnlItem.RecipientReassignmentProhibited;

                if (JrnlItem.ReminderOverrideDefault)
                    rdoJrnlObj.ReminderOverrideDefault = JrnlItem.ReminderOverrideDefault;
                if (JrnlItem.ReminderPlaySound)
                    rdoJrnlObj.ReminderPlaySound = JrnlItem.ReminderPlaySound;
                // Unlike the other flags, ReminderSet is written in both directions. A false
                // source explicitly clears any reminder already on the target.
                if (JrnlItem.ReminderSet)
                    rdoJrnlObj.ReminderSet = true;
                else
                    rdoJrnlObj.ReminderSet = false;
                if (!string.IsNullOrEmpty(JrnlItem.ReminderSoundFile))
                    rdoJrnlObj.ReminderSoundFile = JrnlItem.ReminderSoundFile;
                if (JrnlItem.ReminderTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.ReminderTime = JrnlItem.ReminderTime;

                if (!string.IsNullOrEmpty(JrnlItem.RTFBody))
                    rdoJrnlObj.RTFBody = JrnlItem.RTFBody;
                if (!string.IsNullOrEmpty(JrnlItem.SenderEmailAddress))
                    rdoJrnlObj.SenderEmailAddress = JrnlItem.SenderEmailAddress;
                if (!string.IsNullOrEmpty(JrnlItem.SenderEmailType))
                    rdoJrnlObj.SenderEmailType = JrnlItem.SenderEmailType;
                if (!string.IsNullOrEmpty(JrnlItem.SenderEntryID))
                    rdoJrnlObj.SenderEntryID = JrnlItem.SenderEntryID;
                if (!string.IsNullOrEmpty(JrnlItem.SenderName))
                    rdoJrnlObj.SenderName = JrnlItem.SenderName;


                // Sensitivity accepts 0 to 3. Values outside that range are skipped rather than
                // clamped.
                if (JrnlItem.Sensitivity >= 0 && JrnlItem.Sensitivity < 4)
                    rdoJrnlObj.Sensitivity = JrnlItem.Sensitivity;
                if (JrnlItem.SentOn != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.SentOn = JrnlItem.SentOn;
                if (!string.IsNullOrEmpty(JrnlItem.SentOnBehalfOfEmailAddress))
                    rdoJrnlObj.SentOnBehalfOfEmailAddress = JrnlItem.SentOnBehalfOfEmailAddress;
                if (!string.IsNullOrEmpty(JrnlItem.SentOnBehalfOfEmailType))
                    rdoJrnlObj.SentOnBehalfOfEmailType = JrnlItem.SentOnBehalfOfEmailType;
                if (!string.IsNullOrEmpty(JrnlItem.SentOnBehalfOfEntryID))
                    rdoJrnlObj.SentOnBehalfOfEntryID = JrnlItem.SentOnBehalfOfEntryID;
                if (!string.IsNullOrEmpty(JrnlItem.SentOnBehalfOfName))
                    rdoJrnlObj.SentOnBehalfOfName = JrnlItem.SentOnBehalfOfName;

                // Start and End are guarded independently, so one can be copied without the other.
                if (JrnlItem.Start != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.Start = JrnlItem.Start;
                if (JrnlItem.End != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoJrnlObj.End = JrnlItem.End;
                if (!string.IsNullOrEmpty(JrnlItem.Subject))
                    rdoJrnlObj.Subject = JrnlItem.Subject;
                if (!string.IsNullOrEmpty(JrnlItem.To))
                    rdoJrnlObj.To = JrnlItem.To;

                if (!string.IsNullOrEmpty(JrnlItem.Type))
                    rdoJrnlObj.Type = JrnlItem.Type;

                if (!string.IsNullOrEmpty(JrnlItem.VotingOptions))
                    rdoJrnlObj.VotingOptions = JrnlItem.VotingOptions;
                if (!string.IsNullOrEmpty(JrnlItem.VotingResponse))
                    rdoJrnlObj.VotingResponse = JrnlItem.VotingResponse;

                // Flags is written unconditionally under tag 0x0E070003 after being widened to
                // long. If this write throws, the outer catch handles it and the Contacts step
                // below never runs.
                rdoJrnlObj.set_Fields(0x0E070003, (long)JrnlItem.Flags);
                // Contacts is written to a named multi-valued property inside its own try. A
                // failure here is ignored silently and does not reach the log.
                try
                {
                    if (!string.IsNullOrEmpty(JrnlItem.Contacts))
                        rdoJrnlObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F", JrnlItem.Contacts);
                }
                catch (Exception)
                {
                }

            }
            catch (Exception exc)
            {
                // The outer catch logs only the message and stack trace. Execution then falls
                // through to return true, so callers cannot tell a partial copy from a full one.
                m_objLogFile.LogInformation(exc.Message);
                m_objLogFile.LogInformation(exc.StackTrace);
            }
            // True here means only that both arguments were non-null.
            return true;
        }

        /// <summary>
        /// Fills rdoDistLstObj from distListItem, following the journal method's scheme, and adds
        /// the list members. Unlike the journal copy, the message class is copied as given and Sent
        /// is always set.
        /// </summary>
        public Boolean DistListItemToRDODistLst(DistListItem distListItem, ref RDODistListItem rdoDistLstObj)
        {
            // This null check is outside the try, so a null argument returns false without
            // logging.
            if (distListItem == null || rdoDistLstObj == null)
                return false;
            try
            {
                if (distListItem._Reserved4 > 0)
                    rdoDistLstObj._Reserved4 = distListItem._Reserved4;
                if (distListItem.AlternateRecipientAllowed)
                    rdoDistLstObj.AlternateRecipientAllowed = distListItem.AlternateRecipientAllowed;

                // Every attachment goes straight to Add. There is no skip for missing bytes and no
                // embedded-message branch, and the COM wrapper is not released here.
                if (distListItem.Attachments != null && distListItem.Attachments.Count > 0)
                {
                    foreach (TORTEZA.SysMessagingItems.Attachment attachment in distListItem.Attachments)
                    {
                        try
                        {
                            // rdoAttachment is local to each iteration. An exception from Add or
                            // from any setter skips Save for that attachment only.
                            RDOAttachment rdoAttachment = rdoDistLstObj.Attachments.Add(attachment.AsArray, attachment.Type, attachment.Position, attachment.DisplayName);
                            if (!string.IsNullOrEmpty(attachment.DisplayName))
                                rdoAttachment.DisplayName = attachment.DisplayName;
                            if (!string.IsNullOrEmpty(attachment.FileName))
                                rdoAttachment.FileName = attachment.FileName;
                            // Hidden is copied whenever it is true. The journal method copies it
                            // only for content-ID-referenced attachments.
                            if (attachment.Hidden)
                                rdoAttachment.Hidden = attachment.Hidden;
                            if (!string.IsNullOrEmpty(attachment.PathName))
                                rdoAttachment.PathName = attachment.PathName;
                            if (attachment.Position > 0)
                                rdoAttachment.Position = attachment.Position;
                            // The content ID is written under the same tag the journal method
                            // uses, but its presence in the HTML body is never checked.
                            if (!string.IsNullOrEmpty(attachment.ContentID))
                                rdoAttachment.set_Fields(0x3712001E, attachment.ContentID);
                            // A contact-photo attachment gets the boolean tag 0x7FFF000B set to
                            // true.
                            if (attachment.AttachmentContactPhoto)
                                rdoAttachment.set_Fields(0x7FFF000B, attachment.AttachmentContactPhoto);
                            // The link ID is written only alongside the photo flag, and only when
                            // it is zero or greater. A negative AttachmentLinkID leaves that tag
                            // unset.
                            if (attachment.AttachmentContactPhoto && attachment.AttachmentLinkID >= 0)
                                rdoAttachment.set_Fields(0x7FFA0003, attachment.AttachmentLinkID);
                            // Each attachment is saved individually as soon as its properties are
                            // set.
                            rdoAttachment.Save();
                        }
                        catch (Exception rdoAttachEx)
                        {
                            // This catch logs the failure and lets the foreach move on to the next
                            // attachment.
                            m_objLogFile.LogInformation("In Attachement loop");
                            m_objLogFile.LogInformation(rdoAttachEx.Message);
                            m_objLogFile.LogInformation(rdoAttachEx.StackTrace);
                        }
                    }
                }
                if (distListItem.AutoForwarded)
                    rdoDistLstObj.AutoForwarded = distListItem.AutoForwarded;
                if (!string.IsNullOrEmpty(distListItem.BCC))
                    rdoDistLstObj.BCC = distListItem.BCC;
                if (!string.IsNullOrEmpty(distListItem.BillingInformation))
                    rdoDistLstObj.BillingInformation = distListItem.BillingInformation;
                if (!string.IsNullOrEmpty(distListItem.Body))
                    rdoDistLstObj.Body = distListItem.Body;
                if (distListItem.BodyFormat > 0 && distListItem.BodyFormat < 4)
                    rdoDistLstObj.BodyFormat = distListItem.BodyFormat;
                if (!string.IsNullOrEmpty(distListItem.Categories))
                    rdoDistLstObj.Categories = distListItem.Categories;
                if (!string.IsNullOrEmpty(distListItem.CC))
                    rdoDistLstObj.CC = distListItem.CC;
                // CheckSum is copied only when positive, so a zero source checksum leaves the
                // target's value as it is.
                if (distListItem.CheckSum > 0)
                    rdoDistLstObj.CheckSum = distListItem.CheckSum;

                if (!string.IsNullOrEmpty(distListItem.Companies))
                    rdoDistLstObj.Companies = distListItem.Companies;
                if (!string.IsNullOrEmpty(distListItem.ConversationTopic))
                    rdoDistLstObj.ConversationTopic = distListItem.ConversationTopic;
                // This uses the same 1/1/4500 "no value" date check as the journal method, parsed
                // with the invariant culture.
                if (distListItem.DeferredDeliveryTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.DeferredDeliveryTime = distListItem.DeferredDeliveryTime;
                if (distListItem.DeleteAfterSubmit)
                    rdoDistLstObj.DeleteAfterSubmit = distListItem.DeleteAfterSubmit;
                // DLName is copied only when non-empty, so an unnamed source list keeps the
                // target's existing name.
                if (!string.IsNullOrEmpty(distListItem.DLName))
                    rdoDistLstObj.DLName = distListItem.DLName;

                if (distListItem.DownloadPictures)
                    rdoDistLstObj.DownloadPictures = distListItem.DownloadPictures;
                if (distListItem.ExpiryTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.ExpiryTime = distListItem.ExpiryTime;

                if (distListItem.FlagDueBy != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.FlagDueBy = distListItem.FlagDueBy;
                if (distListItem.FlagIcon > 0 && distListItem.FlagIcon <= 6)
                    rdoDistLstObj.FlagIcon = distListItem.FlagIcon;
                if (!string.IsNullOrEmpty(distListItem.FlagRequest))
                    rdoDistLstObj.FlagRequest = distListItem.FlagRequest;
                if (distListItem.FlagStatus > 0)
                    rdoDistLstObj.FlagStatus = distListItem.FlagStatus;

                if (distListItem.HidePaperClip)
                    rdoDistLstObj.HidePaperClip = distListItem.HidePaperClip;
                if (!string.IsNullOrEmpty(distListItem.HTMLBody))
                    rdoDistLstObj.HTMLBody = distListItem.HTMLBody;

                if (distListItem.Importance >= 0 && distListItem.Importance <= 2)
                    rdoDistLstObj.Importance = distListItem.Importance;
                if (distListItem.InternetCodepage > 0)
                    rdoDistLstObj.InternetCodepage = distListItem.InternetCodepage;

                // Members are added in source order with AddMemberEx(name, email, type). This code
                // does not check for duplicates. The loop has no try of its own, so one failing
                // member aborts the remaining members and every field after it.
                if (distListItem.Members != null)
                {
                    foreach (DistListEntry member in distListItem.Members)
                    {
                        rdoDistLstObj.AddMemberEx(member.Name, member.EmailID, member.Type);
                    }
                }

                // Here the message class is copied as given when non-empty. Otherwise the target
                // keeps its own value.
                if (!string.IsNullOrEmpty(distListItem.MessageClass))
                    rdoDistLstObj.MessageClass = distListItem.MessageClass;
                if (!string.IsNullOrEmpty(distListItem.Mileage))
                    rdoDistLstObj.Mileage = distListItem.Mileage;
                if (distListItem.NoAging)
                    rdoDistLstObj.NoAging = distListItem.NoAging;
                if (distListItem.OriginatorDeliveryReportRequested)
                    rdoDistLstObj.OriginatorDeliveryReportRequested = distListItem.OriginatorDeliveryReportRequested;

                if (distListItem.ReadReceiptRequested)
                    rdoDistLstObj.ReadReceiptRequested = distListItem.ReadReceiptRequested;
                if (!string.IsNullOrEmpty(distListItem.ReceivedByName))
                    rdoDistLstObj.ReceivedByName = distListItem.ReceivedByName;
                if (!string.IsNullOrEmpty(distListItem.ReceivedOnBehalfOfEntryID))
                    rdoDistLstObj.ReceivedOnBehalfOfEntryID = distListItem.ReceivedOnBehalfOfEntryID;
                if (!string.IsNullOrEmpty(distListItem.ReceivedOnBehalfOfName))
                    rdoDistLstObj.ReceivedOnBehalfOfName = distListItem.ReceivedOnBehalfOfName;
                if (distListItem.ReceivedTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.ReceivedTime = distListItem.ReceivedTime;

                if (distListItem.RecipientReassignmentProhibited)
                    rdoDistLstObj.RecipientReassignmentProhibited = distListItem.RecipientReassignmentProhibited;

                if (distListItem.ReminderOverrideDefault)
                    rdoDistLstObj.ReminderOverrideDefault = distListItem.ReminderOverrideDefault;
                if (distListItem.ReminderPlaySound)
                    rdoDistLstObj.ReminderPlaySound = distListItem.ReminderPlaySound;
                // ReminderSet is written as true or false, so a false source clears any reminder
                // already on the target.
                if (distListItem.ReminderSet)
                    rdoDistLstObj.ReminderSet = true;
                else
                    rdoDistLstObj.ReminderSet = false;
                if (!string.IsNullOrEmpty(distListItem.ReminderSoundFile))
                    rdoDistLstObj.ReminderSoundFile = distListItem.ReminderSoundFile;
                if (distListItem.ReminderTime != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.ReminderTime = distListItem.ReminderTime;

                if (!string.IsNullOrEmpty(distListItem.RTFBody))
                    rdoDistLstObj.RTFBody = distListItem.RTFBody;
                if (!string.IsNullOrEmpty(distListItem.SenderEmailAddress))
                    rdoDistLstObj.SenderEmailAddress = distListItem.SenderEmailAddress;
                if (!string.IsNullOrEmpty(distListItem.SenderEmailType))
                    rdoDistLstObj.SenderEmailType = distListItem.SenderEmailType;
                if (!string.IsNullOrEmpty(distListItem.SenderEntryID))
                    rdoDistLstObj.SenderEntryID = distListItem.SenderEntryID;
                if (!string.IsNullOrEmpty(distListItem.SenderName))
                    rdoDistLstObj.SenderName = distListItem.SenderName;


                // Sensitivity is limited to 0 to 3, the same range as in the journal method.
                if (distListItem.Sensitivity >= 0 && distListItem.Sensitivity < 4)
                    rdoDistLstObj.Sensitivity = distListItem.Sensitivity;
                // Sent is forced to true whatever the source says, and it is written before
                // SentOn.
                rdoDistLstObj.Sent = true;
                if (distListItem.SentOn != System.DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoDistLstObj.SentOn = distListItem.SentOn;
                if (!string.IsNullOrEmpty(distListItem.SentOnBehalfOfEmailAddress))
                    rdoDistLstObj.SentOnBehalfOfEmailAddress = distListItem.SentOnBehalfOfEmailAddress;
                if (!string.IsNullOrEmpty(distListItem.SentOnBehalfOfEmailType))
                    rdoDistLstObj.SentOnBehalfOfEmailType = distListItem.SentOnBehalfOfEmailType;
                if (!string.IsNullOrEmpty(distListItem.SentOnBehalfOfEntryID))
                    rdoDistLstObj.SentOnBehalfOfEntryID = distListItem.SentOnBehalfOfEntryID;
                if (!string.IsNullOrEmpty(distListItem.SentOnBehalfOfName))
                    rdoDistLstObj.SentOnBehalfOfName = distListItem.SentOnBehalfOfName;

                if (!string.IsNullOrEmpty(distListItem.Subject))
                    rdoDistLstObj.Subject = distListItem.Subject;
                if (!string.IsNullOrEmpty(distListItem.To))
                    rdoDistLstObj.To = distListItem.To;

                if (!string.IsNullOrEmpty(distListItem.VotingOptions))
                    rdoDistLstObj.VotingOptions = distListItem.VotingOptions;
                if (!string.IsNullOrEmpty(distListItem.VotingResponse))
                    rdoDistLstObj.VotingResponse = distListItem.VotingResponse;

                // Flags is written unconditionally, widened to long. If it throws, the outer catch
                // skips the Contacts write below.
                rdoDistLstObj.set_Fields(0x0E070003, (long)distListItem.Flags);
                try
                {
                    // Contacts goes to the same named property as in the journal method, and
                    // failures are ignored silently.
                    if (!string.IsNullOrEmpty(distListItem.Contacts))
                        rdoDistLstObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F", distListItem.Contacts);
                }
                catch (Exception)
                {
                }

            }
            catch (Exception exc)
            {
                
                // The exception is logged and swallowed. Every field assigned before the failure
                // stays on the target.
                m_objLogFile.LogInformation(exc.Message);
                m_objLogFile.LogInformation(exc.StackTrace);
            }
            // This returns true for any non-null pair of arguments, whether or not the copy
            // completed.
            return true;
        }
    }
}
