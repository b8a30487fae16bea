/*
 * Writes messaging items such as mail, contacts, appointments, tasks, notes and journal entries
 * into a PST store through Redemption RDO objects. The constructor opens the store through
 * CreatePST: APPEND mode logs on to the given file, and any other mode creates a new store under
 * the first free "(n)" name. Each item entry point first calls SplitPSTIfMaxSizeExceeded, which
 * may move writing to a new numbered file. It then hands every item to Add, which dispatches on
 * the item's IPM class type to a per-type save method. Each item raises one success or failure
 * event. m_pstFileName, m_originalPSTFileName and m_splitPstCount carry the current and next file
 * names across calls.
 */
using System;
using TORTEZA.SysMessagingItems;
using Logger;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Redemption;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using CreateParams = TORTEZA.Writer.CreateParams;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        private const string CLASS_NAME = "RedemptionWriter";
        /// <summary>
        /// Static, so every instance logs through the same logger.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger(CLASS_NAME);
        /// <summary>
        /// Suffix for the next split file; it starts at 0, so the first split is named
        /// "&lt;original&gt;_0.pst".
        /// </summary>
        private int m_splitPstCount = 0;
        /// <summary>
        /// A limit in the same unit SplitPSTIfMaxSizeExceeded computes, file length divided by
        /// BytesToGBConversionUnit. The constructor replaces the default.
        /// </summary>
        private double m_PSTMaxFileSize = CommonMessageLiterals.PSTMaxFileSizeLimit;
        /// <summary>
        /// The file currently written to. Split checks measure it and mail saves receive it, so it
        /// must name the active store.
        /// </summary>
        public string m_pstFileName = null;
        /// <summary>
        /// Base for split file names. It keeps the requested path even when CreatePST chose a "(n)"
        /// variant, so "a.pst" created as "a(1).pst" still splits to "a_0.pst".
        /// </summary>
        public string m_originalPSTFileName = null;
        private Mode m_pstFileMode = 0;
        /// <summary>
        /// The session, store and IPM root folder that CreatePST sets. They stay null if logon
        /// fails, since CreatePST only logs its errors.
        /// </summary>
        private RDOSession m_RDOSessionForDest = null;
        private RDOPstStore m_RDOPstStoreDest = null;
        private RDOFolder m_RDOFolderDest = null;
        /// <summary>
        /// A new Guid is generated for every instance in the constructor.
        /// </summary>
        private Guid m_guid;

        /// <summary>
        /// Parameterized constructor of RedemptionWriter class
        /// </summary>
        public RedemptionWriter(Mode p_PSTFileMode, string p_filePath, long p_PSTMaxFileSize)
        {
            string FUNCTION_NAME = "AddFolder";
            try
            {
                // CreatePST catches and logs its own errors, so the fields below are set even when
                // the store could not be opened or created. A new store under a free name puts
                // that name in m_pstFileName.
                m_pstFileName = p_filePath;
                CreatePST(p_filePath, p_PSTFileMode);
                // Assigned after CreatePST, so the split base is the caller's path and not the
                // free name CreatePST may have picked.
                m_originalPSTFileName = p_filePath;
                // The long argument widens to double for the comparison in
                // SplitPSTIfMaxSizeExceeded.
                m_PSTMaxFileSize = p_PSTMaxFileSize;
                m_guid = Guid.NewGuid();
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, " Exception :" + e);
            }
        }

        /// <summary>
        /// 	Method to create the PST
        /// </summary>
        private void CreatePST(string p_fileName, Mode p_pstFileMode)
        {
            string FUNCTION_NAME = "createPST";
            try
            {
                // Only APPEND opens an existing file; every other mode creates a new one.
                if (p_pstFileMode == Mode.APPEND)
                {
                    try
                    {
                        // A null path throws into the catch below, which logs and returns with no
                        // session or store set.
                        if (p_fileName == null)
                            throw new PSTWriterException(PSTErrorCode.PathNull);

                        m_RDOSessionForDest = new RDOSession();                        
                        // Logs on to the existing file and uses its IPM root as the destination
                        // folder.
                        m_RDOPstStoreDest = m_RDOSessionForDest.LogonPstStore(p_fileName, 2, null, null, null);                        
                        m_RDOFolderDest = m_RDOPstStoreDest.IPMRootFolder;

                        if (m_RDOSessionForDest == null)
                            throw new PSTWriterException(PSTErrorCode.SessionNull);
                    }
                    catch (Exception e)
                    {
                        // Returning here leaves any fields set before the failure, for example a
                        // session without a store.
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + ":::p_pstFileMode == Mode.APPEND ->", " Exception :" + e);
                        return;
                    }

                }
                else
                {
                    m_RDOSessionForDest = new RDOSession();
                    // Counts up across loop passes, so names are tried as name(1).pst, name(2).pst
                    // and so on until one does not exist.
                    int count = 1;
                    try
                    {
                        string fileNameExt = p_fileName;
                        while (File.Exists(fileNameExt))
                        {
                            // Each candidate is built from the original p_fileName, not the
                            // previous candidate, so suffixes never stack: report.pst, then
                            // report(1).pst, then report(2).pst. The extension is always ".pst".
                            string tempFileName = Path.GetFileNameWithoutExtension(p_fileName);
                            tempFileName = tempFileName + "(" + count++ + ").pst";
                            fileNameExt = Path.GetDirectoryName(p_fileName);
                            fileNameExt = Path.Combine(fileNameExt, tempFileName);
                        }

                        if (m_RDOSessionForDest == null)
                            return;
                        // The display name is the file name after the last backslash with ".pst"
                        // removed, e.g. C:\out\report(2).pst gives "report(2)".
                        string storeName = fileNameExt.Substring(fileNameExt.LastIndexOf('\\') + 1);
                        if (storeName.EndsWith(".pst")) storeName = storeName.Remove(storeName.IndexOf(".pst"), 4);
                        m_RDOPstStoreDest = m_RDOSessionForDest.LogonPstStore(fileNameExt, 1, storeName, null, null);
                        // Updated only after logon succeeds, so a failed create leaves the
                        // caller's path in m_pstFileName.
                        m_pstFileName = fileNameExt;
                        // Redemption's ValidateIPMTree makes sure the new store has its IPM folder
                        // tree before the root folder is read.
                        m_RDOPstStoreDest.ValidateIPMTree();
                        m_RDOFolderDest = m_RDOPstStoreDest.IPMRootFolder;
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + ":::else ->", " Exception :" + e);
                        return;
                    }
                }
               
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME,  " Exception :" +excep);
            }
        }

        /// <summary>
        /// This method will handle adding folders to PST
        /// </summary>
        public override bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string FUNCTION_NAME = "AddFolder";
            bool blnFolderCreated = false;

            RDOFolder objRDOFolder = null;            
            try
            {
                // A null folder goes to the outer catch and the method returns false.
                if (p_objFolder == null)
                    throw new PSTWriterException(PSTErrorCode.ObjectNull);
                       
                try
                {                    
                       // Success is judged only by CreateRDOFolder returning a non-null folder;
                       // the folder object is not kept.
                       objRDOFolder = CreateRDOFolder(p_objFolder);
                       if (objRDOFolder != null)
                           blnFolderCreated = true;
                }
                catch (Exception e)
                {
                   m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, " Exception :" + e);
                }               
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, e);
            }
            finally
            {
				objRDOFolder = null;
                p_objFolder = null;
            }
            return blnFolderCreated;
        }

        /// <summary>
        /// This method will handle adding new items into a folder
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems)
        {
            string FUNCTION_NAME = "AddFolderItems";
            bool itemCreated = false;
            string tempFile = string.Empty;
            string readerID = string.Empty;
            try
            {
                    // A null folder, folder path or item array throws here. The inner catch logs
                    // it, no per-item events are raised, and false is returned.
                    try
                    {
                        // splitting the pst if the size of the pst is greater than the max pst size allowed

                        SplitPSTIfMaxSizeExceeded();

                        // get the folder path of the folder that needs to be open                
                        string folderPath = p_objFolder.m_folderPath.ToString();
                        foreach (GenericMessageItem messageItem in p_objItems)
                        {
                            // A fresh ItemInfo per item keeps each event's subject, type and path
                            // separate.
                            ItemInfo infoObj = new ItemInfo();
                            readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                            infoObj.FolderPath = folderPath;
                            infoObj.ReaderID = readerID;
                            itemCreated = false;
                            try
                            {
                                // A null entry leaves itemCreated false, so it still raises a
                                // failure event.
                                if (messageItem != null)
                                {
                                    // itemCreated is passed by reference and reset for each
                                    // item. After the loop the method returns the result of the
                                    // last item processed.
                                    Add(ref itemCreated, ref folderPath, messageItem, ref infoObj);
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + " Outer", " Exception :" + e);
                            }
                            finally
                            {
                                // The finally makes sure each item raises exactly one event, even
                                // when Add throws.
                                if (itemCreated)
                                {
                                    RaiseOnExportSuccess(infoObj);
                                }
                                else
                                {
                                    infoObj.ErrorMsg = "Fail To Export";
                                    RaiseOnExportFailure(infoObj);
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + " Inner", " Exception :" + e);
                    }                

            }
            finally
            {
                p_objFolder = null;
            }
            return itemCreated;
        }

        /// <summary>
        /// This method will handle adding new items into a folder
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams[] p_objParams)
        {
            string FUNCTION_NAME = "AddFolderItems";
            bool itemCreated = false;
            string tempFile = string.Empty;
            string readerID = string.Empty;
            // Starts true, so a null or empty parameter array returns true without raising any
            // events. Any failed item or batch-level exception makes it false.
            bool isSuccess = true;
            try
            {
                try
                {
                    // splitting the pst if the size of the pst is greater than the max pst size allowed

                    SplitPSTIfMaxSizeExceeded();

                    // get the folder path of the folder that needs to be open
                    string folderPath = p_objFolder.m_folderPath.ToString();
                    if (p_objParams != null && p_objParams.Length > 0)
                    {
                        for (int counter = 0; counter < p_objParams.Length; counter++)
                        {
                            ItemInfo infoObj = new ItemInfo();
                            readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                            infoObj.FolderPath = folderPath;
                            infoObj.ReaderID = readerID;
                            itemCreated = false;
                            try
                            {
                                // A null CreateParams entry throws NullReferenceException here.
                                // The catch below logs it, and it is reported as a failed item.
                                if (p_objParams[counter].objGenericMsgItem != null)
                                {
                                    Add(ref itemCreated, ref folderPath, p_objParams[counter].objGenericMsgItem, ref infoObj);
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + " Outer", " Exception :" + e);
                            }
                            finally
                            {
                                if (itemCreated)
                                {
                                    RaiseOnExportSuccess(infoObj);
                                }
                                else
                                {
                                    // Unlike the other overload, this one reports whether every
                                    // item succeeded, not just the last one.
                                    isSuccess = false;
                                    infoObj.ErrorMsg = "Fail To Export";
                                    RaiseOnExportFailure(infoObj);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    isSuccess = false;
                    m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + " Inner", " Exception :" + e);
                }
            }
            finally
            {
                p_objFolder = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// Method to check if pst stream exceeds prescribed limit. If yes then split and create new pst stream
        /// </summary>
        

        private void SplitPSTIfMaxSizeExceeded()
        {
            // A null m_pstFileName throws from the FileInfo constructor, and a missing file throws
            // from Length. Both happen outside this method's try, so they reach the caller's
            // catch.
            FileInfo statsPST = new FileInfo(m_pstFileName);
            // Refresh makes Length read the file's current size rather than a value cached
            // earlier.
            statsPST.Refresh();
            // For example, a file three times BytesToGBConversionUnit bytes long gives 3.0, which
            // triggers a split when the limit is 2.
            double resultingTotalPSTFileSizeInGB = statsPST.Length / (double)CommonMessageLiterals.BytesToGBConversionUnit;
            
            string newPSTFileName = null;
            string newPSTFileNameWithExt = null;
            // The comparison is strict, so a file exactly at the limit is not split.
            if (resultingTotalPSTFileSizeInGB > m_PSTMaxFileSize)
            {
                try
                {
                    // Strips only a trailing ".pst", so C:\out\report.pst becomes
                    // C:\out\report_0.pst, then report_1.pst. A name without ".pst" gets the
                    // suffix appended to the whole name.
                    if (m_originalPSTFileName != null && m_originalPSTFileName.EndsWith(".pst"))
                        newPSTFileName = m_originalPSTFileName.Remove(m_originalPSTFileName.Length - 4, 4);
                    else
                        newPSTFileName = m_originalPSTFileName;
                    newPSTFileNameWithExt = newPSTFileName + "_" + m_splitPstCount + ".pst";

                    m_objLogFile.LogInformation("CREATED THE NEW PST FILE" + newPSTFileNameWithExt);
                    
                    // The name and counter advance before splitNewPST runs, so later size checks
                    // and mail saves target the new file even if splitNewPST throws.
                    m_pstFileName = newPSTFileNameWithExt;
                    m_splitPstCount++;

                    splitNewPST(newPSTFileNameWithExt);
                    
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->", " Exception :" + e);
                }

            }
        }

        public override bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams p_objParams)
        {
            bool itemCreated = false;
            string tempFile = string.Empty;
            string readerID = string.Empty;
            // Created before the try so the finally can raise an event even when the split check
            // or folder access throws.
            ItemInfo infoObj = new ItemInfo();
            try
            {
                // splitting the pst if the size of the pst is greater than the max pst size allowed
                SplitPSTIfMaxSizeExceeded();

                // get the folder path of the folder that needs to be open
                string folderPath = p_objFolder.m_folderPath.ToString();
                Mail sysEmailItem = null;

                readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                infoObj.FolderPath = folderPath;
                infoObj.ReaderID = readerID;
                // A null parameter object or message item leaves itemCreated false, which raises
                // one failure event.
                if (p_objParams != null)
                {
                    if (p_objParams.objGenericMsgItem != null)
                    {
                        Add(ref itemCreated, ref folderPath, p_objParams.objGenericMsgItem, ref infoObj);
                    }
                }   
            }
            catch (Exception e)
            {                
                m_objLogFile.LogError(CLASS_NAME, "AddItem", e);
            }
            finally
            {
                // Exactly one success or failure event is raised per call.
                if (itemCreated)
                {
                    RaiseOnExportSuccess(infoObj);
                }
                else
                {
                    infoObj.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(infoObj);
                }
            }
            return itemCreated;

        }

        private void Add(ref bool f_itemCreated, ref string FolderPath, GenericMessageItem f_messageItem, ref ItemInfo f_InfoObj)
        {
            // Types not listed fall to default and leave f_itemCreated unchanged. The callers
            // reset it to false, so such items are reported as failed.
            switch (f_messageItem.m_objIPMClassType)
            {
                case IPMClassType.IPM_MAIL:
                    {                        
                        // The cast throws if the item is not a Mail. The exception goes to the
                        // caller's catch and the item is reported as failed.
                        Mail sysEmailItem = (Mail)f_messageItem;                        
                        string emlFullPath = sysEmailItem.m_strEMLFilePath;
                        string duplicateEmlPath = null;
                        // FolderPath is passed by ref, so the renamed path stays in the caller's
                        // folderPath for later items in the same batch. For example,
                        // "($Inbox)\Projects" becomes "Inbox\Projects".
                        if (!string.IsNullOrEmpty(FolderPath))
                        {
                            if (FolderPath.Contains("($Inbox)")) FolderPath = FolderPath.Replace("($Inbox)", "Inbox");
                            if (FolderPath.Contains("($Sent)")) FolderPath = FolderPath.Replace("($Sent)", "Sent Items");
                            if (FolderPath.Contains("($Drafts)")) FolderPath = FolderPath.Replace("($Drafts)", "Drafts");
                        }
                        // Uses m_pstFileName, which already reflects any split made at the start
                        // of the call. The duplicate EML path that comes back is not used here.
                        f_itemCreated = saveSysEmailToPST(sysEmailItem, emlFullPath, FolderPath, m_pstFileName, out duplicateEmlPath, false);

                        // Filled after the save, so an exception from saveSysEmailToPST leaves
                        // these fields unset in the failure event.
                        f_InfoObj.Subject = sysEmailItem.Subject;
                        f_InfoObj.Type = ItemType.MAIL;
                        f_InfoObj.EmlPath = sysEmailItem.m_strEMLFilePath;
                        break;
                    }
                case IPMClassType.IPM_CONTACT:
                    {                        
                        // Non-mail types receive the folder path without the
                        // ($Inbox)/($Sent)/($Drafts) renaming.
                        f_itemCreated = SaveContactToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.CONTACT;
                        break;
                    }
                case IPMClassType.IPM_DISTLIST:
                    {                        
                        f_itemCreated = SaveDistListToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.DISTLIST;
                        break;
                    }
                case IPMClassType.IPM_APPOINTMENT:
                    {                        
                        f_itemCreated = SaveAppointmentToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.CALENDER;
                        // For appointments the ICS file path is reported in the EmlPath field.
                        f_InfoObj.EmlPath = ((AppointmentItem)f_messageItem).ICSPath;
                        break;
                    }
                case IPMClassType.IPM_TASK:
                    {                        
                        f_itemCreated = SaveTaskItemToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.TASK;
                        break;
                    }
                case IPMClassType.IPM_STICKYNOTE:
                    {                        
                        f_itemCreated = SaveNoteItemToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.NOTES;
                        break;
                    }
                case IPMClassType.IPM_Journal:
                    {                        
                        f_itemCreated = SaveJournalItemToPST(f_messageItem, FolderPath);
                        f_InfoObj.Type = ItemType.JOURNEL;
                        break;
                    }
                default:
                    break;
            }
            f_messageItem = null;
        }

        private bool SaveAppointmentToPST(GenericMessageItem p_messageItem, string FolderPath)
        {
            string FUNCTION_NAME = "SaveAppointmentToPST";
           
            RDOFolder objFolder;
            

            string uid = null;
            RDORecurrencePattern pattern = null;
            
            try
            {
                // The result is true only when finding or creating the folder, the cast and
                // setProperties all finish without throwing. Any exception is logged and gives
                // false.
                objFolder = CreateFolderIfNotPresent(FolderPath);

                AppointmentItem aPointmentItem = (AppointmentItem)p_messageItem;

                bool ua = setProperties(aPointmentItem, objFolder);                            
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, " Exception :" + excep);
                return false;
            }
            return true;
        }
    }
}
