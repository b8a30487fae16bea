/*
 * Checks that identifier types survive a round trip through their unique string forms. It also
 * checks that ViewManager's static selected-folder list adds and removes folder ids by value, and
 * that CFile reads a byte range at an offset and refuses a missing file.
 */
using System.IO;
using RalneLio.Tools.OutlookComponent;
using TORTEZA.MemoryMappedFiles;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace OSTRecoveryTool.Tests
{
    public class SharedTypesTests
    {
        [Fact]
        public void JournalIDComesBackWholeFromItsUniqueID()
        {
            JournalID l_objID = new JournalID("reader", "box", "folder7", "item42");
            // GetUniqueID and GetJournalIDObject rebuild the whole id: the item id in both fields,
            // the same folder id by value, the reader id and the journal-reader folder type.
            JournalID l_objBack = JournalID.GetJournalIDObject(l_objID.GetUniqueID());

            Assert.Equal("item42", l_objBack.strJournalID);
            Assert.Equal("item42", l_objBack.m_strGenericID);
            Assert.Equal(l_objID.m_objFolderID, l_objBack.m_objFolderID);
            Assert.Equal("reader", l_objBack.m_objFolderID.m_objMailboxId.m_strReaderID);
            Assert.Equal((int)Enums.eFolderIDTypes.FOLDER_TYPE_JOURNALREADER, l_objBack.m_objFolderID.m_FolderType);
            // A string lacking the folder part gives null instead of a partial id.
            Assert.Null(JournalID.GetJournalIDObject("reader_box_item42"));
        }

        [Fact]
        public void FolderIDOfTheSameFolderIsFoundAndRemoved()
        {
            FolderID l_objID = new FolderID("reader", "box", "folder7");
            l_objID.m_FolderType = 1;
            // GetUniqueFolderID and GetFolderObject give back a separate FolderID with the same
            // folder id.
            FolderID l_objCopy = FolderID.GetFolderObject(l_objID.GetUniqueFolderID());
            Assert.Equal("folder7", l_objCopy.m_strFolderID);

            // The static list is cleared first, so selections made by other tests do not change
            // the counts.
            ViewManager.m_SelectedMailFolders = null;
            ViewManager.AddFolderIdToSelectedList(l_objID, true);
            ViewManager.AddFolderIdToSelectedList(l_objCopy, true);
            ViewManager.AddFolderIdToSelectedList(new FolderID("reader", "box", "folder8"), true);
            // The copy equals the original by value and is not added again, while folder8 is
            // added, so the list under reader id "reader" has two entries.
            Assert.Equal(2, ViewManager.m_SelectedMailFolders["reader"].Count);
            // Passing false removes the entry equal to the copy, the original one, leaving
            // folder8.
            ViewManager.AddFolderIdToSelectedList(l_objCopy, false);
            Assert.Single(ViewManager.m_SelectedMailFolders["reader"]);
        }

        [Fact]
        public void CFileReadsBytesAtAnOffsetAndRefusesAMissingFile()
        {
            string l_strPath = Path.GetTempFileName();
            File.WriteAllBytes(l_strPath, new byte[] { 1, 2, 3, 4, 5, 6 });
            using (CFile l_objFile = new CFile(l_strPath))
            {
                Assert.True(l_objFile.OpenFile());
                // Offset 2 and length 3 read the bytes at positions 2 to 4 of 1..6, which are 3, 4
                // and 5.
                Assert.True(l_objFile.ReadData(out byte[] l_arrBytes, 2, 3));
                Assert.Equal(new byte[] { 3, 4, 5 }, l_arrBytes);
            }
            File.Delete(l_strPath);
            // Once the file is deleted, OpenFile returns false rather than throwing.
            Assert.False(new CFile(l_strPath).OpenFile());
        }
    }
}
