using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.Reader.OST;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace OSTRecoveryTool.Tests
{
    public class ReaderTests
    {
        internal const string LISTING = @"# a test mailbox
[Folder]
Path: \Inbox
Type: Mail
[Item]
MessageClass: IPM.Note
Subject: Hello
SenderName: Ann
SenderEmailAddress: ann@example.com
To: Bob <bob@example.com>; cy@example.com
SentOn: 2024-03-04 09:14
Body: line one\nline two
Attachment: a.txt; QUJD
[Embedded]
MessageClass: IPM.Note
Subject: Inner
SenderEmailAddress: dan@example.com
[Folder]
Path: \Inbox\Sub
Type: Mail
[Item]
MessageClass: IPM.Note
Subject: Second
[Folder]
Path: \Journal
Type: Journal
[Item]
MessageClass: IPM.Activity
Subject: Call
Duration: 20
";

        internal static string WriteListing(string p_strText)
        {
            string l_strPath = Path.Combine(Path.GetTempPath(), "box" + Guid.NewGuid().ToString("N") + ".ost");
            File.WriteAllText(l_strPath, p_strText);
            return l_strPath;
        }

        [Fact]
        public void ReaderListsFoldersAndHandsBackItemsByID()
        {
            OSTReader l_objReader = new OSTReader();
            Assert.True(l_objReader.OpenFile(WriteListing(LISTING), ScanType.QuickScan));

            Folder[] l_arrFolders = l_objReader.GetFolders();
            Assert.Equal(new[] { "\\Inbox", "\\Inbox\\Sub", "\\Journal" }, l_arrFolders.Select(f => f.m_folderPath));
            Assert.Equal(FolderType.Journal, l_arrFolders[2].m_FolderType);
            Assert.Equal(l_arrFolders[0].m_objFolderID.m_strFolderID, l_arrFolders[1].m_parentFolderID);
            Assert.Equal(l_objReader.m_ReaderGuid.ToString(), l_arrFolders[0].m_objFolderID.m_objMailboxId.m_strReaderID);

            List<GenericItemID> l_lstIDs = new List<GenericItemID>();
            l_objReader.OnItemFound += (r, p, id, item) => l_lstIDs.Add(id);
            GetParams l_objParams = new GetParams { EnumMode = Mode.IdMode, AttachFilter = new AttachFilterOptions() };
            Assert.True(l_objReader.GetFolderItems(l_objParams, l_arrFolders[0].m_objFolderID));
            Assert.True(l_objReader.GetFolderItems(l_objParams, l_arrFolders[2].m_objFolderID));

            Mail l_objMail = l_objReader.GetMail(l_objParams, (MailID)l_lstIDs[0]);
            Assert.Equal("Hello", l_objMail.Subject);
            Assert.Equal("line one\nline two", l_objMail.Body);
            Assert.Equal(new DateTime(2024, 3, 4, 9, 14, 0), l_objMail.SentOn);
            Assert.Equal(new byte[] { 65, 66, 67 }, ((Attachment)l_objMail.Attachments[0]).AsArray);
            Assert.Equal("Inner", ((Mail)((Attachment)l_objMail.Attachments[1]).EmbeddedMessage).Subject);
            Assert.Equal(20, l_objReader.GetJournal(l_objParams, (JournalID)l_lstIDs[1]).Duration);
            Assert.Equal(2, l_lstIDs.Count);

            OSTReader l_objSample = new OSTReader();
            Assert.True(l_objSample.OpenFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.ost"), ScanType.QuickScan));
            Assert.Equal(7, l_objSample.GetFolders().Length);
        }

        [Fact]
        public void MissingOrMalformedFileIsReported()
        {
            Assert.False(new OSTReader().OpenFile(Path.Combine(Path.GetTempPath(), "none.ost"), ScanType.AdvanceScan));
            Assert.False(new OSTReader().OpenFile(WriteListing("[Folder]\nPath: \\Inbox\n[Item]\nMessageClass: IPM.Note\nNoSuchField: x\n"), ScanType.QuickScan));
            Assert.False(new OSTReader().OpenFile(WriteListing("[Item]\nMessageClass: IPM.Note\n"), ScanType.QuickScan));
        }

        [Fact]
        public void MailIsWrittenAsAnEmlFileThatParsesBack()
        {
            OSTReader l_objReader = new OSTReader();
            l_objReader.OpenFile(WriteListing(LISTING), ScanType.QuickScan);
            GenericItemID l_objID = null;
            l_objReader.OnItemFound += (r, p, id, item) => l_objID = l_objID ?? id;
            l_objReader.GetFolderItems(new GetParams(), l_objReader.GetFolders()[0].m_objFolderID);
            Mail l_objMail = l_objReader.GetMail(new GetParams(), (MailID)l_objID);
            string l_strEml = l_objMail.m_strEMLFilePath;

            Assert.True(new MailManipulator().convertEmailItemToEml(ref l_objMail, l_strEml, Path.GetTempPath()));
            Assert.Equal(l_strEml, l_objMail.m_strEMLFilePath);
            MimeMessage l_objMessage = MimeMessage.Load(l_strEml);
            Assert.Equal("Hello", l_objMessage.Subject);
            Assert.Equal("ann@example.com", l_objMessage.From.Mailboxes.Single().Address);
            Assert.Equal(new[] { "bob@example.com", "cy@example.com" }, l_objMessage.To.Mailboxes.Select(m => m.Address));
            Assert.Equal("line one\nline two", l_objMessage.TextBody.Replace("\r", "").TrimEnd('\n'));
            Assert.Equal("a.txt", l_objMessage.Attachments.OfType<MimePart>().Single().FileName);
            Assert.Equal("Inner", l_objMessage.Attachments.OfType<MessagePart>().Single().Message.Subject);
        }
    }
}
