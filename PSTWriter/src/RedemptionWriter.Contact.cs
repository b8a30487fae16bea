/*
 * Copies a contact from the source message model into a new Redemption contact item in a PST
 * folder, and checks or strips ".eml" attachments on mail items. SaveContactToPST gets or creates
 * the target folder and adds a blank contact. It copies the fields, skipping sentinel dates and
 * empty bodies, and writes non-embedded attachments as files into an "Attach" directory beside the
 * PST so they can be attached by path. It then saves the item and deletes that directory. The two
 * attachment helpers share only the logger and CLASS_NAME, log their errors instead of throwing,
 * and index from zero on the source Mail model and from one on RDOMail.
 */
using TORTEZA.SysMessagingItems;
using Redemption;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Returns false only when getting the folder, the cast, adding the item, Save or removing
        /// the staging directory throws. A failure while copying fields or attachments is logged by
        /// the inner catch and the item is still saved with whatever was set before it.
        /// </summary>
        private bool SaveContactToPST(GenericMessageItem p_messageItem, string FolderPath)
        {
            // Passed to every LogError call below so entries can be traced to this method.
            const string METHOD_NAME = "SaveContactToPST";
            RDOFolder olFolder = null;
            ContactItem pContact = null;
            RDOContactItem outlookContact = null;

            try
            {
                olFolder = this.CreateFolderIfNotPresent(FolderPath);
                // If p_messageItem is not a ContactItem, this cast throws and the outer catch
                // returns false before any item has been added to the folder.
                pContact = (ContactItem)p_messageItem;
                // The new item exists only in memory on the folder's item list until Save further
                // down persists it.
                outlookContact = (RDOContactItem)olFolder.Items.Add(rdoItemType.olContactItem);

                // Any exception in this block stops the remaining field copies and attachments but
                // does not skip Save, so a partly filled contact can still be written.
                try
                {
                    outlookContact.AlternateRecipientAllowed = pContact.AlternateRecipientAllowed;
                    // DateTime.MinValue and MaxValue are skipped here and for every other date
                    // below, so the new item keeps its own default for those fields.
                    if (pContact.Anniversary != DateTime.MinValue && pContact.Anniversary != DateTime.MaxValue)
                        outlookContact.Anniversary = pContact.Anniversary;
                    outlookContact.AssistantName = pContact.AssistantName;
                    outlookContact.AssistantTelephoneNumber = pContact.AssistantTelephoneNumber;
                    outlookContact.AutoForwarded = pContact.AutoForwarded;
                    outlookContact.BCC = pContact.BCC;
                    outlookContact.BillingInformation = pContact.BillingInformation;
                    if (pContact.Birthday != DateTime.MinValue && pContact.Birthday != DateTime.MaxValue)
                        outlookContact.Birthday = pContact.Birthday;
                    // Body is assigned only when non-empty; a null or empty Body leaves the new
                    // item's body untouched.
                    if (!String.IsNullOrEmpty(pContact.Body))
                        outlookContact.Body = pContact.Body;
                    outlookContact.BodyFormat = pContact.BodyFormat;
                    outlookContact.Business2TelephoneNumber = pContact.Business2TelephoneNumber;
                    outlookContact.BusinessAddress = pContact.BusinessAddress;
                    outlookContact.BusinessAddressCity = pContact.BusinessAddressCity;
                    outlookContact.BusinessAddressCountry = pContact.BusinessAddressCountry;
                    outlookContact.BusinessAddressPostalCode = pContact.BusinessAddressPostalCode;
                    outlookContact.BusinessAddressPostOfficeBox = pContact.BusinessAddressPostOfficeBox;
                    outlookContact.BusinessAddressState = pContact.BusinessAddressState;
                    outlookContact.BusinessAddressStreet = pContact.BusinessAddressStreet;
                    outlookContact.BusinessFaxNumber = pContact.BusinessFaxNumber;
                    outlookContact.BusinessHomePage = pContact.BusinessHomePage;
                    outlookContact.BusinessTelephoneNumber = pContact.BusinessTelephoneNumber;
                    outlookContact.CallbackTelephoneNumber = pContact.CallbackTelephoneNumber;
                    outlookContact.CarTelephoneNumber = pContact.CarTelephoneNumber;
                    // Categories has its own try, so a failure here is logged and copying goes on,
                    // unlike every other property in this block.
                    try
                    {
                        outlookContact.Categories = pContact.Categories;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "error in setting categories", ex);
                    }
                    outlookContact.CC = pContact.CC;
                    outlookContact.Children = pContact.Children;
                    outlookContact.Companies = pContact.Companies;
                    outlookContact.CompanyMainTelephoneNumber = pContact.CompanyMainTelephoneNumber;
                    outlookContact.CompanyName = pContact.CompanyName;
                    outlookContact.ComputerNetworkName = pContact.ComputerNetworkName;
                    outlookContact.ContactAccount = pContact.ContactAccount;
                    outlookContact.ConversationTopic = pContact.ConversationTopic;
                    outlookContact.CustomerID = pContact.CustomerID;
                    if (pContact.DeferredDeliveryTime != DateTime.MaxValue && pContact.DeferredDeliveryTime != DateTime.MinValue)
                        outlookContact.DeferredDeliveryTime = pContact.DeferredDeliveryTime;
                    outlookContact.DeleteAfterSubmit = pContact.DeleteAfterSubmit;
                    outlookContact.Department = pContact.Department;
                    outlookContact.DownloadPictures = pContact.DownloadPictures;
                    outlookContact.Email1Address = pContact.Email1Address;
                    outlookContact.Email2Address = pContact.Email2Address;
                    outlookContact.Email3Address = pContact.Email3Address;
                    if (pContact.ExpiryTime != DateTime.MaxValue && pContact.ExpiryTime != DateTime.MinValue)
                        outlookContact.ExpiryTime = pContact.ExpiryTime;
                    outlookContact.FileAs = pContact.FileAs;
                    // The value passes through int into rdoFileUnderId, so the source enum's
                    // numbers must line up with the Redemption enum's numbers.
                    outlookContact.FileUnderId = (rdoFileUnderId)(int)pContact.FileUnderId;
                    outlookContact.FirstName = pContact.FirstName;
                    if (pContact.FlagDueBy != DateTime.MinValue && pContact.FlagDueBy != DateTime.MaxValue)
                        outlookContact.FlagDueBy = pContact.FlagDueBy;
                    outlookContact.FlagIcon = pContact.FlagIcon;
                    outlookContact.FlagRequest = pContact.FlagRequest;
                    outlookContact.FTPSite = pContact.FTPSite;
                    outlookContact.FullName = pContact.FullName;
                    // Cast straight to rdoGender; the numeric value is carried over whatever its
                    // source name.
                    outlookContact.Gender = (rdoGender)pContact.Gender;
                    outlookContact.GovernmentIDNumber = pContact.GovernmentIDNumber;
                    outlookContact.HidePaperClip = pContact.HidePaperClip;
                    outlookContact.Hobby = pContact.Hobby;
                    outlookContact.Home2TelephoneNumber = pContact.Home2TelephoneNumber;
                    outlookContact.HomeAddress = pContact.HomeAddress;
                    outlookContact.HomeAddressCity = pContact.HomeAddressCity;
                    outlookContact.HomeAddressCountry = pContact.HomeAddressCountry;
                    outlookContact.HomeAddressPostalCode = pContact.HomeAddressPostalCode;
                    outlookContact.HomeAddressPostOfficeBox = pContact.HomeAddressPostOfficeBox;
                    outlookContact.HomeAddressState = pContact.HomeAddressState;
                    outlookContact.HomeAddressStreet = pContact.HomeAddressStreet;
                    outlookContact.HomeFaxNumber = pContact.HomeFaxNumber;
                    outlookContact.HomeTelephoneNumber = pContact.HomeTelephoneNumber;
                    // HTMLBody is assigned after Body, so when both are non-empty the HTML
                    // assignment is the later write to the item.
                    if (!String.IsNullOrEmpty(pContact.HTMLBody))
                        outlookContact.HTMLBody = pContact.HTMLBody;
                    // RTF is used only when Body is exactly null; an empty-string Body is not
                    // null, so with Body "" and a non-empty RTFBody the RTF is not copied.
                    if (!String.IsNullOrEmpty(pContact.RTFBody) && null == pContact.Body)
                        outlookContact.RTFBody = pContact.RTFBody;
                    outlookContact.IMAddress = pContact.IMAddress;
                    // Only Importance values of 0 to 2 (low, normal, high) are copied; anything higher
                    // leaves the new item's default in place.
                    if (pContact.Importance <= 2)
                        outlookContact.Importance = pContact.Importance;
                    outlookContact.Initials = pContact.Initials;
                    outlookContact.InternetCodepage = pContact.InternetCodepage;
                    outlookContact.InternetFreeBusyAddress = pContact.InternetFreeBusyAddress;
                    outlookContact.ISDNNumber = pContact.ISDNNumber;
                    outlookContact.JobTitle = pContact.JobTitle;
                    outlookContact.Journal = pContact.Journal;
                    outlookContact.Language = pContact.Language;
                    outlookContact.LastName = pContact.LastName;
                    outlookContact.MailingAddress = pContact.MailingAddress;
                    outlookContact.MailingAddressCity = pContact.MailingAddressCity;
                    outlookContact.MailingAddressCountry = pContact.MailingAddressCountry;
                    outlookContact.MailingAddressPostalCode = pContact.MailingAddressPostalCode;
                    outlookContact.MailingAddressPostOfficeBox = pContact.MailingAddressPostOfficeBox;
                    outlookContact.MailingAddressState = pContact.MailingAddressState;
                    outlookContact.MailingAddressStreet = pContact.MailingAddressStreet;
                    outlookContact.ManagerName = pContact.ManagerName;
                    // The message class is always forced to "IPM.Contact", whatever class the
                    // source item carried.
                    outlookContact.MessageClass = "IPM.Contact";
                    outlookContact.MiddleName = pContact.MiddleName;
                    outlookContact.Mileage = pContact.Mileage;
                    outlookContact.MobileTelephoneNumber = pContact.MobileTelephoneNumber;
                    outlookContact.NetMeetingAlias = pContact.NetMeetingAlias;
                    outlookContact.NetMeetingServer = pContact.NetMeetingServer;
                    outlookContact.NickName = pContact.NickName;
                    outlookContact.NoAging = pContact.NoAging;
                    outlookContact.OfficeLocation = pContact.OfficeLocation;
                    outlookContact.OrganizationalIDNumber = pContact.OrganizationalIDNumber;
                    outlookContact.OriginatorDeliveryReportRequested = pContact.OriginatorDeliveryReportRequested;
                    outlookContact.OtherAddress = pContact.OtherAddress;
                    outlookContact.OtherAddressCity = pContact.OtherAddressCity;
                    outlookContact.OtherAddressCountry = pContact.OtherAddressCountry;
                    outlookContact.OtherAddressPostalCode = pContact.OtherAddressPostalCode;
                    outlookContact.OtherAddressPostOfficeBox = pContact.OtherAddressPostOfficeBox;
                    outlookContact.OtherAddressState = pContact.OtherAddressState;
                    outlookContact.OtherAddressStreet = pContact.OtherAddressStreet;
                    outlookContact.OtherFaxNumber = pContact.OtherFaxNumber;
                    outlookContact.OtherTelephoneNumber = pContact.OtherTelephoneNumber;
                    outlookContact.PagerNumber = pContact.PagerNumber;
                    outlookContact.PersonalHomePage = pContact.PersonalHomePage;
                    outlookContact.PrimaryTelephoneNumber = pContact.PrimaryTelephoneNumber;
                    outlookContact.Profession = pContact.Profession;
                    outlookContact.RadioTelephoneNumber = pContact.RadioTelephoneNumber;
                    outlookContact.ReadReceiptRequested = pContact.ReadReceiptRequested;
                    outlookContact.ReceivedByEntryID = pContact.ReceivedByEntryID;
                    outlookContact.ReceivedByName = pContact.ReceivedByName;
                    outlookContact.ReceivedOnBehalfOfEntryID = pContact.ReceivedOnBehalfOfEntryID;
                    outlookContact.ReceivedOnBehalfOfName = pContact.ReceivedOnBehalfOfName;
                    if (pContact.ReceivedTime != DateTime.MinValue && pContact.ReceivedTime != DateTime.MaxValue)
                        outlookContact.ReceivedTime = pContact.ReceivedTime;
                    outlookContact.RecipientReassignmentProhibited = pContact.RecipientReassignmentProhibited;

                    outlookContact.ReferredBy = pContact.ReferredBy;
                    // Reminder fields are copied only when the source has a reminder set;
                    // otherwise the new item keeps its defaults.
                    if (pContact.ReminderSet)
                    {
                        outlookContact.ReminderOverrideDefault = pContact.ReminderOverrideDefault;
                        outlookContact.ReminderPlaySound = pContact.ReminderPlaySound;
                        // Inside this branch the source ReminderSet is always true, so this always
                        // turns the reminder on.
                        outlookContact.ReminderSet = pContact.ReminderSet;
                        outlookContact.ReminderSoundFile = pContact.ReminderSoundFile;
                        if (pContact.ReminderTime != DateTime.MaxValue && pContact.ReminderTime != DateTime.MinValue)
                            outlookContact.ReminderTime = pContact.ReminderTime;
                    }

                    // Cast directly into rdoMailingAddress, so the numeric value must match the
                    // Redemption enumeration.
                    outlookContact.SelectedMailingAddress = (rdoMailingAddress)pContact.SelectedMailingAddress;
                    outlookContact.SenderEmailAddress = pContact.SenderEmailAddress;
                    outlookContact.SenderEmailType = pContact.SenderEmailType;
                    outlookContact.SenderEntryID = pContact.SenderEntryID;
                    outlookContact.SenderName = pContact.SenderName;
                    outlookContact.Sensitivity = pContact.Sensitivity;
                    outlookContact.Sent = pContact.Sent;
                    if (pContact.SentOn != DateTime.MaxValue && pContact.SentOn != DateTime.MinValue)
                        outlookContact.SentOn = pContact.SentOn;
                    outlookContact.SentOnBehalfOfEmailAddress = pContact.SentOnBehalfOfEmailAddress;
                    outlookContact.SentOnBehalfOfEmailType = pContact.SentOnBehalfOfEmailType;
                    outlookContact.SentOnBehalfOfEntryID = pContact.SentOnBehalfOfEntryID;
                    outlookContact.SentOnBehalfOfName = pContact.SentOnBehalfOfName;
                    outlookContact.Spouse = pContact.Spouse;
                    outlookContact.Subject = pContact.Subject;
                    outlookContact.Suffix = pContact.Suffix;
                    outlookContact.TelexNumber = pContact.TelexNumber;
                    outlookContact.Title = pContact.Title;
                    outlookContact.To = pContact.To;
                    outlookContact.TTYTDDTelephoneNumber = pContact.TTYTDDTelephoneNumber;
                    outlookContact.UnRead = pContact.UnRead;
                    outlookContact.User1 = pContact.User1;
                    outlookContact.User2 = pContact.User2;
                    outlookContact.User3 = pContact.User3;
                    outlookContact.User4 = pContact.User4;
                    outlookContact.UserCertificate = pContact.UserCertificate;
                    outlookContact.VotingOptions = pContact.VotingOptions;
                    outlookContact.VotingResponse = pContact.VotingResponse;
                    outlookContact.WebPage = pContact.WebPage;
                    outlookContact.YomiCompanyName = pContact.YomiCompanyName;
                    outlookContact.YomiFirstName = pContact.YomiFirstName;
                    outlookContact.YomiLastName = pContact.YomiLastName;

                    {
                        // A null or empty attachment collection skips all file staging below.
                        if (null != pContact.Attachments && 0 < pContact.Attachments.Count)
                        {
                            // If there is no physical file on the disk to attach, we need to create one
                            RDOAttachment olAttach = null;

                            // The loop is zero-based over the source collection, and the same
                            // index is passed as the position at the Attachments.Add call below.
                            for (int index = 0; index < pContact.Attachments.Count; index++)
                            {
                                try
                                {
                                    Attachment atch = ((Attachment)pContact.Attachments[index]);

                                    // The staging path is the PST file's directory plus "Attach";
                                    // for a PST at "out\a.pst" it becomes "out\Attach". It is
                                    // checked and created again on every pass.
                                    string pathForAttach = Path.GetDirectoryName(this.m_pstFileName);
                                    pathForAttach = pathForAttach + Path.DirectorySeparatorChar + "Attach";
                                    if (!Directory.Exists(pathForAttach))
                                    {
                                        Directory.CreateDirectory(pathForAttach);
                                    }

                                    // Embedded items are handed to
                                    // MapToRDOEmbeddedAttachmentObject with the contact passed by
                                    // ref as an object. The continue skips writing a file for
                                    // them.
                                    if (true == atch.IsEmbeded)
                                    {
                                        object tempObj = outlookContact;
                                        MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.contactitem", ref tempObj, ref olAttach, atch);
                                        continue;
                                    }

                                    // Only the file-name part of atch.FileName is kept, so any
                                    // directory part in the source name is dropped.
                                    pathForAttach = pathForAttach + Path.DirectorySeparatorChar + Path.GetFileName(atch.FileName);
                                    byte[] temp = atch.AsArray;
                                    try
                                    {
                                        // A failed write is only logged; the attach call after it
                                        // still runs against that path, and an error it raises is
                                        // caught by the per-attachment catch.
                                        File.WriteAllBytes(pathForAttach, temp);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Exception in write bytes", ex);
                                    }
                                    // A photo attachment becomes the contact's picture; every
                                    // other attachment is added by value with atch.FileName as its
                                    // display name.
                                    if (atch.AttachmentContactPhoto)
                                    {
                                        outlookContact.AddPicture(pathForAttach);
                                    }
                                    else
                                    {
                                        outlookContact.Attachments.Add(pathForAttach, rdoAttachmentType.olByValue, index, atch.FileName);
                                    }
                                    atch = null;
                                }
                                catch (Exception ex)
                                {
                                    // Catches per attachment, so one bad attachment is logged and
                                    // the loop moves on to the next index.
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "While adding attachment :: ", ex);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception :" + ex);
                }

                // Runs even when the inner catch fired, so a partial copy is persisted rather than
                // discarded.
                outlookContact.Save();

                // The same staging path as above is rebuilt here, so the directory removed is the
                // one the attachments were written into.
                string path = Path.GetDirectoryName(this.m_pstFileName);
                path = path + Path.DirectorySeparatorChar + "Attach";
                if (Directory.Exists(path))
                {
                    // The delete is recursive and removes the whole "Attach" directory beside the
                    // PST, including any files not written by this method. A failure here reaches
                    // the outer catch and returns false even though Save has already succeeded.
                    Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception :" + ex);
                return false;
            }
            finally
            {
                // Clears only the local references and the parameter copy; the caller's own
                // reference to the message item is not affected.
                olFolder = null;
                pContact = null;
                p_messageItem = null;
                outlookContact = null;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first attachment that is either embedded with a non-null
        /// EmbeddedMessage, or not embedded with a FileName ending in ".eml". A null mail, null
        /// collection or empty collection gives false, and an exception on one attachment is logged
        /// before the scan continues.
        /// </summary>
        private bool IsOtherEmbeddedItemsPresent(Mail p_objMail)
        {
            bool retVal = false;
            const string METHOD_NAME = "IsOtherEmbeddedItemsPresent";
            try
            {
                if (
                    null == p_objMail ||
                    null == p_objMail.Attachments ||
                    0 == p_objMail.Attachments.Count
                    )
                    return retVal;
                // Count is read once; the collection is not changed inside the loop, so it stays
                // valid.
                int numberOfAttachments = p_objMail.Attachments.Count;
                // Indexing here starts at 0, unlike the one-based RDO collection in the method
                // below.
                for (short index = 0; index < numberOfAttachments; index++)
                {
                    try
                    {
                        Attachment objTemp = (Attachment)p_objMail.Attachments[index];

                        if (null != objTemp && objTemp.IsEmbeded)
                        {
                            // This cast throws if EmbeddedMessage is not a GenericMessageItem; the
                            // inner catch logs it and the scan goes on with the next attachment.
                            GenericMessageItem pEmbededItem = (GenericMessageItem)objTemp.EmbeddedMessage;
                            if (null != pEmbededItem)
                            {
                                retVal = true; break;
                            }
                            // An embedded attachment whose message is null is skipped without the
                            // ".eml" name check.
                            continue;
                        }
                        else
                        {
                            // EndsWith with a string argument is case-sensitive, so "note.eml"
                            // matches but "NOTE.EML" does not.
                            if (!String.IsNullOrEmpty(objTemp.FileName) && objTemp.FileName.EndsWith(".eml"))
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Works in two passes: first it collects the names of all attachments ending in ".eml",
        /// then it removes every attachment whose name is in that list. It returns true when at
        /// least one name matched, even if a later removal fails. The ref parameter is never
        /// reassigned.
        /// </summary>
        private bool RemoveAllEmbededEMLAttachments(ref RDOMail p_objMail)
        {
            const string METHOD_NAME = "RemoveAllEmbededEMLAttachments";
            bool retVal = false;
            ArrayList fileNames = null;

            try
            {
                if (
                     null == p_objMail ||
                     null == p_objMail.Attachments ||
                     0 == p_objMail.Attachments.Count
                     )
                    return retVal;

                int numberOfAttachments = p_objMail.Attachments.Count;
                fileNames = new ArrayList();

                // Redemption attachment collections are one-based, so this runs from 1 to Count
                // inclusive.
                for (short index = 1; index <= numberOfAttachments; index++)
                {
                    try
                    {
                        RDOAttachment rdoAttachment = p_objMail.Attachments[index];
                        if (rdoAttachment.FileName.EndsWith(".eml"))
                        {
                            retVal = true;
                            // The list can hold the same name more than once; Contains in the
                            // second pass is unaffected by that.
                            fileNames.Add(rdoAttachment.FileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                    }
                }

                // Removals shift the later positions, so the scan restarts after each one.
                // Example: with three attachments where the second is "x.eml", index 2 removes it,
                // index is set to 0, the loop's increment makes it 1, and Count is now 2.
                // Positions 1 and 2 are then checked, nothing matches, and the loop ends.
                for (short index = 1; index <= numberOfAttachments; index++)
                {
                    try
                    {
                        RDOAttachment rdoAttachment = p_objMail.Attachments[index];
                        if (null != rdoAttachment)
                        {
                            if (fileNames.Contains(rdoAttachment.FileName))
                            {
                                // Removal is by position, so the reset below is needed; without it
                                // the next index would skip the attachment that moved into this
                                // slot.
                                p_objMail.Attachments.Remove(index);
                                index = 0;
                                // Count is refreshed so the loop bound matches the shrunken
                                // collection after the removal.
                                numberOfAttachments = p_objMail.Attachments.Count;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            // The result reflects only the first pass's matches, not how many removals succeeded.
            return retVal;
        }

    }
}
