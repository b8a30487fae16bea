using System;
using Redemption;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// Saves a mail into the folder of the store currently open (the one m_pstFileName
        /// names), creating the folder when it is missing. The mail's attachments go with it.
        /// </summary>
        private bool saveSysEmailToPST(Mail p_objMail, string p_strEmlPath, string p_strFolderPath, string p_strPstPath, out string p_strDuplicateEmlPath, bool p_bIsDraft)
        {
            string FUNCTION_NAME = "saveSysEmailToPST";
            bool l_bSaved = false;
            p_strDuplicateEmlPath = null;
            try
            {
                RDOFolder l_objFolder = CreateFolderIfNotPresent(p_strFolderPath);
                RDOMail l_objRDOMail = (RDOMail)l_objFolder.Items.Add(rdoItemType.olMailItem);
                if (EmailItemToRDOMail(p_objMail, ref l_objRDOMail, p_bIsDraft))
                {
                    l_objRDOMail.Save();
                    l_bSaved = true;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, e);
            }
            return l_bSaved;
        }

        /// <summary>
        /// Goes on in a new store at p_strNewPstPath once the current one is past its size limit.
        /// </summary>
        private void splitNewPST(string p_strNewPstPath)
        {
            CreatePST(p_strNewPstPath, Mode.PST);
        }

        /// <summary>
        /// Closes the store: nothing more is written to it.
        /// </summary>
        public override void Release()
        {
            m_RDOFolderDest = null;
            m_RDOPstStoreDest = null;
            m_RDOSessionForDest = null;
        }
    }
}
