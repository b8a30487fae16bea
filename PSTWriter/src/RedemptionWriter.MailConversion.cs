/*
 * Copies a Mail item from the messaging layer onto an existing Redemption RDOMail.
 * EmailItemToRDOMail first rebuilds the attachments, passing embedded messages to
 * MapToRDOEmbeddedAttachmentObject and adding the rest from their byte arrays. It then copies the
 * scalar properties, choosing one of three routes for the HTML body, and finally writes extra
 * values through set_Fields using numeric property tags or named-property URLs. Most copies are
 * guarded so that empty strings, false flags, out-of-range numbers and a 1/1/4500 date leave the
 * target untouched. Failures in one attachment or one extra property are logged or ignored so the
 * rest of the mail is still copied; the mail itself is never saved here, only each attachment.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Data.SqlClient;
using Redemption;
using Logger;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Returns true once every step has run, even if some attachments or single properties
        /// failed along the way and were only logged or ignored. Returns false on a null argument
        /// or when an exception reaches the outer catch. p_bIsDraft only decides whether the target
        /// is marked as sent.
        /// </summary>
        public bool EmailItemToRDOMail(Mail p_EmailItemObj, ref RDOMail p_RDOMailObj, bool p_bIsDraft)
        {
            if (null == p_EmailItemObj ||
                null == p_EmailItemObj ||
                null == p_RDOMailObj)
            {
                // On a null argument nothing on the target is changed.
                return false;
            }

            try
            {
                // Only a positive value is copied; zero or a negative value leaves the target's
                // own value in place.
                if (p_EmailItemObj._Reserved4 > 0)
                    p_RDOMailObj._Reserved4 = p_EmailItemObj._Reserved4;
                // Like most boolean flags below, only true is carried over, so a false source
                // never clears a flag the target already has.
                if (p_EmailItemObj.AlternateRecipientAllowed)
                    p_RDOMailObj.AlternateRecipientAllowed = p_EmailItemObj.AlternateRecipientAllowed;
                if (p_EmailItemObj.Attachments != null && p_EmailItemObj.Attachments.Count > 0)
                {
                    // One variable serves every iteration; the finally block releases it and
                    // clears it at the end of each pass.
                    RDOAttachment attachment = null;

                    // Declared outside the loop, so its value carries from one attachment to the
                    // next unless the Add branch resets it.
                    bool bHasInlineAttachment = false;
                    // Counts attachments with a ContentID that appears in the HTML body, or any
                    // attachment with a ContentID when HTMLBody is null. After the loop it is
                    // compared with the full attachment count.
                    int nInlineCounter = 0;
                    foreach (Attachment objAttachment in p_EmailItemObj.Attachments)
                    {
                        try
                        {
                            if (null == objAttachment)
                            {
                                continue;
                            }

                            // A plain attachment without bytes has nothing to add, so it is
                            // skipped; an embedded one goes on even when AsArray is null.
                            if (false == objAttachment.IsEmbeded && null == objAttachment.AsArray)
                                continue;

                            try
                            {
                                if (objAttachment.IsEmbeded)
                                {
                                    // An embedded attachment without an EmbeddedMessage falls
                                    // through and is added from its bytes like a plain file.
                                    if (null != objAttachment.EmbeddedMessage)
                                    {
                                        string strMessageClass = "torteza.sysmessagingitems.mail";
                                        object obj =  p_RDOMailObj;
                                        // The helper receives both the target mail and the
                                        // attachment slot by ref. The continue still runs the
                                        // finally block, so whatever object the helper left in
                                        // attachment is released there.
                                        MapToRDOEmbeddedAttachmentObject(strMessageClass, ref obj, ref attachment, objAttachment);
                                        continue;
                                    }
                                }

                                // Creates the attachment from the source bytes, type, position and
                                // display name; several of these values are assigned again by the
                                // setters below.
                                attachment = p_RDOMailObj.Attachments.Add(
                                    objAttachment.AsArray,
                                    objAttachment.Type,
                                    objAttachment.Position,
                                    objAttachment.DisplayName);
                                bHasInlineAttachment = false;
                            }
                            catch (Exception objEx)
                            {
                                // A failure in Add or in the embedded branch is logged here
                                // instead of leaving the loop, and execution goes on to the
                                // setters below.
                                m_objLogFile.LogInformation(objEx.Message);
                                m_objLogFile.LogInformation(objEx.StackTrace);
                            }

                            if (null != objAttachment.AsArray && 0 < objAttachment.AsArray.Length)
                                attachment.AsArray = objAttachment.AsArray;

                            // DisplayName and FileName overwrite the values from Add only when the
                            // source has a non-empty string.
                            if (false == string.IsNullOrEmpty(objAttachment.DisplayName))
                                attachment.DisplayName = objAttachment.DisplayName;

                            if (false == string.IsNullOrEmpty(objAttachment.FileName))
                                attachment.FileName = objAttachment.FileName;

                            if (false == string.IsNullOrEmpty(objAttachment.ContentID))
                            {
                                // The ContentID is written to tag 0x3712001E.
                                attachment.set_Fields(0x3712001E, objAttachment.ContentID);
                                // An attachment counts as inline when the mail has no HTML body,
                                // or when its ContentID occurs anywhere in the HTML. For example,
                                // ContentID "img1" matches HTML containing "cid:img1" through
                                // IndexOf.
                                if (null == p_EmailItemObj.HTMLBody ||
                                    (null != p_EmailItemObj.HTMLBody &&
                                    -1 != p_EmailItemObj.HTMLBody.IndexOf(objAttachment.ContentID)))
                                {
                                    bHasInlineAttachment = true;
                                    nInlineCounter++;
                                }
                            }

                            // Hidden is copied only for an attachment treated as inline, and only
                            // when the source marks it hidden.
                            if (bHasInlineAttachment && objAttachment.Hidden)
                                attachment.Hidden = objAttachment.Hidden;
                            if (false == string.IsNullOrEmpty(objAttachment.PathName))
                                attachment.PathName = objAttachment.PathName;
                            // Position is copied only when it is positive; zero keeps the value
                            // that Add was given.
                            if (0 < objAttachment.Position)
                                attachment.Position = objAttachment.Position;
                            if (!string.IsNullOrEmpty(objAttachment.ContentID))
                                attachment.set_Fields(0x3712001E, objAttachment.ContentID);
                            // ContentLocation goes to tag 0x3713001E, next to the ContentID.
                            if (!string.IsNullOrEmpty(objAttachment.ContentLocation))
                                attachment.set_Fields(0x3713001E, objAttachment.ContentLocation);
                            // Each attachment is saved separately, so a failure in a later one
                            // does not affect this one.
                            attachment.Save();
                        }
                        catch (Exception objEx)
                        {
                            // Any failure within one attachment is logged and the loop moves on to
                            // the next; the finally block runs first.
                            m_objLogFile.LogInformation("In attachment loop");
                            m_objLogFile.LogInformation(objEx.Message);
                            m_objLogFile.LogInformation(objEx.StackTrace);
                            continue;
                        }
                        finally
                        {
                            if (null != attachment)
                            {
                                // Releasing the COM wrapper on each pass keeps an attachment from
                                // staying alive until garbage collection. Clearing the variable
                                // afterwards stops a later pass from releasing the same object
                                // again.
                                if (System.Runtime.InteropServices.Marshal.IsComObject(attachment)) System.Runtime.InteropServices.Marshal.ReleaseComObject(attachment);
                            }
                            attachment = null;
                        }
                    }
                    try
                    {
                        // The named property is set only when every attachment was counted as
                        // inline. The count includes null and skipped entries: with three
                        // attachments where one is null and two are inline, the counter reaches 2
                        // against a Count of 3, so nothing is set. Any error here is ignored.
                        if (nInlineCounter == p_EmailItemObj.Attachments.Count)
                            p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8514000B", true);
                    }
                    catch (Exception objEx)
                    {
                    }
                }

                if (p_EmailItemObj.AutoForwarded)
                    p_RDOMailObj.AutoForwarded = p_EmailItemObj.AutoForwarded;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.BCC))
                    p_RDOMailObj.BCC = p_EmailItemObj.BCC;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.BillingInformation))
                    p_RDOMailObj.BillingInformation = p_EmailItemObj.BillingInformation;
                // When Body is null or empty, BodyPrefix is written instead, whatever it holds.
                if (!string.IsNullOrEmpty(p_EmailItemObj.Body))
                    p_RDOMailObj.Body = p_EmailItemObj.Body;
                else
                    p_RDOMailObj.Body = p_EmailItemObj.BodyPrefix;
                // Only BodyFormat 1, 2 or 3 is copied; a value of 0 or 4 leaves the target's
                // format unchanged.
                if (0 < p_EmailItemObj.BodyFormat && 4 > p_EmailItemObj.BodyFormat)
                    p_RDOMailObj.BodyFormat = p_EmailItemObj.BodyFormat;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.Categories))
                    p_RDOMailObj.Categories = p_EmailItemObj.Categories;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.CC))
                    p_RDOMailObj.CC = p_EmailItemObj.CC;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.Companies))
                    p_RDOMailObj.Companies = p_EmailItemObj.Companies;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.ConversationTopic))
                    p_RDOMailObj.ConversationTopic = p_EmailItemObj.ConversationTopic;
                // Unlike most fields, DeferredDeliveryTime is copied without any check.
                p_RDOMailObj.DeferredDeliveryTime = p_EmailItemObj.DeferredDeliveryTime;
                if (p_EmailItemObj.DeleteAfterSubmit)
                    p_RDOMailObj.DeleteAfterSubmit = p_EmailItemObj.DeleteAfterSubmit;
                if (p_EmailItemObj.DownloadPictures)
                    p_RDOMailObj.DownloadPictures = p_EmailItemObj.DownloadPictures;
                // FlagIcon is copied only for values 1 through 6.
                if (p_EmailItemObj.FlagIcon > 0 && p_EmailItemObj.FlagIcon <= 6)
                    p_RDOMailObj.FlagIcon = p_EmailItemObj.FlagIcon;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.FlagRequest))
                    p_RDOMailObj.FlagRequest = p_EmailItemObj.FlagRequest;
                if (0 < p_EmailItemObj.FlagStatus)
                    p_RDOMailObj.FlagStatus = p_EmailItemObj.FlagStatus;
                if (p_EmailItemObj.HidePaperClip)
                    p_RDOMailObj.HidePaperClip = p_EmailItemObj.HidePaperClip;

                try
                {
                    // When the HTML carries a charset, no internet codepage is set and there are
                    // raw HTML bytes, those bytes are re-encoded from that charset into UTF-8
                    // before being assigned. With a codepage set, the raw bytes are written straight
                    // to the property instead, so the store decodes them with that codepage. When
                    // neither applies, the HTMLBody string is copied as it stands. The whole step
                    // sits in its own try so a bad charset name or a conversion failure is logged
                    // and the rest of the mail is still copied.
                    string strCharSet = getCharSet(p_EmailItemObj.HTMLBody);
                    if ("" != strCharSet && 0 == p_EmailItemObj.InternetCodepage && null != p_EmailItemObj.ByteArrHtmlBody && 0 < p_EmailItemObj.ByteArrHtmlBody.Length)
                    {
                        p_RDOMailObj.HTMLBody = Encoding.UTF8.GetString(Encoding.Convert(Encoding.GetEncoding(strCharSet), Encoding.UTF8, p_EmailItemObj.ByteArrHtmlBody));
                    }
                    else if (0 != p_EmailItemObj.InternetCodepage && null != p_EmailItemObj.ByteArrHtmlBody && 0 < p_EmailItemObj.ByteArrHtmlBody.Length)
                    {
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/proptag/0x10130102", p_EmailItemObj.ByteArrHtmlBody);
                    }
                    else if (false == string.IsNullOrEmpty(p_EmailItemObj.HTMLBody))
                        p_RDOMailObj.HTMLBody = p_EmailItemObj.HTMLBody;
                }
                catch (Exception exc)
                {
                    m_objLogFile.LogInformation(exc.Message);
                    m_objLogFile.LogInformation(exc.StackTrace);
                }
                // Importance 0, 1 or 2 is copied; any other value is dropped.
                if (0 <= p_EmailItemObj.Importance &&
                    2 >= p_EmailItemObj.Importance)
                    p_RDOMailObj.Importance = p_EmailItemObj.Importance;
                // Only a positive codepage is copied, and this happens after the HTML body has
                // already been written above.
                if (0 < p_EmailItemObj.InternetCodepage)
                    p_RDOMailObj.InternetCodepage = p_EmailItemObj.InternetCodepage;
                // In every case the target ends up with the class IPM.Note. A source class of
                // exactly IPM.Note is copied, and any other value, such as IPM.Note.SMIME or a
                // missing class, is replaced by IPM.Note.
                if (false == string.IsNullOrEmpty(p_EmailItemObj.MessageClass) &&
                    ("IPM.Note" == p_EmailItemObj.MessageClass))
                    p_RDOMailObj.MessageClass = p_EmailItemObj.MessageClass;
                else
                    p_RDOMailObj.MessageClass = "IPM.Note";
                if (false == string.IsNullOrEmpty(p_EmailItemObj.Mileage))
                    p_RDOMailObj.Mileage = p_EmailItemObj.Mileage;
                if (p_EmailItemObj.NoAging)
                    p_RDOMailObj.NoAging = p_EmailItemObj.NoAging;
                if (p_EmailItemObj.OriginatorDeliveryReportRequested)
                    p_RDOMailObj.OriginatorDeliveryReportRequested = p_EmailItemObj.OriginatorDeliveryReportRequested;
                if (p_EmailItemObj.ReadReceiptRequested)
                    p_RDOMailObj.ReadReceiptRequested = p_EmailItemObj.ReadReceiptRequested;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.ReceivedByName))
                    p_RDOMailObj.ReceivedByName = p_EmailItemObj.ReceivedByName;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.ReceivedOnBehalfOfName))
                    p_RDOMailObj.ReceivedOnBehalfOfName = p_EmailItemObj.ReceivedOnBehalfOfName;
                // A source time equal to midnight on 1/1/4500, parsed with the invariant culture,
                // is not copied; any other value is. The same test guards ReminderTime and SentOn
                // below.
                if (DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture) != p_EmailItemObj.ReceivedDateTime)
                    p_RDOMailObj.ReceivedTime = p_EmailItemObj.ReceivedDateTime;
                if (p_EmailItemObj.RecipientReassignmentProhibited)
                    p_RDOMailObj.RecipientReassignmentProhibited = p_EmailItemObj.RecipientReassignmentProhibited;
                if (p_EmailItemObj.ReminderOverrideDefault)
                    p_RDOMailObj.ReminderOverrideDefault = p_EmailItemObj.ReminderOverrideDefault;
                if (p_EmailItemObj.ReminderPlaySound)
                    p_RDOMailObj.ReminderPlaySound = p_EmailItemObj.ReminderPlaySound;
                // ReminderSet is always written, so unlike the other flags a false source clears
                // it on the target.
                if (p_EmailItemObj.ReminderSet)
                    p_RDOMailObj.ReminderSet = true;
                else
                    p_RDOMailObj.ReminderSet = false;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.ReminderSoundFile))
                    p_RDOMailObj.ReminderSoundFile = p_EmailItemObj.ReminderSoundFile;
                if (DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture) != p_EmailItemObj.ReminderTime)
                    p_RDOMailObj.ReminderTime = p_EmailItemObj.ReminderTime;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.RTFBody))
                    p_RDOMailObj.RTFBody = p_EmailItemObj.RTFBody;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SenderEmailAddress))
                    p_RDOMailObj.SenderEmailAddress = p_EmailItemObj.SenderEmailAddress;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SenderEmailType))
                    p_RDOMailObj.SenderEmailType = p_EmailItemObj.SenderEmailType;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SenderEntryID))
                    p_RDOMailObj.SenderEntryID = p_EmailItemObj.SenderEntryID;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SenderName))
                    p_RDOMailObj.SenderName = p_EmailItemObj.SenderName;
                // Sensitivity values 0 to 3 are copied; anything else is dropped.
                if (0 <= p_EmailItemObj.Sensitivity && 4 > p_EmailItemObj.Sensitivity)
                    p_RDOMailObj.Sensitivity = p_EmailItemObj.Sensitivity;
                // A mail that is not a draft is marked as sent; for a draft, Sent keeps whatever
                // value the target already has.
                if (false == p_bIsDraft)
                    p_RDOMailObj.Sent = true;
                if (DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture) != p_EmailItemObj.SentOn)
                    p_RDOMailObj.SentOn = p_EmailItemObj.SentOn;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SentOnBehalfOfEmailAddress))
                    p_RDOMailObj.SentOnBehalfOfEmailAddress = p_EmailItemObj.SentOnBehalfOfEmailAddress;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SentOnBehalfOfEmailType))
                    p_RDOMailObj.SentOnBehalfOfEmailType = p_EmailItemObj.SentOnBehalfOfEmailType;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SentOnBehalfOfEntryID))
                    p_RDOMailObj.SentOnBehalfOfEntryID = p_EmailItemObj.SentOnBehalfOfEntryID;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.SentOnBehalfOfName))
                    p_RDOMailObj.SentOnBehalfOfName = p_EmailItemObj.SentOnBehalfOfName;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.Subject))
                    p_RDOMailObj.Subject = p_EmailItemObj.Subject;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.To))
                    p_RDOMailObj.To = p_EmailItemObj.To;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.VotingOptions))
                    p_RDOMailObj.VotingOptions = p_EmailItemObj.VotingOptions;
                if (false == string.IsNullOrEmpty(p_EmailItemObj.VotingResponse))
                    p_RDOMailObj.VotingResponse = p_EmailItemObj.VotingResponse;

                //  MAPI Properties
                try
                {
                    // Each extra property below sits in its own try with an empty catch. A value
                    // the store rejects is dropped silently, and the remaining properties are
                    // still tried. Some are addressed by named-property URL and others by numeric
                    // tag.
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.Contacts))
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F",
                            p_EmailItemObj.Contacts);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.InetAcctID))
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8581001F",
                            p_EmailItemObj.InetAcctID);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.InetAcctName))
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8580001F",
                            p_EmailItemObj.InetAcctName);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.RemoteEID))
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062014-0000-0000-C000-000000000046}/8F010102",
                            p_EmailItemObj.RemoteEID);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    // The X-Mailer value is stored as a named string property called x-mailer, not
                    // under a numeric tag.
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.XMailer))
                        p_RDOMailObj.set_Fields("http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/x-mailer",
                            p_EmailItemObj.XMailer);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    // NextSendAcct and PrimarySentAcct go to the numeric tags 0xe29001f and
                    // 0xe28001f. Their catch blocks take no exception variable but behave the same
                    // way.
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.NextSendAcct))
                        p_RDOMailObj.set_Fields(0xe29001f,
                            p_EmailItemObj.NextSendAcct);
                }
                catch
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.PrimarySentAcct))
                        p_RDOMailObj.set_Fields(0xe28001f,
                            p_EmailItemObj.PrimarySentAcct);
                }
                catch
                {
                }
                try
                {
                    // The full transport header text is stored under tag 0x7D001F, and only when
                    // it is non-empty.
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.TransportMessageHeader))
                        p_RDOMailObj.set_Fields(0x7D001F,
                            p_EmailItemObj.TransportMessageHeader);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.InternetMessageID))
                        p_RDOMailObj.set_Fields(0x1035001f,
                            p_EmailItemObj.InternetMessageID);
                }
                catch (Exception objEx)
                {
                }
                try
                {
                    if (false == string.IsNullOrEmpty(p_EmailItemObj.ListUnsubscribe))
                        p_RDOMailObj.set_Fields(0x1045001f,
                            p_EmailItemObj.ListUnsubscribe);
                }
                catch (Exception objEx)
                {
                }
                // Reached even if attachments or swallowed properties above failed, so true means
                // the copy ran to the end, not that every value was written.
                return true;
            }
            catch (Exception objEx)
            {
                // An exception that escapes the inner blocks ends the copy here. Properties
                // already set on the target stay set, and the method reports false.
                m_objLogFile.LogInformation(objEx.Message);
                m_objLogFile.LogInformation(objEx.StackTrace);
                return false;
            }
        }
    }
}
