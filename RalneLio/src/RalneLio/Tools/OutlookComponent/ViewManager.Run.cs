using System;
using System.Collections;
using System.IO;
using System.Xml;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// The start of an export, the single-item export's writer, and the names the exports use.
    /// </summary>
    internal static partial class ViewManager
    {
        #region Export

        /// <summary>
        /// Runs the export the info asks for and returns its map of "source,output" lines. A stop
        /// asked for (m_ExpStopFlag) ends it before the next item.
        /// </summary>
        internal static ArrayList Export(Common.ExportInfo p_ExpInfoObj)
        {
            m_lstExportMap = new ArrayList();
            switch (p_ExpInfoObj.ExportType)
            {
                case Common.ExportType.ExpFolders:
                    ExportFolders(p_ExpInfoObj);
                    break;
                case Common.ExportType.ExpSelectedItems:
                    ExportAllSelectedItems(p_ExpInfoObj);
                    break;
                case Common.ExportType.ExpSingleItem:
                    ExportOneItem(p_ExpInfoObj);
                    break;
            }
            return m_lstExportMap;
        }

        /// <summary>
        /// Sets the export state and the writer for ExportSingleItem, as ExportFolders does for a
        /// folder, and releases the writer after it.
        /// </summary>
        private static void ExportOneItem(Common.ExportInfo p_ExpInfoObj)
        {
            try
            {
                ExpItmCnt = 0;
                m_ExportType = p_ExpInfoObj.ExpAs;
                m_DestFileName = p_ExpInfoObj.DestFileNameWithOutExt;
                m_DestFolderPath = p_ExpInfoObj.DestFolderPath;
                m_NamingConv = p_ExpInfoObj.NameConv;
                m_ExpInfoObj = p_ExpInfoObj;
                m_IWriterObj = null;
                if (m_ExpStopFlag)
                    return;
                GenericItemID l_objItemID = (GenericItemID)p_ExpInfoObj.ExportItem;
                IReader2 l_objReader = m_ReaderId_ReaderObj[l_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID];
                string l_strDestPath = p_ExpInfoObj.DestFolderPath;
                if (p_ExpInfoObj.ExpAs != Common.ExportAs.EML)
                {
                    CreateWriterParams l_objParams = new CreateWriterParams();
                    l_objParams.objMode = Mode.PST;
                    l_objParams.SizeLimit = p_ExpInfoObj.IsSplitPSTSelected ? p_ExpInfoObj.SplitCount : 19;
                    if (p_ExpInfoObj.ExpAs == Common.ExportAs.PST)
                    {
                        // "box.ost" gives "box.pst", or "box(1).pst" when that exists.
                        string l_strName = Path.GetFileNameWithoutExtension(l_objReader.m_strSrcFilePath.Substring(l_objReader.m_strSrcFilePath.LastIndexOf('\\') + 1));
                        l_strDestPath = p_ExpInfoObj.DestFolderPath + "\\" + l_strName + ".pst";
                        for (int l_nCount = 1; File.Exists(l_strDestPath); l_nCount++)
                            l_strDestPath = p_ExpInfoObj.DestFolderPath + "\\" + l_strName + "(" + l_nCount + ").pst";
                    }
                    l_objParams.p_strPath = l_strDestPath;
                    string l_strWriterClass, l_strWriterAssembly;
                    GetClassNameFromWriterXMLFile(p_ExpInfoObj.WriterName, out l_strWriterClass, out l_strWriterAssembly);
                    m_IWriterObj = (TORTEZA.Writer.IWriter)new TORTEZA.WriterManager.WriterManager().GetWriter(
                        UserInput.DynamicDllPath + "\\" + l_strWriterAssembly, l_strWriterClass, new object[] { l_objParams });
                }
                AddFiles(l_objReader.m_strSrcFilePath, l_strDestPath);
                ExportSingleItem(p_ExpInfoObj);
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ExportOneItem", ex);
            }
            finally
            {
                if (null != m_IWriterObj)
                {
                    m_IWriterObj.Release();
                    m_IWriterObj = null;
                }
            }
        }

        /// <summary>
        /// The factory class and the assembly of the writer named in the writer list
        /// (Writers.xml in the writers' folder); empty when it is not listed.
        /// </summary>
        internal static void GetClassNameFromWriterXMLFile(string p_strWriterName, out string p_strClassName, out string p_strAssembly)
        {
            p_strClassName = p_strAssembly = string.Empty;
            try
            {
                XmlDocument l_objList = new XmlDocument();
                l_objList.Load(Path.Combine(UserInput.DynamicDllPath, "Writers.xml"));
                foreach (XmlElement l_objWriter in l_objList.GetElementsByTagName("Writer"))
                {
                    if (l_objWriter.GetAttribute("Name") == p_strWriterName)
                    {
                        p_strClassName = l_objWriter.GetAttribute("Class");
                        p_strAssembly = l_objWriter.GetAttribute("Assembly");
                    }
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "GetClassNameFromWriterXMLFile", ex);
            }
        }

        #endregion

        #region Names

        /// <summary>
        /// A mail's file name by the naming convention, from its subject, date and sender.
        /// </summary>
        internal static string GetFileNameFromNamingConvention(Common.NamingConvention p_NameConv, Mail p_objMail)
        {
            string l_strSubject = string.IsNullOrEmpty(p_objMail.Subject) ? "no_Subject" : p_objMail.Subject;
            DateTime l_dtDate = p_objMail.SentOn != DateTime.MinValue ? p_objMail.SentOn : p_objMail.ReceivedDateTime;
            string l_strDate = l_dtDate.ToString("yyyyMMddHHmm");
            switch (p_NameConv)
            {
                case Common.NamingConvention.SubjectDate: return l_strSubject + "_" + l_strDate;
                case Common.NamingConvention.DateSubject: return l_strDate + "_" + l_strSubject;
                case Common.NamingConvention.SenderSubject: return (p_objMail.SenderName ?? p_objMail.SenderEmailAddress) + "_" + l_strSubject;
                default: return l_strSubject;
            }
        }

        /// <summary>
        /// The name without the characters a Windows file name cannot hold.
        /// </summary>
        internal static string RemoveInvalidCharsFromFileName(string p_strFileName)
        {
            return TORTEZA.Writer.FileWriter.RemoveInvalidChars(p_strFileName).Trim();
        }

        /// <summary>
        /// A folder's path inside the output PST: its tree path without the source file, so
        /// "\box.ost\Inbox\Sub" gives "\Inbox\Sub".
        /// </summary>
        private static string getValidFolderPath(string p_strPath, string p_strSrcExtension, Type p_WriterType)
        {
            string l_strPath = p_strPath.TrimStart('\\');
            return l_strPath.Substring(l_strPath.IndexOf('\\'));
        }

        #endregion
    }
}
