/*
 * Copies a TaskItem onto a Redemption RDOTaskItem supplied by the caller, one property at a time.
 * Most values are copied only when the source holds a value that counts as set: true, positive,
 * non-empty, inside a range, or different from a sentinel date. Source values that count as unset
 * leave whatever the target already holds. Attachments are added, filled in, saved and released
 * one by one, and embedded messages are handed to MapToRDOEmbeddedAttachmentObject. Properties
 * without a typed accessor are written through set_Fields by tag or by named-property string. The
 * task itself is never saved here, so the caller must save rdoTaskObj afterwards.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Redemption;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Converts a Generic task Item to RDOTask Item.
        /// </summary>
        /// <param name="taskItem">Task Item as GenericTaskitem.</param>
        /// <param name="rdoTaskObj">Task Item as RDOTaskObj.</param>
        /// <returns>true</returns>
        public bool TaskItemToRDOTask(TaskItem taskItem, ref RDOTaskItem rdoTaskObj)
        {
            #region Conversion

            // An exception that no inner block catches lands in the outer catch and skips every
            // property after the failing one. Assignments made before it stay on rdoTaskObj.
            try
            {
                #region Reserved4

                // Like most numeric blocks below, zero or a negative value counts as unset and
                // leaves the target's value as it is.
                if (taskItem._Reserved4 > 0)
                    rdoTaskObj._Reserved4 = taskItem._Reserved4;

                #endregion
                #region ActualWork
                // For example, an ActualWork of 0 is not written, so a target that already holds
                // 120 keeps 120.
                if (taskItem.ActualWork > 0)
                    rdoTaskObj.ActualWork = taskItem.ActualWork;

                #endregion
                #region AlternateRecipientAllowed
                // Booleans are copied only when true, so a false source never clears a true value
                // that is already on the target.
                if (taskItem.AlternateRecipientAllowed)
                    rdoTaskObj.AlternateRecipientAllowed = taskItem.AlternateRecipientAllowed;

                #endregion
                #region Attachments
                // A null or empty collection skips the whole block, including the content-ID check
                // after the loop.
                if (taskItem.Attachments != null && taskItem.Attachments.Count > 0)
                {
                    // Shared across iterations and reset to null in the finally block, so each
                    // pass starts holding no attachment.
                    RDOAttachment loAttachmentInRDOTaskObj = null;
                    bool foundAttach = false;
                    // Counts the attachments whose content ID counts as referenced: it appears in
                    // HTMLBody, or HTMLBody is null. After the loop it is compared with the total
                    // attachment count.
                    int noOfContentID = 0;
                    foreach (Attachment taskAttachment in taskItem.Attachments)
                    {
                        try
                        {
                            // A non-embedded attachment without data is skipped, but it still
                            // counts in Attachments.Count. That keeps the check after the loop
                            // from matching.
                            if (!taskAttachment.IsEmbeded && null == taskAttachment.AsArray)
                            {
                                continue;
                            }
                            // Embedded messages are delegated entirely, and none of the property
                            // copying below applies to them.
                            if (taskAttachment.IsEmbeded && null != taskAttachment.EmbeddedMessage)
                            {
                                string embeddedAttachmentName = "torteza.sysmessagingitems.task";
                                // The helper takes the parent as an object by ref, so the task is
                                // passed through a local of that type. The helper may also set the
                                // attachment variable, which the finally block then releases.
                                object rdoEmbeddedObj = rdoTaskObj;
                                MapToRDOEmbeddedAttachmentObject(embeddedAttachmentName, ref rdoEmbeddedObj, ref loAttachmentInRDOTaskObj, taskAttachment);
                                // The finally block still runs after continue, so the attachment
                                // reference is released on this path too.
                                continue;
                            }
                            // Adding attachments to RDO Attchments
                            loAttachmentInRDOTaskObj = rdoTaskObj.Attachments.Add(
                            taskAttachment.AsArray, taskAttachment.Type, taskAttachment.Position, taskAttachment.DisplayName);
                            foundAttach = false;
                            // Add already received the display name. It is written again only when
                            // non-empty, so an empty name never overwrites what Add produced.
                            if (!string.IsNullOrEmpty(taskAttachment.DisplayName))
                                loAttachmentInRDOTaskObj.DisplayName = taskAttachment.DisplayName;
                            if (!string.IsNullOrEmpty(taskAttachment.FileName))
                                loAttachmentInRDOTaskObj.FileName = taskAttachment.FileName;
                            if (!string.IsNullOrEmpty(taskAttachment.PathName))
                                loAttachmentInRDOTaskObj.PathName = taskAttachment.PathName;
                            // The position is likewise written again only when it is positive.
                            if (taskAttachment.Position > 0)
                                loAttachmentInRDOTaskObj.Position = taskAttachment.Position;
                            if (!string.IsNullOrEmpty(taskAttachment.ContentID))
                            {
                                // The content ID is written by raw property tag as soon as it is
                                // present, whether or not it is counted below.
                                loAttachmentInRDOTaskObj.set_Fields(0x3712001E, taskAttachment.ContentID);
                                // With HTMLBody null, every attachment that has a content ID
                                // counts. With an HTMLBody containing cid:a1, an attachment with
                                // ContentID a1 counts and one with b2 does not. Any substring
                                // match counts, and an empty HTMLBody matches no ID.
                                if (taskItem.HTMLBody == null || (taskItem.HTMLBody != null && taskItem.HTMLBody.IndexOf(taskAttachment.ContentID) != -1))
                                {
                                    foundAttach = true;
                                    noOfContentID++;
                                }
                            }

                            // Hidden is only ever set to true, never explicitly cleared.
                            if (taskAttachment.Hidden)
                                loAttachmentInRDOTaskObj.Hidden = taskAttachment.Hidden;
                            // Each attachment is saved as soon as it is filled in, before the next
                            // one is processed.
                            loAttachmentInRDOTaskObj.Save();
                        }
                        catch (Exception e)
                        {
                            // A failure on one attachment is logged and the loop moves on. That
                            // attachment may already have been added but not saved, and it is not
                            // counted toward noOfContentID.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(e.Message);
                            m_objLogFile.LogInformation(e.StackTrace);
                            continue;
                        }
                        finally
                        {
                            // IsComObject guards ReleaseComObject, which throws for objects that
                            // are not COM wrappers.
                            if (loAttachmentInRDOTaskObj != null)
                                if (Marshal.IsComObject(loAttachmentInRDOTaskObj)) Marshal.ReleaseComObject(loAttachmentInRDOTaskObj);
                            // Nulling the variable keeps a released wrapper from being used or
                            // released again on the next iteration.
                            loAttachmentInRDOTaskObj = null;
                        }
                    }
                    try
                    {
                        // Example: three attachments whose content IDs are all found in HTMLBody
                        // give 3 == 3, so the named boolean is set to true. If one is embedded,
                        // skipped or failed, 2 != 3 and nothing is written.
                        if (noOfContentID == taskItem.Attachments.Count)
                            rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8514000B", true);
                    }
                    catch (Exception exp)
                    {
                        // This failure is logged but does not stop the remaining properties from
                        // being copied.
                        m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                    }
                }

                #endregion
                #region AutoForwarded
                if (taskItem.AutoForwarded)
                    rdoTaskObj.AutoForwarded = taskItem.AutoForwarded;
                #endregion
                #region BCC
                if (!string.IsNullOrEmpty(taskItem.BCC))
                    rdoTaskObj.BCC = taskItem.BCC;
                #endregion
                #region BillingInformation
                if (!string.IsNullOrEmpty(taskItem.BillingInformation))
                    rdoTaskObj.BillingInformation = taskItem.BillingInformation;
                #endregion
                #region Body
                if (!string.IsNullOrEmpty(taskItem.Body))
                    rdoTaskObj.Body = taskItem.Body;
                #endregion
                #region BodyFormat
                // Only 1, 2 and 3 are copied. A value of 0, a negative, or 4 and above leaves the
                // target's body format unchanged.
                if (taskItem.BodyFormat > 0 && taskItem.BodyFormat < 4)
                    rdoTaskObj.BodyFormat = taskItem.BodyFormat;
                #endregion
                #region CardData
                if (!string.IsNullOrEmpty(taskItem.CardData))
                    rdoTaskObj.CardData = taskItem.CardData;
                #endregion
                #region Categories
                if (!string.IsNullOrEmpty(taskItem.Categories))
                    rdoTaskObj.Categories = taskItem.Categories;
                #endregion
                #region CC
                if (!string.IsNullOrEmpty(taskItem.CC))
                    rdoTaskObj.CC = taskItem.CC;
                #endregion
                #region Companies
                if (!string.IsNullOrEmpty(taskItem.Companies))
                    rdoTaskObj.Companies = taskItem.Companies;
                #endregion
                #region Complete
                if (taskItem.Complete)
                    rdoTaskObj.Complete = taskItem.Complete;
                #endregion
                #region ConversationTopic
                if (!string.IsNullOrEmpty(taskItem.ConversationTopic))
                    rdoTaskObj.ConversationTopic = taskItem.ConversationTopic;
                #endregion
                #region DateCompleted
                // A source date equal to the parsed sentinel means no date and is not copied.
                // Parsing with the invariant culture keeps the comparison independent of the
                // machine's date format. Every date block below uses the same test.
                if (taskItem.DateCompleted != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.DateCompleted = taskItem.DateCompleted;
                #endregion
                #region DeferredDeliveryTime
                if (taskItem.DeferredDeliveryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.DeferredDeliveryTime = taskItem.DeferredDeliveryTime;
                #endregion
                #region DeleteAfterSubmit
                if (taskItem.DeleteAfterSubmit)
                    rdoTaskObj.DeleteAfterSubmit = taskItem.DeleteAfterSubmit;
                #endregion
                #region DownloadPictures
                if (taskItem.DownloadPictures)
                    rdoTaskObj.DownloadPictures = taskItem.DownloadPictures;
                #endregion
                #region ExpiryTime
                if (taskItem.ExpiryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.ExpiryTime = taskItem.ExpiryTime;
                #endregion
                #region FlagDueBy
                if (taskItem.FlagDueBy != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.FlagDueBy = taskItem.FlagDueBy;
                #endregion
                #region FlagIcon
                // Only 1 through 6 are copied, so 0 leaves the flag icon as it is.
                if (taskItem.FlagIcon > 0 && taskItem.FlagIcon <= 6)
                    rdoTaskObj.FlagIcon = taskItem.FlagIcon;
                #endregion
                #region FlagRequest
                if (!string.IsNullOrEmpty(taskItem.FlagRequest))
                    rdoTaskObj.FlagRequest = taskItem.FlagRequest;
                #endregion
                #region FlagStatus
                // FlagStatus of zero or below is not written.
                if (taskItem.FlagStatus > 0)
                    rdoTaskObj.FlagStatus = taskItem.FlagStatus;
                #endregion
                #region HidePaperClip
                if (taskItem.HidePaperClip)
                    rdoTaskObj.HidePaperClip = taskItem.HidePaperClip;
                #endregion
                #region HTMLBody
                // HTMLBody here is the same value that the attachment loop above searched for
                // content IDs.
                if (!string.IsNullOrEmpty(taskItem.HTMLBody))
                    rdoTaskObj.HTMLBody = taskItem.HTMLBody;
                #endregion
                #region Importance
                // The range is 0 to 2 inclusive. Unlike most numeric fields here, zero is copied.
                if (taskItem.Importance >= 0 && taskItem.Importance <= 2)
                    rdoTaskObj.Importance = taskItem.Importance;
                #endregion
                #region InternetCodepage
                // A codepage of 0 is not written, so the target keeps its own.
                if (taskItem.InternetCodepage > 0)
                    rdoTaskObj.InternetCodepage = taskItem.InternetCodepage;
                #endregion
                #region MessageClass
                // The target always ends with the message class IPM.Task. The source value is kept
                // only when it equals that exact string under a case-sensitive comparison. Any
                // other class, including a longer one that starts with it, is replaced.
                if (!string.IsNullOrEmpty(taskItem.MessageClass) && "IPM.Task" == taskItem.MessageClass)
                    rdoTaskObj.MessageClass = taskItem.MessageClass;
                else
                    rdoTaskObj.MessageClass = "IPM.Task";
                #endregion
                #region Mileage
                if (!string.IsNullOrEmpty(taskItem.Mileage))
                    rdoTaskObj.Mileage = taskItem.Mileage;
                #endregion
                #region NoAging
                if (taskItem.NoAging)
                    rdoTaskObj.NoAging = taskItem.NoAging;
                #endregion
                #region Ordinal
                // Ordinal of zero or below is not written.
                if (taskItem.Ordinal > 0)
                    rdoTaskObj.Ordinal = taskItem.Ordinal;
                #endregion
                #region OriginatorDeliveryReportRequested
                if (taskItem.OriginatorDeliveryReportRequested)
                    rdoTaskObj.OriginatorDeliveryReportRequested = taskItem.OriginatorDeliveryReportRequested;
                #endregion
                #region Owner
                if (!string.IsNullOrEmpty(taskItem.Owner))
                    rdoTaskObj.Owner = taskItem.Owner;
                #endregion
                #region PercentComplete
                // Only 1 to 100 are copied. A source of 0 is not written, so a target that already
                // holds 50 keeps 50.
                if (taskItem.PercentComplete > 0 && taskItem.PercentComplete <= 100)
                    rdoTaskObj.PercentComplete = taskItem.PercentComplete;
                #endregion
                #region ReadReceiptRequested
                if (taskItem.ReadReceiptRequested)
                    rdoTaskObj.ReadReceiptRequested = taskItem.ReadReceiptRequested;
                #endregion
                #region ReceivedByName
                if (!string.IsNullOrEmpty(taskItem.ReceivedByName))
                    rdoTaskObj.ReceivedByName = taskItem.ReceivedByName;
                #endregion
                #region ReceivedOnBehalfOfEntryID
                if (!string.IsNullOrEmpty(taskItem.ReceivedOnBehalfOfEntryID))
                    rdoTaskObj.ReceivedOnBehalfOfEntryID = taskItem.ReceivedOnBehalfOfEntryID;
                #endregion
                #region ReceivedOnBehalfOfName
                if (!string.IsNullOrEmpty(taskItem.ReceivedOnBehalfOfName))
                    rdoTaskObj.ReceivedOnBehalfOfName = taskItem.ReceivedOnBehalfOfName;
                #endregion
                #region ReceivedTime
                // ReceivedTime follows the same sentinel-date rule as the other dates.
                if (taskItem.ReceivedTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.ReceivedTime = taskItem.ReceivedTime;
                #endregion
                #region RecipientReassignmentProhibited
                if (taskItem.RecipientReassignmentProhibited)
                    rdoTaskObj.RecipientReassignmentProhibited = taskItem.RecipientReassignmentProhibited;
                #endregion
                #region ReminderOverrideDefault
                if (taskItem.ReminderOverrideDefault)
                    rdoTaskObj.ReminderOverrideDefault = taskItem.ReminderOverrideDefault;
                #endregion
                #region ReminderPlaySound
                if (taskItem.ReminderPlaySound)
                    rdoTaskObj.ReminderPlaySound = taskItem.ReminderPlaySound;
                #endregion
                #region ReminderSet
                // Unlike the other booleans, ReminderSet is written in both cases, so a false
                // source clears a reminder flag that is already on the target.
                if (taskItem.ReminderSet)
                    rdoTaskObj.ReminderSet = true;
                else
                    rdoTaskObj.ReminderSet = false;
                #endregion
                #region ReminderSoundFile
                if (!string.IsNullOrEmpty(taskItem.ReminderSoundFile))
                    rdoTaskObj.ReminderSoundFile = taskItem.ReminderSoundFile;
                #endregion
                #region ReminderTime
                // ReminderTime is assigned after ReminderSet has been written either way.
                if (taskItem.ReminderTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.ReminderTime = taskItem.ReminderTime;
                #endregion
                #region Role
                if (!string.IsNullOrEmpty(taskItem.Role))
                    rdoTaskObj.Role = taskItem.Role;
                #endregion
                #region RTFBody
                if (!string.IsNullOrEmpty(taskItem.RTFBody))
                    rdoTaskObj.RTFBody = taskItem.RTFBody;
                #endregion
                #region SchedulePlusPriority
                if (!string.IsNullOrEmpty(taskItem.SchedulePlusPriority))
                    rdoTaskObj.SchedulePlusPriority = taskItem.SchedulePlusPriority;
                #endregion
                #region SenderEmailAddress
                if (!string.IsNullOrEmpty(taskItem.SenderEmailAddress))
                    rdoTaskObj.SenderEmailAddress = taskItem.SenderEmailAddress;
                #endregion
                #region SenderEmailType
                if (!string.IsNullOrEmpty(taskItem.SenderEmailType))
                    rdoTaskObj.SenderEmailType = taskItem.SenderEmailType;
                #endregion
                #region SenderEntryID
                if (!string.IsNullOrEmpty(taskItem.SenderEntryID))
                    rdoTaskObj.SenderEntryID = taskItem.SenderEntryID;
                #endregion
                #region SenderName
                if (!string.IsNullOrEmpty(taskItem.SenderName))
                    rdoTaskObj.SenderName = taskItem.SenderName;
                #endregion
                #region Sensitivity
                // Only 0 to 3 inclusive are copied. Any other value leaves the target's
                // sensitivity unchanged.
                if (taskItem.Sensitivity >= 0 && taskItem.Sensitivity < 4)
                    rdoTaskObj.Sensitivity = taskItem.Sensitivity;
                #endregion
                #region SentOn
                // SentOn is skipped when it equals the sentinel, like the other dates.
                if (taskItem.SentOn != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.SentOn = taskItem.SentOn;
                #endregion
                #region SentOnBehalfOfEmailAddress
                if (!string.IsNullOrEmpty(taskItem.SentOnBehalfOfEmailAddress))
                    rdoTaskObj.SentOnBehalfOfEmailAddress = taskItem.SentOnBehalfOfEmailAddress;
                #endregion
                #region SentOnBehalfOfEmailType
                if (!string.IsNullOrEmpty(taskItem.SentOnBehalfOfEmailType))
                    rdoTaskObj.SentOnBehalfOfEmailType = taskItem.SentOnBehalfOfEmailType;
                #endregion
                #region SentOnBehalfOfEntryID
                if (!string.IsNullOrEmpty(taskItem.SentOnBehalfOfEntryID))
                    rdoTaskObj.SentOnBehalfOfEntryID = taskItem.SentOnBehalfOfEntryID;
                #endregion
                #region SentOnBehalfOfName
                if (!string.IsNullOrEmpty(taskItem.SentOnBehalfOfName))
                    rdoTaskObj.SentOnBehalfOfName = taskItem.SentOnBehalfOfName;
                #endregion
                #region StartDate
                if (taskItem.StartDate != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.StartDate = taskItem.StartDate;
                #endregion
                #region DueDate
                if (taskItem.DueDate != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoTaskObj.DueDate = taskItem.DueDate;
                #endregion
                #region Status
                // Status of zero or below is not written.
                if (taskItem.Status > 0)
                    rdoTaskObj.Status = taskItem.Status;
                #endregion
                #region StatusOnCompletionRecipients
                if (!string.IsNullOrEmpty(taskItem.StatusOnCompletionRecipients))
                    rdoTaskObj.StatusOnCompletionRecipients = taskItem.StatusOnCompletionRecipients;
                #endregion
                #region StatusUpdateRecipients
                if (!string.IsNullOrEmpty(taskItem.StatusUpdateRecipients))
                    rdoTaskObj.StatusUpdateRecipients = taskItem.StatusUpdateRecipients;
                #endregion
                #region Subject
                if (!string.IsNullOrEmpty(taskItem.Subject))
                    rdoTaskObj.Subject = taskItem.Subject;
                #endregion
                #region TeamTask
                if (taskItem.TeamTask)
                    rdoTaskObj.TeamTask = taskItem.TeamTask;
                #endregion
                #region To
                if (!string.IsNullOrEmpty(taskItem.To))
                    rdoTaskObj.To = taskItem.To;
                #endregion
                #region TotalWork
                // TotalWork of zero or below is not written.
                if (taskItem.TotalWork > 0)
                    rdoTaskObj.TotalWork = taskItem.TotalWork;
                #endregion
                #region VotingOptions
                if (!string.IsNullOrEmpty(taskItem.VotingOptions))
                    rdoTaskObj.VotingOptions = taskItem.VotingOptions;
                #endregion
                #region VotingResponse
                if (!string.IsNullOrEmpty(taskItem.VotingResponse))
                    rdoTaskObj.VotingResponse = taskItem.VotingResponse;
                #endregion

                #region Flags
                // Written unconditionally, with no zero or range check, and outside any inner try.
                // A failure here therefore reaches the outer catch and skips all the named
                // properties below.
                rdoTaskObj.set_Fields(0xE070003, (long)taskItem.Flags);
                #endregion

                #region UserDefinedProperties

                #region TaskAccepted
                // Each named property is set in its own try block with the exception logged, so
                // one failing property does not prevent the others from being written.
                try
                {
                    // Only true is written, so after this method the property is either absent or
                    // true, never explicitly false.
                    if (taskItem.TaskAccepted)
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/8108000B", taskItem.TaskAccepted);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region TaskResetReminder
                try
                {
                    // Same pattern: the named boolean is written only when the source is true.
                    if (taskItem.TaskResetReminder)
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/8107000B", taskItem.TaskResetReminder);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region TaskDeadOccur
                try
                {
                    // Same pattern: the named boolean is written only when the source is true.
                    if (taskItem.TaskDeadOccur)
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/8109000B", taskItem.TaskDeadOccur);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region TaskHistory
                try
                {
                    // Written only when positive. Zero and negatives leave the property absent.
                    if (taskItem.TaskHistory > 0)
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/811A0003", taskItem.TaskHistory);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region Recurrence
                try
                {
                    // The source string is passed to set_Fields as is, and empty or null skips it.
                    if (!string.IsNullOrEmpty(taskItem.Recurrence))
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/81160102", taskItem.Recurrence);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region TaskFCreator
                try
                {
                    // Same pattern: the named boolean is written only when the source is true.
                    if (taskItem.TaskFCreator)
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/811E000B", taskItem.TaskFCreator);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion
                #region Contacts
                try
                {
                    // The string is passed to set_Fields as is, and empty or null skips it.
                    if (!string.IsNullOrEmpty(taskItem.Contacts))
                        rdoTaskObj.set_Fields("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F", taskItem.Contacts);
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "TaskItemToRDOTask", exp);
                }
                #endregion

                #endregion
            }
            catch (Exception e)
            {
                // Only the message and stack trace are logged here, without the class and method
                // names that the inner catches pass to LogError.
                m_objLogFile.LogInformation(e.Message);
                m_objLogFile.LogInformation(e.StackTrace);
            }
            #endregion
            // This line is reached on every path, including after a logged exception. Callers
            // therefore cannot tell a partial conversion from a complete one by the result, only
            // from the log.
            return true;
        }
    }
}
