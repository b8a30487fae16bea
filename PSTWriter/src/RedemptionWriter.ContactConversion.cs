/*
 * Copies one contact from the source messaging model onto a Redemption RDOContactItem that the
 * caller supplies, changing that object in place and never saving it. ContactItemToRDOCont first
 * copies a few header values and then walks the source attachments. Contact photos are written to
 * a temporary file, whose path comes from GetContactPhotoTempPath, and handed to AddPicture.
 * Embedded messages go to MapToRDOEmbeddedAttachmentObject, and other attachments are added and
 * saved directly, with each COM attachment released after its turn. It then copies the contact
 * properties, skipping empty strings, sentinel dates and out-of-range numbers, and ends with raw
 * MAPI fields written by tag, each in its own try block so one failure leaves the rest to run.
 */
using System;
using System.IO;
using Redemption;
using System.Runtime.InteropServices;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Picks where a contact photo is written before AddPicture reads it back. A name that is
        /// null, empty, "." or "..", or that holds any character Path.GetInvalidFileNameChars lists
        /// (path separators among them), is replaced by Path.GetTempFileName, which returns a
        /// unique path and also creates an empty file there. Any other name is joined to the temp
        /// folder, so "photo.jpg" becomes the temp folder followed by "photo.jpg". The result
        /// therefore always names a file directly inside the temp folder.
        /// </summary>
        private static string GetContactPhotoTempPath(string fileName)
        {
            // "." and ".." are rejected because joined to the temp folder they would name the
            // folder itself or its parent, not a file.
            if (String.IsNullOrEmpty(fileName) || fileName == "." || fileName == ".."
                || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                return Path.GetTempFileName();
            // Path.GetTempPath ends with a directory separator, so plain concatenation gives a
            // full path. Two photos with the same file name map to the same path, and the
            // CreateNew fallback in the caller handles the clash.
            return Path.GetTempPath() + fileName;
        }
        /// <summary>
        /// Maps the contents from SMTP ContactItem object into MAPI based RDO ContactItem object
        /// </summary>
        public Boolean ContactItemToRDOCont(TORTEZA.SysMessagingItems.ContactItem p_ContactItemObj, ref RDOContactItem rdoContObj)
        {
            // Both objects are needed before any work starts; nothing is logged for this early
            // return.
            if (p_ContactItemObj == null || rdoContObj == null)
                return false;
            // The outer try covers every step below. Any exception that no inner guard catches
            // ends the copy at that point.
            try
            {
                // _Reserved4 is copied only when positive. Zero or a negative value leaves
                // whatever the target already holds.
                if (p_ContactItemObj._Reserved4 > 0)
                    rdoContObj._Reserved4 = p_ContactItemObj._Reserved4;
                // Booleans throughout follow this pattern: they are copied only when true, so a
                // false in the source never clears a true already on the target. ReminderSet
                // further down is the one boolean written both ways.
                if (p_ContactItemObj.AlternateRecipientAllowed)
                    rdoContObj.AlternateRecipientAllowed = p_ContactItemObj.AlternateRecipientAllowed;
                // The date 1/1/4500 marks "no date" in the source model; only other dates are
                // copied. The string is read with the invariant culture, under any culture the
                // tool runs in.
                if (p_ContactItemObj.Anniversary != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.Anniversary = p_ContactItemObj.Anniversary;
                // Strings throughout are copied only when non-empty, so a null or "" in the source
                // leaves the target's existing value in place.
                if (!String.IsNullOrEmpty(p_ContactItemObj.AssistantName))
                    rdoContObj.AssistantName = p_ContactItemObj.AssistantName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.AssistantTelephoneNumber))
                    rdoContObj.AssistantTelephoneNumber = p_ContactItemObj.AssistantTelephoneNumber;

                // Attachments are handled before the contact properties. A missing or empty
                // collection skips the whole block, including the flag written after the loop.
                if (p_ContactItemObj.Attachments != null && p_ContactItemObj.Attachments.Count > 0)
                {
                    // rdoAttach is declared outside the loop so the per-attachment finally can
                    // release whatever COM object the current iteration left in it, whichever
                    // branch produced it.
                    RDOAttachment rdoAttach = null;
                    // bContentIDAssociated is reset for each regular attachment and controls
                    // whether that attachment's Hidden flag is copied.
                    Boolean bContentIDAssociated = false;
                    // nContentIDcount counts attachments whose ContentID is tied to the HTML body.
                    // After the loop it is compared with the total attachment count.
                    int nContentIDcount = 0;
                    // Each attachment has its own try, so one failing attachment is logged and
                    // skipped while the rest are still processed.
                    foreach (TORTEZA.SysMessagingItems.Attachment sysAttach in p_ContactItemObj.Attachments)
                    {
                        // Anything thrown here, including from the temp-file fallback or COM
                        // calls, lands in the catch below. The finally then releases rdoAttach.
                        try
                        {
                            // An attachment that is neither embedded nor carries a byte array has
                            // nothing to copy and is skipped. It is still counted in the total
                            // used after the loop.
                            if (sysAttach.IsEmbeded == false && null == sysAttach.AsArray)
                            {
                                continue;
                            }

                            // Photo attachments are not added as ordinary attachments. Their bytes
                            // go through a temp file to AddPicture, and only if no file stream
                            // could be opened does the else branch add them as a plain attachment.
                            if (sysAttach.AttachmentContactPhoto)
                            {
                                // For a name replaced by GetTempFileName, the file already exists
                                // as an empty file, so the CreateNew below throws and the catch
                                // deletes and recreates it.
                                string strTempLocation = GetContactPhotoTempPath(sysAttach.FileName);
                                // Both start as null so the checks after the catch can tell
                                // whether a stream was opened and a writer created.
                                FileStream fileStream = null;
                                BinaryWriter bw = null;
                                try
                                {
                                    // CreateNew fails if the path already exists, for example a
                                    // leftover photo with the same name or the empty file from
                                    // GetTempFileName.
                                    fileStream = new FileStream(strTempLocation, FileMode.CreateNew, FileAccess.Write);
                                }
                                catch (Exception createException)
                                {
                                    // Second attempt: clear the path and try CreateNew once more.
                                    // If this also fails, the nested catch switches to a fresh
                                    // unique temp file.
                                    try
                                    {
                                        // Inside this catch fileStream is still null, because the
                                        // constructor that threw never assigned it.
                                        if (null == fileStream)
                                        {
                                            // Deletes whatever occupies the path so CreateNew can
                                            // succeed. A locked or protected file makes Delete or
                                            // the constructor throw, which moves on to the next
                                            // fallback.
                                            File.Delete(strTempLocation);
                                            fileStream = new FileStream(strTempLocation, FileMode.CreateNew, FileAccess.Write);
                                        }
                                    }
                                    catch (Exception deleteException)
                                    {
                                        // Last fallback: a new unique temp file. Exceptions from
                                        // here are not caught locally and reach the attachment
                                        // loop's catch, which logs them and moves to the next
                                        // attachment.
                                        strTempLocation = Path.GetTempFileName();
                                        // Append is allowed on the new empty file that
                                        // GetTempFileName just created.
                                        fileStream = new FileStream(strTempLocation, FileMode.Append, FileAccess.Write);
                                        // The file is empty, so its end and its start are the same
                                        // position and this seek stays at 0.
                                        fileStream.Seek(0, System.IO.SeekOrigin.Begin);
                                    }
                                }
                                // A writer is created only over an open stream.
                                if (null != fileStream)
                                    bw = new BinaryWriter(fileStream);

                                // The true branch hands the photo to AddPicture. The else branch
                                // runs only when no stream could be opened.
                                if (null != fileStream && null != bw)
                                {
                                    // An IOException anywhere in this block is absorbed by the
                                    // empty catch, and the photo is then not added. Other
                                    // exceptions pass through the finally to the attachment loop's
                                    // catch.
                                    try
                                    {
                                        // Writes the whole byte array to the temp file. AsArray is
                                        // non-null here, because an attachment that is not
                                        // embedded and has no array was skipped above.
                                        bw.Write(sysAttach.AsArray);
                                        // Both are closed before AddPicture so the bytes are
                                        // flushed and the file is free when AddPicture reads it by
                                        // path.
                                        bw.Close();
                                        fileStream.Close();
                                        // AddPicture takes the image from the file path, not from
                                        // memory, which is why the temp file is needed at all.
                                        rdoContObj.AddPicture(strTempLocation);
                                        // The temp file is removed once AddPicture has read it. If
                                        // an earlier step throws, this delete does not run.
                                        File.Delete(strTempLocation);
                                        // Nulling both tells the finally that they are already
                                        // closed, so it closes only streams left open by a
                                        // failure.
                                        bw = null;
                                        fileStream = null;
                                    }
                                    catch (IOException ioException)
                                    {
                                    }
                                    finally
                                    {   
                                        // Runs on success and on failure. After success both are
                                        // null and nothing is closed twice.
                                        if (bw != null)
                                            bw.Close();
                                        if (fileStream != null)
                                            fileStream.Close();
                                    }
                                }
                                else
                                {
                                    // The photo becomes an ordinary attachment with the same
                                    // bytes, type, position and display name. Its optional
                                    // properties are then copied the same way as for regular
                                    // attachments.
                                    rdoAttach = rdoContObj.Attachments.Add(sysAttach.AsArray, sysAttach.Type, sysAttach.Position, sysAttach.DisplayName);
                                    if (!String.IsNullOrEmpty(sysAttach.DisplayName))
                                        rdoAttach.DisplayName = sysAttach.DisplayName;
                                    if (!String.IsNullOrEmpty(sysAttach.FileName))
                                        rdoAttach.FileName = sysAttach.FileName;
                                    if (sysAttach.Hidden)
                                        rdoAttach.Hidden = sysAttach.Hidden;
                                    if (!String.IsNullOrEmpty(sysAttach.PathName))
                                        rdoAttach.PathName = sysAttach.PathName;
                                    if (sysAttach.Position > 0)
                                        rdoAttach.Position = sysAttach.Position;
                                    // The ContentID string is stored under tag 0x3712001E, the
                                    // same tag the regular branch uses.
                                    if (!String.IsNullOrEmpty(sysAttach.ContentID))
                                        rdoAttach.Fields[0x3712001E] = sysAttach.ContentID;
                                    // The photo flag is written as a boolean under 0x7FFF000B.
                                    if (sysAttach.AttachmentContactPhoto)
                                        rdoAttach.Fields[0x7FFF000B] = sysAttach.AttachmentContactPhoto;
                                    // The link ID is written under 0x7FFA0003 only when it is zero
                                    // or more, so a negative AttachmentLinkID is left out.
                                    if (sysAttach.AttachmentContactPhoto && sysAttach.AttachmentLinkID >= 0)
                                        rdoAttach.Fields[0x7FFA0003] = sysAttach.AttachmentLinkID;
                                }
                            }
                            else
                            { 
                                // An embedded message with a message object is mapped by
                                // MapToRDOEmbeddedAttachmentObject. An embedded attachment whose
                                // EmbeddedMessage is null falls through and is added as a plain
                                // attachment below.
                                if (true == sysAttach.IsEmbeded && null != sysAttach.EmbeddedMessage)
                                {
                                    // Lower-case class name string passed to the mapper together
                                    // with the parent object.
                                    String strClassName = "torteza.sysmessagingitems.contactitem";
                                    // The parent goes in as an object variable because the mapper
                                    // takes it by ref. Reassigning rdoMsgObject inside the mapper
                                    // does not change rdoContObj.
                                    object rdoMsgObject = rdoContObj;
                                    // rdoAttach is passed by ref, so any attachment the mapper
                                    // leaves in it is released by the finally of this iteration.
                                    MapToRDOEmbeddedAttachmentObject( strClassName, ref rdoMsgObject, ref rdoAttach, sysAttach);
                                    // continue skips the regular-attachment code, but the finally
                                    // still runs and releases rdoAttach.
                                    continue;
                                }
                                // Adds the bytes with their type, position and display name. The
                                // optional properties below overwrite or extend these only when
                                // the source has values.
                                rdoAttach = rdoContObj.Attachments.Add(sysAttach.AsArray, sysAttach.Type, sysAttach.Position, sysAttach.DisplayName);
                                // Reset per attachment so an association found for an earlier
                                // attachment does not hide this one.
                                bContentIDAssociated = false;
                                if (!String.IsNullOrEmpty(sysAttach.DisplayName))
                                    rdoAttach.DisplayName = sysAttach.DisplayName;
                                if (!String.IsNullOrEmpty(sysAttach.FileName))
                                    rdoAttach.FileName = sysAttach.FileName;
                                if (!String.IsNullOrEmpty(sysAttach.PathName))
                                    rdoAttach.PathName = sysAttach.PathName;
                                if (sysAttach.Position > 0)
                                    rdoAttach.Position = sysAttach.Position;
                                // The content ID is always stored when present. It counts as
                                // associated when the contact has no HTML body at all, or when the
                                // body contains the ID text: a ContentID "img1" matches a body
                                // containing "cid:img1". An empty HTML body matches nothing.
                                if (!String.IsNullOrEmpty(sysAttach.ContentID))
                                {
                                    rdoAttach.Fields[0x3712001E] = sysAttach.ContentID;
                                    // IndexOf with a string argument uses the current culture's
                                    // comparison. A null HTMLBody short-circuits the first test
                                    // and counts the attachment.
                                    if (null == p_ContactItemObj.HTMLBody || (null != p_ContactItemObj.HTMLBody && p_ContactItemObj.HTMLBody.IndexOf(sysAttach.ContentID) != -1))
                                    {
                                        bContentIDAssociated = true;
                                        nContentIDcount += 1;
                                    }   
                                }
                                // Hidden is copied only for attachments tied to the body by
                                // content ID. A Hidden flag on any other regular attachment is not
                                // carried over.
                                if (bContentIDAssociated && sysAttach.Hidden)
                                    rdoAttach.Hidden = sysAttach.Hidden;
                                // Same boolean photo flag as in the photo branch, set here when a
                                // photo-flagged attachment takes this path.
                                if (sysAttach.AttachmentContactPhoto)
                                    rdoAttach.Fields[0x7FFF000B] = sysAttach.AttachmentContactPhoto;
                                // Save is what writes this attachment's properties. The photo
                                // branch and the embedded branch make no Save call here.
                                rdoAttach.Save();
                            }    
                        }
                        catch (Exception exp)
                        {
                            // Logs a marker line, the message and the stack trace. The attachment
                            // is dropped and the loop continues with the next one.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(exp.Message);
                            m_objLogFile.LogInformation(exp.StackTrace);
                            continue;

                        }
                        finally
                        {
                            // The COM reference from each iteration is released right away rather
                            // than left for garbage collection. The check compares by reference
                            // against null, and IsComObject guards against a non-COM object.
                            if (!Object.ReferenceEquals(null, rdoAttach))
                                if (Marshal.IsComObject(rdoAttach)) Marshal.ReleaseComObject(rdoAttach);
                            // Cleared so the next iteration, and the mapper's by-ref parameter,
                            // start from null.
                            rdoAttach = null;
                        }
                    }
                    // The flag write has its own try so a failure here is logged and the property
                    // copy below still runs.
                    try
                    {
                        // The flag is set to true only when every attachment in the source
                        // collection counted. Photos, embedded messages and skipped ones never add
                        // to nContentIDcount, so three attachments with two matched content IDs
                        // leave it unset. It is never written as false.
                        if (nContentIDcount == p_ContactItemObj.Attachments.Count)
                            rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8514000B"] = true;
                    }
                    catch (Exception exp)
                    {
                        m_objLogFile.LogInformation(exp.Message);
                        m_objLogFile.LogInformation(exp.StackTrace);
                    }
                }

                // Plain property copying resumes here. Any exception from the typed setters that
                // follow goes to the outer catch and stops the rest of the copy.
                if (p_ContactItemObj.AutoForwarded)
                    rdoContObj.AutoForwarded = p_ContactItemObj.AutoForwarded;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BCC))
                    rdoContObj.BCC = p_ContactItemObj.BCC;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BillingInformation))
                    rdoContObj.BillingInformation = p_ContactItemObj.BillingInformation;
                // Birthday and the other DateTime fields below use the same sentinel as
                // Anniversary.
                if (p_ContactItemObj.Birthday != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.Birthday = p_ContactItemObj.Birthday;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Body))
                    rdoContObj.Body = p_ContactItemObj.Body;
                // BodyFormat is copied only for the values 1 to 3. Zero, negatives and 4 and above
                // are skipped.
                if (p_ContactItemObj.BodyFormat > 0 && p_ContactItemObj.BodyFormat < 4)
                    rdoContObj.BodyFormat = p_ContactItemObj.BodyFormat;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Business2TelephoneNumber))
                    rdoContObj.Business2TelephoneNumber = p_ContactItemObj.Business2TelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCity))
                    rdoContObj.BusinessAddressCity = p_ContactItemObj.BusinessAddressCity;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCountry))
                    rdoContObj.BusinessAddressCountry = p_ContactItemObj.BusinessAddressCountry;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostalCode))
                    rdoContObj.BusinessAddressPostalCode = p_ContactItemObj.BusinessAddressPostalCode;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostOfficeBox))
                    rdoContObj.BusinessAddressPostOfficeBox = p_ContactItemObj.BusinessAddressPostOfficeBox;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressState))
                    rdoContObj.BusinessAddressState = p_ContactItemObj.BusinessAddressState;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddressStreet))
                    rdoContObj.BusinessAddressStreet = p_ContactItemObj.BusinessAddressStreet;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessAddress))
                    rdoContObj.BusinessAddress = p_ContactItemObj.BusinessAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessFaxNumber))
                    rdoContObj.BusinessFaxNumber = p_ContactItemObj.BusinessFaxNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessHomePage))
                    rdoContObj.BusinessHomePage = p_ContactItemObj.BusinessHomePage;
                if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessTelephoneNumber))
                    rdoContObj.BusinessTelephoneNumber = p_ContactItemObj.BusinessTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CallbackTelephoneNumber))
                    rdoContObj.CallbackTelephoneNumber = p_ContactItemObj.CallbackTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CarTelephoneNumber))
                    rdoContObj.CarTelephoneNumber = p_ContactItemObj.CarTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Categories))
                    rdoContObj.Categories = p_ContactItemObj.Categories;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CC))
                    rdoContObj.CC = p_ContactItemObj.CC;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Children))
                    rdoContObj.Children = p_ContactItemObj.Children;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Companies))
                    rdoContObj.Companies = p_ContactItemObj.Companies;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CompanyMainTelephoneNumber))
                    rdoContObj.CompanyMainTelephoneNumber = p_ContactItemObj.CompanyMainTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CompanyName))
                    rdoContObj.CompanyName = p_ContactItemObj.CompanyName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ComputerNetworkName))
                    rdoContObj.ComputerNetworkName = p_ContactItemObj.ComputerNetworkName;
                // Contacts is written through Fields by its named-property key, not through a
                // typed property. The same key and value are written again inside its own try near
                // the end.
                if (!String.IsNullOrEmpty(p_ContactItemObj.Contacts))
                    rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F"] = p_ContactItemObj.Contacts;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ContactAccount))
                    rdoContObj.ContactAccount = p_ContactItemObj.ContactAccount;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ConversationTopic))
                    rdoContObj.ConversationTopic = p_ContactItemObj.ConversationTopic;
                if (!String.IsNullOrEmpty(p_ContactItemObj.CustomerID))
                    rdoContObj.CustomerID = p_ContactItemObj.CustomerID;
                // ContactItemData holds comma-separated integers that become one multi-valued
                // field.
                if (!String.IsNullOrEmpty(p_ContactItemObj.ContactItemData))
                {
                    // Split on a non-empty string returns at least one element, so "1,2,3" gives
                    // three items and "5" gives one.
                    string[] arrStrVal = p_ContactItemObj.ContactItemData.Split(new char[] { ',' });
                    Object[] arrIntVal;
                    // The array is boxed as object[] because Fields takes the values as objects.
                    if (arrStrVal.Length > 0)
                    {
                        arrIntVal = new Object[arrStrVal.Length];

                        int i = 0;
                        // i tracks the write position and ends equal to the element count.
                        foreach (string Val in arrStrVal)
                        {
                            // Int64.Parse allows surrounding spaces, so "1, 2" parses. An empty
                            // piece, as in "1,,2", or a non-number throws FormatException into the
                            // outer catch, and the method returns false with the later properties
                            // left uncopied.
                            arrIntVal[i++] = Int64.Parse(Val);
                        }
                        // For "1,2,3" this stores an object array holding 1L, 2L and 3L under the
                        // named key.
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80071003"] = arrIntVal;
                    }
                }
                // DeferredDeliveryTime, ExpiryTime, FlagDueBy, ReceivedTime, ReminderTime and
                // SentOn all skip the 4500 sentinel the same way.
                if (p_ContactItemObj.DeferredDeliveryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.DeferredDeliveryTime = p_ContactItemObj.DeferredDeliveryTime;
                if (p_ContactItemObj.DeleteAfterSubmit)
                    rdoContObj.DeleteAfterSubmit = p_ContactItemObj.DeleteAfterSubmit;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Department))
                    rdoContObj.Department = p_ContactItemObj.Department;
                if (p_ContactItemObj.DownloadPictures)
                    rdoContObj.DownloadPictures = p_ContactItemObj.DownloadPictures;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email1Address))
                    rdoContObj.Email1Address = p_ContactItemObj.Email1Address;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email1AddressType))
                    rdoContObj.Email1AddressType = p_ContactItemObj.Email1AddressType;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email1DisplayName))
                    rdoContObj.Email1DisplayName = p_ContactItemObj.Email1DisplayName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email1EntryID))
                    rdoContObj.Email1EntryID = p_ContactItemObj.Email1EntryID;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email2Address))
                    rdoContObj.Email2Address = p_ContactItemObj.Email2Address;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email2AddressType))
                    rdoContObj.Email2AddressType = p_ContactItemObj.Email2AddressType;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email2DisplayName))
                    rdoContObj.Email2DisplayName = p_ContactItemObj.Email2DisplayName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email2EntryID))
                    rdoContObj.Email2EntryID = p_ContactItemObj.Email2EntryID;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email3Address))
                    rdoContObj.Email3Address = p_ContactItemObj.Email3Address;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email3AddressType))
                    rdoContObj.Email3AddressType = p_ContactItemObj.Email3AddressType;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email3DisplayName))
                    rdoContObj.Email3DisplayName = p_ContactItemObj.Email3DisplayName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Email3EntryID))
                    rdoContObj.Email3EntryID = p_ContactItemObj.Email3EntryID;
                if (p_ContactItemObj.ExpiryTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.ExpiryTime = p_ContactItemObj.ExpiryTime;
                if (!String.IsNullOrEmpty(p_ContactItemObj.FileAs))
                    rdoContObj.FileAs = p_ContactItemObj.FileAs;
                if (!String.IsNullOrEmpty(p_ContactItemObj.FirstName))
                    rdoContObj.FirstName = p_ContactItemObj.FirstName;
                if (p_ContactItemObj.FlagDueBy != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.FlagDueBy = p_ContactItemObj.FlagDueBy;
                // FlagIcon is copied only for 1 to 6. Zero and anything above 6 leave the target's
                // value.
                if (p_ContactItemObj.FlagIcon > 0 && p_ContactItemObj.FlagIcon <= 6)
                    rdoContObj.FlagIcon = p_ContactItemObj.FlagIcon;
                if (!String.IsNullOrEmpty(p_ContactItemObj.FlagRequest))
                    rdoContObj.FlagRequest = p_ContactItemObj.FlagRequest;
                // FlagStatus is copied only when positive, with no upper bound checked here.
                if (p_ContactItemObj.FlagStatus > 0 )
                    rdoContObj.FlagStatus = p_ContactItemObj.FlagStatus;
                if (!String.IsNullOrEmpty(p_ContactItemObj.FTPSite))
                    rdoContObj.FTPSite = p_ContactItemObj.FTPSite;
                if (!String.IsNullOrEmpty(p_ContactItemObj.FullName))
                    rdoContObj.FullName = p_ContactItemObj.FullName;
                // Only 1 and 2 are cast to rdoGender. Zero and values of 3 or more are not
                // written.
                if (p_ContactItemObj.Gender > 0 && p_ContactItemObj.Gender < 3)
                    rdoContObj.Gender = (rdoGender)p_ContactItemObj.Gender;
                if (!String.IsNullOrEmpty(p_ContactItemObj.GovernmentIDNumber))
                    rdoContObj.GovernmentIDNumber = p_ContactItemObj.GovernmentIDNumber;
                if (p_ContactItemObj.HidePaperClip)
                    rdoContObj.HidePaperClip = p_ContactItemObj.HidePaperClip;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Hobby))
                    rdoContObj.Hobby = p_ContactItemObj.Hobby;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Home2TelephoneNumber))
                    rdoContObj.Home2TelephoneNumber = p_ContactItemObj.Home2TelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCity))
                    rdoContObj.HomeAddressCity = p_ContactItemObj.HomeAddressCity;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountry))
                    rdoContObj.HomeAddressCountry = p_ContactItemObj.HomeAddressCountry;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostalCode))
                    rdoContObj.HomeAddressPostalCode = p_ContactItemObj.HomeAddressPostalCode;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostOfficeBox))
                    rdoContObj.HomeAddressPostOfficeBox = p_ContactItemObj.HomeAddressPostOfficeBox;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressState))
                    rdoContObj.HomeAddressState = p_ContactItemObj.HomeAddressState;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressStreet))
                    rdoContObj.HomeAddressStreet = p_ContactItemObj.HomeAddressStreet;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddress))
                    rdoContObj.HomeAddress = p_ContactItemObj.HomeAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeFaxNumber))
                    rdoContObj.HomeFaxNumber = p_ContactItemObj.HomeFaxNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HomeTelephoneNumber))
                    rdoContObj.HomeTelephoneNumber = p_ContactItemObj.HomeTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.HTMLBody))
                    rdoContObj.HTMLBody = p_ContactItemObj.HTMLBody;
                if (!String.IsNullOrEmpty(p_ContactItemObj.IMAddress))
                    rdoContObj.IMAddress = p_ContactItemObj.IMAddress;
                // Importance is copied only for 1 or 2. Zero is skipped, so the target keeps its
                // own value rather than taking 0.
                if (p_ContactItemObj.Importance > 0 && p_ContactItemObj.Importance <= 2)
                    rdoContObj.Importance = p_ContactItemObj.Importance;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Initials))
                    rdoContObj.Initials = p_ContactItemObj.Initials;
                // Code page is copied only when positive.
                if (p_ContactItemObj.InternetCodepage > 0)
                    rdoContObj.InternetCodepage = p_ContactItemObj.InternetCodepage;
                if (!String.IsNullOrEmpty(p_ContactItemObj.InternetFreeBusyAddress))
                    rdoContObj.InternetFreeBusyAddress = p_ContactItemObj.InternetFreeBusyAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ISDNNumber))
                    rdoContObj.ISDNNumber = p_ContactItemObj.ISDNNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.JobTitle))
                    rdoContObj.JobTitle = p_ContactItemObj.JobTitle;
                if (p_ContactItemObj.Journal)
                    rdoContObj.Journal = p_ContactItemObj.Journal;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Language))
                    rdoContObj.Language = p_ContactItemObj.Language;
                if (!String.IsNullOrEmpty(p_ContactItemObj.LastName))
                    rdoContObj.LastName = p_ContactItemObj.LastName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressCity))
                    rdoContObj.MailingAddressCity = p_ContactItemObj.MailingAddressCity;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressCountry))
                    rdoContObj.MailingAddressCountry = p_ContactItemObj.MailingAddressCountry;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressPostalCode))
                    rdoContObj.MailingAddressPostalCode = p_ContactItemObj.MailingAddressPostalCode;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressPostOfficeBox))
                    rdoContObj.MailingAddressPostOfficeBox = p_ContactItemObj.MailingAddressPostOfficeBox;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressState))
                    rdoContObj.MailingAddressState = p_ContactItemObj.MailingAddressState;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddressStreet))
                    rdoContObj.MailingAddressStreet = p_ContactItemObj.MailingAddressStreet;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MailingAddress))
                    rdoContObj.MailingAddress = p_ContactItemObj.MailingAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ManagerName))
                    rdoContObj.ManagerName = p_ContactItemObj.ManagerName;
                // Both branches end with exactly "IPM.Contact". The equality test is ordinal and
                // case-sensitive, so "ipm.contact" or "IPM.Contact.Custom" from the source is
                // replaced by "IPM.Contact", as is an empty or null value.
                if (!String.IsNullOrEmpty(p_ContactItemObj.MessageClass) && "IPM.Contact" == p_ContactItemObj.MessageClass)
                    rdoContObj.MessageClass = p_ContactItemObj.MessageClass;
                else
                    rdoContObj.MessageClass = "IPM.Contact";
                if (!String.IsNullOrEmpty(p_ContactItemObj.MiddleName))
                    rdoContObj.MiddleName = p_ContactItemObj.MiddleName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Mileage))
                    rdoContObj.Mileage = p_ContactItemObj.Mileage;
                if (!String.IsNullOrEmpty(p_ContactItemObj.MobileTelephoneNumber))
                    rdoContObj.MobileTelephoneNumber = p_ContactItemObj.MobileTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.NetMeetingAlias))
                    rdoContObj.NetMeetingAlias = p_ContactItemObj.NetMeetingAlias;
                if (!String.IsNullOrEmpty(p_ContactItemObj.NetMeetingServer))
                    rdoContObj.NetMeetingServer = p_ContactItemObj.NetMeetingServer;
                if (!String.IsNullOrEmpty(p_ContactItemObj.NickName))
                    rdoContObj.NickName = p_ContactItemObj.NickName;
                if (p_ContactItemObj.NoAging)
                    rdoContObj.NoAging = p_ContactItemObj.NoAging;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
                    rdoContObj.OfficeLocation = p_ContactItemObj.OfficeLocation;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OrganizationalIDNumber))
                    rdoContObj.OrganizationalIDNumber = p_ContactItemObj.OrganizationalIDNumber;
                if (p_ContactItemObj.OriginatorDeliveryReportRequested)
                    rdoContObj.OriginatorDeliveryReportRequested = p_ContactItemObj.OriginatorDeliveryReportRequested;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCity))
                    rdoContObj.OtherAddressCity = p_ContactItemObj.OtherAddressCity;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountry))
                    rdoContObj.OtherAddressCountry = p_ContactItemObj.OtherAddressCountry;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostalCode))
                    rdoContObj.OtherAddressPostalCode = p_ContactItemObj.OtherAddressPostalCode;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostOfficeBox))
                    rdoContObj.OtherAddressPostOfficeBox = p_ContactItemObj.OtherAddressPostOfficeBox;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressState))
                    rdoContObj.OtherAddressState = p_ContactItemObj.OtherAddressState;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressStreet))
                    rdoContObj.OtherAddressStreet = p_ContactItemObj.OtherAddressStreet;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddress))
                    rdoContObj.OtherAddress = p_ContactItemObj.OtherAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherFaxNumber))
                    rdoContObj.OtherFaxNumber = p_ContactItemObj.OtherFaxNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.OtherTelephoneNumber))
                    rdoContObj.OtherTelephoneNumber = p_ContactItemObj.OtherTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.PagerNumber))
                    rdoContObj.PagerNumber = p_ContactItemObj.PagerNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.PersonalHomePage))
                    rdoContObj.PersonalHomePage = p_ContactItemObj.PersonalHomePage;
                if (!String.IsNullOrEmpty(p_ContactItemObj.PrimaryTelephoneNumber))
                    rdoContObj.PrimaryTelephoneNumber = p_ContactItemObj.PrimaryTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Profession))
                    rdoContObj.Profession = p_ContactItemObj.Profession;
                if (!String.IsNullOrEmpty(p_ContactItemObj.RadioTelephoneNumber))
                    rdoContObj.RadioTelephoneNumber = p_ContactItemObj.RadioTelephoneNumber;
                if (p_ContactItemObj.ReadReceiptRequested)
                    rdoContObj.ReadReceiptRequested = p_ContactItemObj.ReadReceiptRequested;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ReceivedByName))
                    rdoContObj.ReceivedByName = p_ContactItemObj.ReceivedByName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ReceivedOnBehalfOfName))
                    rdoContObj.ReceivedOnBehalfOfName = p_ContactItemObj.ReceivedOnBehalfOfName;
                if (p_ContactItemObj.ReceivedTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.ReceivedTime = p_ContactItemObj.ReceivedTime;
                if (p_ContactItemObj.RecipientReassignmentProhibited)
                    rdoContObj.RecipientReassignmentProhibited = p_ContactItemObj.RecipientReassignmentProhibited;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ReferredBy))
                    rdoContObj.ReferredBy = p_ContactItemObj.ReferredBy;
                if (p_ContactItemObj.ReminderOverrideDefault)
                    rdoContObj.ReminderOverrideDefault = p_ContactItemObj.ReminderOverrideDefault;
                if (p_ContactItemObj.ReminderPlaySound)
                    rdoContObj.ReminderPlaySound = p_ContactItemObj.ReminderPlaySound;
                // Unlike the other booleans, ReminderSet is written in both cases, so a false in
                // the source clears a reminder already set on the target.
                if (p_ContactItemObj.ReminderSet)
                    rdoContObj.ReminderSet = true;
                else
                    rdoContObj.ReminderSet = false;
                if (!String.IsNullOrEmpty(p_ContactItemObj.ReminderSoundFile))
                    rdoContObj.ReminderSoundFile = p_ContactItemObj.ReminderSoundFile;
                // ReminderTime is written after ReminderSet. A sentinel date leaves the time
                // unchanged even when ReminderSet is true.
                if (p_ContactItemObj.ReminderTime != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.ReminderTime = p_ContactItemObj.ReminderTime;
                if (!String.IsNullOrEmpty(p_ContactItemObj.RTFBody))
                    rdoContObj.RTFBody = p_ContactItemObj.RTFBody;
                // Values 1 to 3 are cast to rdoMailingAddress. Zero and anything outside that
                // range are skipped.
                if (p_ContactItemObj.SelectedMailingAddress > 0 && p_ContactItemObj.SelectedMailingAddress < 4)
                    rdoContObj.SelectedMailingAddress = (rdoMailingAddress)p_ContactItemObj.SelectedMailingAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SenderEmailAddress))
                    rdoContObj.SenderEmailAddress = p_ContactItemObj.SenderEmailAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SenderEmailType))
                    rdoContObj.SenderEmailType = p_ContactItemObj.SenderEmailType;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SenderEntryID))
                    rdoContObj.SenderEntryID = p_ContactItemObj.SenderEntryID;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SenderName))
                    rdoContObj.SenderName = p_ContactItemObj.SenderName;
                // Sensitivity accepts 0 to 3, so unlike most numeric fields here a zero is
                // written.
                if ( p_ContactItemObj.Sensitivity >= 0 && p_ContactItemObj.Sensitivity < 4)
                    rdoContObj.Sensitivity = p_ContactItemObj.Sensitivity;
                if (p_ContactItemObj.SentOn != DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture))
                    rdoContObj.SentOn = p_ContactItemObj.SentOn;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SentOnBehalfOfEmailAddress))
                    rdoContObj.SentOnBehalfOfEmailAddress = p_ContactItemObj.SentOnBehalfOfEmailAddress;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SentOnBehalfOfEmailType))
                    rdoContObj.SentOnBehalfOfEmailType = p_ContactItemObj.SentOnBehalfOfEmailType;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SentOnBehalfOfEntryID))
                    rdoContObj.SentOnBehalfOfEntryID = p_ContactItemObj.SentOnBehalfOfEntryID;
                if (!String.IsNullOrEmpty(p_ContactItemObj.SentOnBehalfOfName))
                    rdoContObj.SentOnBehalfOfName = p_ContactItemObj.SentOnBehalfOfName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Spouse))
                    rdoContObj.Spouse = p_ContactItemObj.Spouse;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Subject))
                    rdoContObj.Subject = p_ContactItemObj.Subject;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Suffix))
                    rdoContObj.Suffix = p_ContactItemObj.Suffix;
                if (!String.IsNullOrEmpty(p_ContactItemObj.TelexNumber))
                    rdoContObj.TelexNumber = p_ContactItemObj.TelexNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.Title))
                    rdoContObj.Title = p_ContactItemObj.Title;
                if (!String.IsNullOrEmpty(p_ContactItemObj.To))
                    rdoContObj.To = p_ContactItemObj.To;
                if (!String.IsNullOrEmpty(p_ContactItemObj.TTYTDDTelephoneNumber))
                    rdoContObj.TTYTDDTelephoneNumber = p_ContactItemObj.TTYTDDTelephoneNumber;
                if (!String.IsNullOrEmpty(p_ContactItemObj.User1))
                    rdoContObj.User1 = p_ContactItemObj.User1;
                if (!String.IsNullOrEmpty(p_ContactItemObj.User2))
                    rdoContObj.User2 = p_ContactItemObj.User2;
                if (!String.IsNullOrEmpty(p_ContactItemObj.User3))
                    rdoContObj.User3 = p_ContactItemObj.User3;
                if (!String.IsNullOrEmpty(p_ContactItemObj.User4))
                    rdoContObj.User4 = p_ContactItemObj.User4;
                if (!String.IsNullOrEmpty(p_ContactItemObj.UserCertificate))
                    rdoContObj.UserCertificate = p_ContactItemObj.UserCertificate;
                if (!String.IsNullOrEmpty(p_ContactItemObj.VotingOptions))
                    rdoContObj.VotingOptions = p_ContactItemObj.VotingOptions;
                if (!String.IsNullOrEmpty(p_ContactItemObj.VotingResponse))
                    rdoContObj.VotingResponse = p_ContactItemObj.VotingResponse;
                if (!String.IsNullOrEmpty(p_ContactItemObj.WebPage))
                    rdoContObj.WebPage = p_ContactItemObj.WebPage;
                if (!String.IsNullOrEmpty(p_ContactItemObj.YomiCompanyName))
                    rdoContObj.YomiCompanyName = p_ContactItemObj.YomiCompanyName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.YomiFirstName))
                    rdoContObj.YomiFirstName = p_ContactItemObj.YomiFirstName;
                if (!String.IsNullOrEmpty(p_ContactItemObj.YomiLastName))
                    rdoContObj.YomiLastName = p_ContactItemObj.YomiLastName;
                // Flags is always written, with no guard, as a long under tag 0x0E070003. Zero is
                // written too, and a failure here reaches the outer catch.
                rdoContObj.Fields[0x0E070003] = (long)p_ContactItemObj.Flags;

                // From here each extra field sits in its own try with an empty catch. A failing
                // tag leaves only that field unset and never makes the method return false. Some
                // keys are hex strings and others are named-property keys.
                try
                {
                    // ReplyRequested and ResponseRequested are written only when true, keyed by
                    // hex tag strings.
                    if (p_ContactItemObj.ReplyRequested)
                        rdoContObj.Fields["0x0C17000B"] = p_ContactItemObj.ReplyRequested;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (p_ContactItemObj.ResponseRequested)
                        rdoContObj.Fields["0x0063000B"] = p_ContactItemObj.ResponseRequested;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // The reminder lead time in minutes is written only when positive, under the
                    // named key ending 85010003.
                    if (p_ContactItemObj.ReminderMinutesBeforeStart > 0)
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85010003"] = p_ContactItemObj.ReminderMinutesBeforeStart;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // TaskMode is written only when positive.
                    if (p_ContactItemObj.TaskMode > 0)
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85180003"] = p_ContactItemObj.TaskMode;
                }
                catch (Exception exception)
                {
                }
                // The fax numbers 1 to 3 each have an email address, an address type and an
                // original display name, written to separate named keys in the order 2, 3, 1. Each
                // write stands alone, so the order has no effect on the result.
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax2EmailAddress))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80C3001F"] = p_ContactItemObj.Fax2EmailAddress;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax3EmailAddress))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80D3001F"] = p_ContactItemObj.Fax3EmailAddress;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax1EmailAddress))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80B3001F"] = p_ContactItemObj.Fax1EmailAddress;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax2AddrType))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80C2001F"] = p_ContactItemObj.Fax2AddrType;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax3AddrType))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80D2001F"] = p_ContactItemObj.Fax3AddrType;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax1AddrType))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80B2001F"] = p_ContactItemObj.Fax1AddrType;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax2OriginalDisplayName))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80C4001F"] = p_ContactItemObj.Fax2OriginalDisplayName;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax3OriginalDisplayName))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80D4001F"] = p_ContactItemObj.Fax3OriginalDisplayName;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Fax1OriginalDisplayName))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80B4001F"] = p_ContactItemObj.Fax1OriginalDisplayName;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.ReferredBy2))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/800E001F"] = p_ContactItemObj.ReferredBy2;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.WorkAddressCountryCode))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80DB001F"] = p_ContactItemObj.WorkAddressCountryCode;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountryCode))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80DA001F"] = p_ContactItemObj.HomeAddressCountryCode;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountryCode))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80DC001F"] = p_ContactItemObj.OtherAddressCountryCode;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_ContactItemObj.AddressCountryCode))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80DD001F"] = p_ContactItemObj.AddressCountryCode;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // Location goes to the hex tag string 0x3A0D001F.
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Location))
                        rdoContObj.Fields["0x3A0D001F"] = p_ContactItemObj.Location;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // The character-set value is written only when positive.
                    if (p_ContactItemObj.ContactCharSet > 0)
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80230003"] = p_ContactItemObj.ContactCharSet;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // ConfDefServerIndex is written when zero or more, so index 0 is stored and
                    // only negative values are skipped.
                    if (p_ContactItemObj.ConfDefServerIndex >= 0)
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80570003"] = p_ContactItemObj.ConfDefServerIndex;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // ConfServerNames is passed as a single string to the named key ending
                    // 8056101F.
                    if (!String.IsNullOrEmpty(p_ContactItemObj.ConfServerNames))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/8056101F"] = p_ContactItemObj.ConfServerNames;
                }
                catch (Exception exception)
                {
                }
                try
                {
                    // Second write of Contacts to the same named key. An exception here is
                    // swallowed.
                    if (!String.IsNullOrEmpty(p_ContactItemObj.Contacts))
                        rdoContObj.Fields["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F"] = p_ContactItemObj.Contacts;
                }
                catch (Exception exception)
                {
                }
                
                // True means the copy reached the end. Attachments that failed were only logged,
                // and extra fields that failed were swallowed, so some values may still be
                // missing.
                return true;
            }
            catch (Exception exp)
            {
                // Message and stack trace are logged. Everything written to rdoContObj before the
                // failure remains, and the caller gets false.
                m_objLogFile.LogInformation(exp.Message);
                m_objLogFile.LogInformation(exp.StackTrace);
                return false;
            }
            finally
            {
            }
        }

    }
}
