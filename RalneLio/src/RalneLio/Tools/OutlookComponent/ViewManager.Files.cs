using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// The state the view manager keeps of the added files, the views and the export, and the
    /// adding, browsing and removing of files.
    /// </summary>
    internal static partial class ViewManager
    {
        #region Class Variables

        private const string CLASS_NAME = "ViewManager";
        private static Logger.ExceptionLogger LogObj = new Logger.ExceptionLogger(CLASS_NAME);

        internal static Dictionary<string, IReader2> m_ReaderId_ReaderObj = new Dictionary<string, IReader2>();
        internal static Dictionary<string, IReader2> m_FilePath_ReaderObj = new Dictionary<string, IReader2>();
        internal static Dictionary<string, string> m_ReaderId_FilePath = new Dictionary<string, string>();
        internal static Dictionary<string, ScanType> m_Readerid_ScanType = new Dictionary<string, ScanType>();
        /// <summary>
        /// For each reader, the table of each folder shown, by the folder's key.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, DataTable>> m_ReaderId_Dict = new Dictionary<string, Dictionary<string, DataTable>>();
        /// <summary>
        /// The folder tables of the reader whose folder is shown (its entry in m_ReaderId_Dict).
        /// </summary>
        internal static Dictionary<string, DataTable> m_FoldId_Dt_Dict;
        internal static Dictionary<string, ArrayList> m_SelectedMailFolders;
        internal static ArrayList m_lstExportMap;
        internal static TORTEZA.Writer.IWriter m_IWriterObj;
        internal static Common.ExportAs m_ExportType;
        internal static string m_DestFileName;
        internal static string m_DestFolderPath;
        internal static Common.NamingConvention m_NamingConv;
        internal static Common.ExportInfo m_ExpInfoObj;
        internal static volatile bool m_ExpStopFlag;
        internal static bool PathChanged;
        internal static int ExpItmCnt;
        internal static string m_CurrentlyViewedReadrId;
        internal static Dictionary<string, UserControl> ViewDict = new Dictionary<string, UserControl>();
        internal static OutlookStyleUIView OutlookStyleUIObj;

        /// <summary>
        /// The table, and its view, that a folder's items fill while the reader hands them back.
        /// </summary>
        private static DataTable m_dtFilling;
        private static ViewUserControl m_FillingView;

        #endregion

        #region Files

        /// <summary>
        /// Opens the file with a reader, keeps it and shows its folders; false when the file
        /// cannot be read or is open already.
        /// </summary>
        internal static bool AddFile(string p_strFilePath, ScanType p_ScanType)
        {
            try
            {
                // The program's own paths are kept in the '\' form that its export code splits on.
                string l_strFilePath = p_strFilePath.Replace('/', '\\');
                if (m_FilePath_ReaderObj.ContainsKey(l_strFilePath))
                    return false;
                IReader2 l_objReader = new TORTEZA.Reader.OST.OSTReader();
                if (!l_objReader.OpenFile(l_strFilePath, p_ScanType))
                    return false;
                string l_strReaderId = l_objReader.m_ReaderGuid.ToString();
                m_ReaderId_ReaderObj[l_strReaderId] = l_objReader;
                m_FilePath_ReaderObj[l_strFilePath] = l_objReader;
                m_ReaderId_FilePath[l_strReaderId] = l_strFilePath;
                m_Readerid_ScanType[l_strReaderId] = p_ScanType;
                m_ReaderId_Dict[l_strReaderId] = new Dictionary<string, DataTable>();
                l_objReader.OnItemFound += Reader_OnItemFound;
                OutlookStyleUIObj.AddFileNode(l_strFilePath, l_objReader.GetFolders());
                return true;
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "AddFile", ex);
                return false;
            }
        }

        /// <summary>
        /// The key of a folder in the tree and in the folder tables: its unique ID without the
        /// trailing type part.
        /// </summary>
        internal static string FolderKey(FolderID p_objFolderID)
        {
            string l_strKey = p_objFolderID.GetUniqueFolderID();
            return l_strKey.Remove(l_strKey.LastIndexOf('_'));
        }

        /// <summary>
        /// The view for the folder, showing the folder's items (read once, then kept).
        /// </summary>
        internal static ViewUserControl ShowFolder(Folder p_objFolder)
        {
            try
            {
                string l_strReaderId = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                string l_strKey = FolderKey(p_objFolder.m_objFolderID);
                ViewUserControl l_objView = (ViewUserControl)ViewDict[ViewName(p_objFolder.m_FolderType)];
                m_CurrentlyViewedReadrId = l_strReaderId;
                m_FoldId_Dt_Dict = m_ReaderId_Dict[l_strReaderId];
                if (!m_FoldId_Dt_Dict.ContainsKey(l_strKey))
                {
                    m_dtFilling = l_objView.NewTable();
                    m_FillingView = l_objView;
                    GetParams l_objParams = new GetParams();
                    l_objParams.EnumMode = Mode.IdMode;
                    l_objParams.AttachFilter = new AttachFilterOptions();
                    m_ReaderId_ReaderObj[l_strReaderId].GetFolderItems(l_objParams, p_objFolder.m_objFolderID);
                    m_FoldId_Dt_Dict[l_strKey] = m_dtFilling;
                    m_dtFilling = null;
                }
                l_objView.ShowTable(m_FoldId_Dt_Dict[l_strKey]);
                return l_objView;
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ShowFolder", ex);
                return null;
            }
        }

        private static string ViewName(FolderType p_FolderType)
        {
            switch (p_FolderType)
            {
                case FolderType.Calendar: return typeof(CalendarsViewUserControl).Name;
                case FolderType.Contacts:
                case FolderType.DistributionList: return typeof(ContactsViewUserControl).Name;
                case FolderType.Tasks: return typeof(TasksViewUserControl).Name;
                case FolderType.Notes: return typeof(NotesViewUserControl).Name;
                case FolderType.Journal: return typeof(JournalsViewUserControl).Name;
                default: return typeof(MailsViewUserControl).Name;
            }
        }

        /// <summary>
        /// The reader hands back a folder's items: in IdMode they fill the folder's table, in
        /// FolderMode (a folder whose items were never shown) they are exported.
        /// </summary>
        private static void Reader_OnItemFound(IReader2 p_objReader, GetParams p_objParams, GenericItemID p_objItemID, GenericMessageItem p_objItem)
        {
            try
            {
                if (p_objParams.EnumMode == Mode.IdMode && null != m_dtFilling)
                    m_FillingView.AddRow(m_dtFilling, p_objItemID, p_objItem);
                else if (p_objParams.EnumMode == Mode.FolderMode && !m_ExpStopFlag && !(Common.IsDemoVersion && ExpItmCnt >= 25))
                {
                    string l_strFolderPath;
                    Folder l_objFolder = (Folder)OutlookStyleUIObj.GetFolderFromFolderListTreeView(FolderKey(p_objItemID.m_objFolderID), p_objReader.m_strSrcFilePath, out l_strFolderPath);
                    ExportItem(p_objItemID, l_objFolder, m_ExpInfoObj);
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "Reader_OnItemFound", ex);
            }
        }

        /// <summary>
        /// The item with the ID, from its reader.
        /// </summary>
        internal static GenericMessageItem GetItem(GenericItemID p_objItemID)
        {
            try
            {
                IReader2 l_objReader = m_ReaderId_ReaderObj[p_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID];
                GetParams l_objParams = new GetParams();
                l_objParams.EnumMode = Mode.NO_ACCEPT;
                l_objParams.AttachFilter = new AttachFilterOptions();
                if (p_objItemID is MailID) return l_objReader.GetMail(l_objParams, (MailID)p_objItemID);
                if (p_objItemID is AppointmentID) return l_objReader.GetCalendar(l_objParams, (AppointmentID)p_objItemID);
                if (p_objItemID is ContactID) return l_objReader.GetContact(l_objParams, (ContactID)p_objItemID);
                if (p_objItemID is DistributionListID) return l_objReader.GetDistributionList(l_objParams, (DistributionListID)p_objItemID);
                if (p_objItemID is NoteID) return l_objReader.GetNote(l_objParams, (NoteID)p_objItemID);
                if (p_objItemID is TaskID) return l_objReader.GetTask(l_objParams, (TaskID)p_objItemID);
                if (p_objItemID is JournalID) return l_objReader.GetJournal(l_objParams, (JournalID)p_objItemID);
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "GetItem", ex);
            }
            return null;
        }

        /// <summary>
        /// Empties every view and the preview.
        /// </summary>
        private static void ClearUserControls()
        {
            foreach (UserControl l_objView in ViewDict.Values)
                ((ViewUserControl)l_objView).ClearView();
            if (null != OutlookStyleUIObj)
                OutlookStyleUIObj.ClearPreview();
        }

        /// <summary>
        /// Deletes the files left in the program's temp folder.
        /// </summary>
        private static void ClearTempFiles()
        {
            try
            {
                if (Directory.Exists(UserInput.TempFolderPath))
                    foreach (string l_strFile in Directory.GetFiles(UserInput.TempFolderPath))
                        File.Delete(l_strFile);
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ClearTempFiles", ex);
            }
        }

        #endregion
    }
}
