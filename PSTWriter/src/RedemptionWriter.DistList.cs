/*
 * Copies one distribution-list item from the in-memory message model into a PST folder through
 * Redemption RDO objects. SaveDistListToPST casts the generic item to DistListItem, obtains the
 * target folder through CreateFolderIfNotPresent and adds a new distribution-list item there. It
 * then copies attachments, scalar properties, members and a few raw MAPI fields, and saves the
 * item once at the end. Most properties are copied only when the source holds a usable value, so
 * the new item otherwise keeps its own default. Errors are written to the class's shared
 * m_objLogFile rather than passed to the caller.
 */
using System;
using Logger;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Returns false only for a null item. Every other path that reaches the end returns true,
        /// including one where an exception was caught and logged, so callers cannot use the result
        /// to tell whether the item was saved.
        /// </summary>
        public bool SaveDistListToPST(GenericMessageItem p_DistListItem, string p_strFolderPath)
        {
            if(p_DistListItem == null)
            {
                return false;
            }
            // This cast sits outside the try block, so a GenericMessageItem that is not a
            // DistListItem throws InvalidCastException to the caller instead of being logged.
            DistListItem objDistListItem = (DistListItem)p_DistListItem;
            // Declared before the try so they exist across the whole block; each stays null until
            // its step succeeds.
            Redemption.RDODistListItem oRDODistList = null;
            Redemption.RDOFolder oRDOFolder = null;
            try
            {
                // The folder path resolves to the RDO folder that the new item is created in, and
                // Items.Add with olDistributionListItem gives an empty distribution list to fill.
                oRDOFolder = CreateFolderIfNotPresent(p_strFolderPath);
                oRDODistList = (Redemption.RDODistListItem)
                          oRDOFolder.Items.Add
                           (Redemption.rdoItemType.olDistributionListItem);
                //Add Reserved4
                if (objDistListItem._Reserved4 > 0)
                    oRDODistList._Reserved4 = objDistListItem._Reserved4;
                // Boolean fields are copied only when true, so a false source value leaves
                // whatever the new item already holds; ReminderSet further down is the one flag
                // written both ways.
                if (objDistListItem.AlternateRecipientAllowed)
                    oRDODistList.AlternateRecipientAllowed = objDistListItem.AlternateRecipientAllowed;
                #region Attachments
                // A null or empty attachment list skips the whole region.
                if (objDistListItem.Attachments != null && objDistListItem.Attachments.Count > 0)
                {
                    Redemption.RDOAttachment oAttch;
                    foreach (Attachment attch in objDistListItem.Attachments)
                    {

                        // Each attachment has its own try, so one bad attachment is logged and
                        // skipped while the rest of the list and the item itself are still
                        // written.
                        try
                        {
                            // The raw bytes, type, position and display name go straight into Add;
                            // the checks below then overwrite only the fields that have a value.
                            oAttch = (Redemption.RDOAttachment)
                              oRDODistList.Attachments.Add(attch.AsArray, attch.Type,
                              attch.Position, attch.DisplayName);
                            if (!String.IsNullOrEmpty(attch.DisplayName))
                                oAttch.DisplayName = attch.DisplayName;
                            if (!String.IsNullOrEmpty(attch.FileName))
                                oAttch.FileName = attch.FileName;
                            if (attch.Hidden)
                                oAttch.Hidden = attch.Hidden;

                            if (!String.IsNullOrEmpty(attch.PathName))
                                oAttch.PathName = attch.PathName;
                            // Position 0 is treated as unset and not written again.
                            if (attch.Position > 0)
                                oAttch.Position = attch.Position;
                            // The low four hex digits of each MAPI tag give its property type:
                            // 001E is a string, 000B a boolean and 0003 a 32-bit integer, which
                            // matches the value passed with each call.
                            if (!String.IsNullOrEmpty(attch.ContentID))
                                oAttch.set_Fields(0x3712001E /* PR_ATTACH_CONTENT_ID */, attch.ContentID);
                            if (attch.AttachmentContactPhoto)
                                oAttch.set_Fields(0x7FFF000B /* PR_ATTACHMENT_CONTACTPHOTO */, attch.AttachmentContactPhoto);
                            // The link id is written only together with the contact-photo flag; 0
                            // passes the check because the test is >= 0, so only negative ids are
                            // dropped.
                            if (attch.AttachmentContactPhoto && attch.AttachmentLinkID >= 0)
                                oAttch.set_Fields(0x7FFA0003 /* PR_ATTACHMENT_LINKID */, attch.AttachmentLinkID);

                            // Each attachment is saved on its own before the loop moves on to the
                            // next one.
                            oAttch.Save();

                        }
                        catch (Exception exObj)
                        {
                            // The fixed marker line identifies this log entry as an attachment
                            // failure, unlike the outer handler, which logs only the message and
                            // the stack trace.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(exObj.Message);
                            m_objLogFile.LogInformation(exObj.StackTrace);
                            continue;
                        }
                    }
                }
                #endregion
                if (objDistListItem.AutoForwarded)
                    oRDODistList.AutoForwarded = objDistListItem.AutoForwarded;
                if (!String.IsNullOrEmpty(objDistListItem.BCC))
                    oRDODistList.BCC = objDistListItem.BCC;
                if (!String.IsNullOrEmpty(objDistListItem.BillingInformation))
                    oRDODistList.BillingInformation = objDistListItem.BillingInformation;
                if (!String.IsNullOrEmpty(objDistListItem.Body))
                    oRDODistList.Body = objDistListItem.Body;
                // Only 1, 2 or 3 are copied; for example 0 or 4 fails the range check and the item
                // keeps its default body format.
                if (objDistListItem.BodyFormat > 0 && objDistListItem.BodyFormat < 4)
                    oRDODistList.BodyFormat = objDistListItem.BodyFormat;
                if (!String.IsNullOrEmpty(objDistListItem.Categories))
                    oRDODistList.Categories = objDistListItem.Categories;
                if (!String.IsNullOrEmpty(objDistListItem.CC))
                    oRDODistList.CC = objDistListItem.CC;
                if (objDistListItem.CheckSum > 0)
                    oRDODistList.CheckSum = objDistListItem.CheckSum;
                if (!String.IsNullOrEmpty(objDistListItem.Companies))
                    oRDODistList.Companies = objDistListItem.Companies;
                if (!String.IsNullOrEmpty(objDistListItem.ConversationTopic))
                    oRDODistList.ConversationTopic = objDistListItem.ConversationTopic;
                // 1/1/4500 is treated as "no date" for every date property, so only real dates are
                // copied and the archive keeps its own default otherwise. The sentinel is parsed
                // with the invariant culture, so the same parse succeeds under any culture the
                // tool runs in.
                if (objDistListItem.DeferredDeliveryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.DeferredDeliveryTime = objDistListItem.DeferredDeliveryTime;
                if (objDistListItem.DeleteAfterSubmit)
                    oRDODistList.DeleteAfterSubmit = objDistListItem.DeleteAfterSubmit;
                if (!String.IsNullOrEmpty(objDistListItem.DLName))
                    oRDODistList.DLName = objDistListItem.DLName;
                if (objDistListItem.DownloadPictures)
                    oRDODistList.DownloadPictures = objDistListItem.DownloadPictures;
                if (objDistListItem.ExpiryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.ExpiryTime = objDistListItem.ExpiryTime;
                if (objDistListItem.FlagDueBy != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.FlagDueBy = objDistListItem.FlagDueBy;
                // Values 1 through 6 are accepted; 0 and anything above 6 are skipped.
                if (objDistListItem.FlagIcon > 0 && objDistListItem.FlagIcon <= 6)
                    oRDODistList.FlagIcon = objDistListItem.FlagIcon;
                if (!String.IsNullOrEmpty(objDistListItem.FlagRequest))
                    oRDODistList.FlagRequest = objDistListItem.FlagRequest;
                // Any positive flag status is copied, with no upper bound checked.
                if (objDistListItem.FlagStatus > 0)
                    oRDODistList.FlagStatus = objDistListItem.FlagStatus;
                if (objDistListItem.HidePaperClip)
                    oRDODistList.HidePaperClip = objDistListItem.HidePaperClip;
                if (!String.IsNullOrEmpty(objDistListItem.HTMLBody))
                    oRDODistList.HTMLBody = objDistListItem.HTMLBody;
                // Unlike the ranges above, 0 is accepted here, so 0, 1 and 2 are all copied.
                if (objDistListItem.Importance >= 0 && objDistListItem.Importance <= 2)
                    oRDODistList.Importance = objDistListItem.Importance;
                if (objDistListItem.InternetCodepage > 0)
                    oRDODistList.InternetCodepage = objDistListItem.InternetCodepage;
                // Entries are added one by one with AddMemberEx in list order; nothing here
                // removes duplicates, and an empty list adds no members.
                if (objDistListItem.Members != null)
                {
                    foreach (DistListEntry dlEntry in objDistListItem.Members)
                    {
                        oRDODistList.AddMemberEx(dlEntry.Name, dlEntry.EmailID, dlEntry.Type);
                    }
                }
                if (!String.IsNullOrEmpty(objDistListItem.MessageClass))
                    oRDODistList.MessageClass = objDistListItem.MessageClass;
                if (!String.IsNullOrEmpty(objDistListItem.Mileage))
                    oRDODistList.Mileage = objDistListItem.Mileage;
                if (objDistListItem.NoAging)
                    oRDODistList.NoAging = objDistListItem.NoAging;
                if (objDistListItem.OriginatorDeliveryReportRequested)
                    oRDODistList.OriginatorDeliveryReportRequested = objDistListItem.OriginatorDeliveryReportRequested;
                if (objDistListItem.ReadReceiptRequested)
                    oRDODistList.ReadReceiptRequested = objDistListItem.ReadReceiptRequested;
                if (!String.IsNullOrEmpty(objDistListItem.ReceivedByName))
                    oRDODistList.ReceivedByName = objDistListItem.ReceivedByName;
                if (!String.IsNullOrEmpty(objDistListItem.ReceivedOnBehalfOfEntryID))
                    oRDODistList.ReceivedOnBehalfOfEntryID = objDistListItem.ReceivedOnBehalfOfEntryID;
                if (!String.IsNullOrEmpty(objDistListItem.ReceivedOnBehalfOfName))
                    oRDODistList.ReceivedOnBehalfOfName = objDistListItem.ReceivedOnBehalfOfName;
                if (objDistListItem.ReceivedTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.ReceivedTime = objDistListItem.ReceivedTime;
                if (objDistListItem.RecipientReassignmentProhibited)
                    oRDODistList.RecipientReassignmentProhibited = objDistListItem.RecipientReassignmentProhibited;
                if (objDistListItem.ReminderOverrideDefault)
                    oRDODistList.ReminderOverrideDefault = objDistListItem.ReminderOverrideDefault;
                if (objDistListItem.ReminderPlaySound)
                    oRDODistList.ReminderPlaySound = objDistListItem.ReminderPlaySound;
                // ReminderSet is always written, so a false source value explicitly clears the
                // flag rather than leaving the default.
                if (objDistListItem.ReminderSet)
                    oRDODistList.ReminderSet = true;
                else
                    oRDODistList.ReminderSet = false;
                if (!String.IsNullOrEmpty(objDistListItem.ReminderSoundFile))
                    oRDODistList.ReminderSoundFile = objDistListItem.ReminderSoundFile;
                if (objDistListItem.ReminderTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.ReminderTime = objDistListItem.ReminderTime;
                if (!String.IsNullOrEmpty(objDistListItem.RTFBody))
                    oRDODistList.RTFBody = objDistListItem.RTFBody;
                if (!String.IsNullOrEmpty(objDistListItem.SenderEmailAddress))
                    oRDODistList.SenderEmailAddress = objDistListItem.SenderEmailAddress;
                if (!String.IsNullOrEmpty(objDistListItem.SenderEmailType))
                    oRDODistList.SenderEmailType = objDistListItem.SenderEmailType;
                if (!String.IsNullOrEmpty(objDistListItem.SenderEntryID))
                    oRDODistList.SenderEntryID = objDistListItem.SenderEntryID;
                if (!String.IsNullOrEmpty(objDistListItem.SenderName))
                    oRDODistList.SenderName = objDistListItem.SenderName;
                // Sensitivity values 0 through 3 are copied; negative values or values of 4 and
                // above are skipped.
                if (objDistListItem.Sensitivity >= 0 && objDistListItem.Sensitivity < 4)
                    oRDODistList.Sensitivity = objDistListItem.Sensitivity;
                // Sent is set to true for every list written, whatever the source holds, before
                // SentOn is applied.
                oRDODistList.Sent = true;
                if (objDistListItem.SentOn != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    oRDODistList.SentOn = objDistListItem.SentOn;
                if (!String.IsNullOrEmpty(objDistListItem.SentOnBehalfOfEmailAddress))
                    oRDODistList.SentOnBehalfOfEmailAddress = objDistListItem.SentOnBehalfOfEmailAddress;
                if (!String.IsNullOrEmpty(objDistListItem.SentOnBehalfOfEmailType))
                    oRDODistList.SentOnBehalfOfEmailType = objDistListItem.SentOnBehalfOfEmailType;
                if (!String.IsNullOrEmpty(objDistListItem.SentOnBehalfOfEntryID))
                    oRDODistList.SentOnBehalfOfEntryID = objDistListItem.SentOnBehalfOfEntryID;
                if (!String.IsNullOrEmpty(objDistListItem.SentOnBehalfOfName))
                    oRDODistList.SentOnBehalfOfName = objDistListItem.SentOnBehalfOfName;
                if (!String.IsNullOrEmpty(objDistListItem.Subject))
                    oRDODistList.Subject = objDistListItem.Subject;
                if (!String.IsNullOrEmpty(objDistListItem.To))
                    oRDODistList.To = objDistListItem.To;
                if (!String.IsNullOrEmpty(objDistListItem.VotingOptions))
                    oRDODistList.VotingOptions = objDistListItem.VotingOptions;
                if (!String.IsNullOrEmpty(objDistListItem.VotingResponse))
                    oRDODistList.VotingResponse = objDistListItem.VotingResponse;
                #region Flags
                // PR_MESSAGE_FLAGS is always written, even when Flags is zero, so the source flags
                // replace whatever the new item started with.
                oRDODistList.set_Fields(0x0E070003 /* PR_MESSAGE_FLAGS */, (long)objDistListItem.Flags);
                #endregion
                #region Contacts
                // The contacts field has its own try so a failure here is only logged and Save
                // below still runs.
                try
                {
                    if (!String.IsNullOrEmpty(objDistListItem.Contacts))
                    {
                        // The named property is addressed by its property-set GUID and id string;
                        // the 101F suffix is the MAPI type for a multi-valued Unicode string.
                        oRDODistList.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F", objDistListItem.Contacts);
                    }
                }
                catch (Exception exObj)
                {
                    m_objLogFile.LogInformation(exObj.Message);
                    m_objLogFile.LogInformation(exObj.StackTrace);
                }
                #endregion
                // Commits all the properties and members set above; an exception anywhere earlier
                // in the try jumps past this call, so the item is not saved.
                oRDODistList.Save();
            }
            catch (System.Exception exObj)
            {
                m_objLogFile.LogInformation(exObj.Message);
                m_objLogFile.LogInformation(exObj.StackTrace);

            }
            // Reached after a successful save and after a logged failure alike.
            return true;

        }
    }
}
