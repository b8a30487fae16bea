/*
 * Defines a mailbox listing in the reader's sectioned text form and writes it to temporary .ost
 * files for these and the window tests. The test then checks that a mail read through OSTReader
 * converts into an EML file that MimeKit parses back with the same subject, addresses, body and
 * attachments. Reading goes OpenFile, then GetFolderItems, which reports item ids through
 * OnItemFound, then GetMail for one id.
 */
using System;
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
        /// <summary>
        /// Sections open with [Folder], [Item] or [Embedded]. An [Embedded] block follows the item
        /// it belongs to, and Attachment gives a file name and, after ';', its content. Body holds
        /// a backslash and n, which the EML test expects as a real line break. Folders come in the
        /// order Inbox, Inbox\Sub, Journal, which the tree tests rely on.
        /// </summary>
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
            // Each call writes a new GUID-named file in the temp directory, and the files are left
            // in place.
            string l_strPath = Path.Combine(Path.GetTempPath(), "box" + Guid.NewGuid().ToString("N") + ".ost");
            File.WriteAllText(l_strPath, p_strText);
            return l_strPath;
        }

        [Fact]
        public void MailIsWrittenAsAnEmlFileThatParsesBack()
        {
            OSTReader l_objReader = new OSTReader();
            l_objReader.OpenFile(WriteListing(LISTING), ScanType.QuickScan);
            GenericItemID l_objID = null;
            // The handler keeps the first id reported and ignores later ones. It is attached
            // before GetFolderItems so the Inbox items are seen.
            l_objReader.OnItemFound += (r, p, id, item) => l_objID = l_objID ?? id;
            // GetFolders()[0] is Inbox, the first folder in the listing, whose one item is the
            // Hello mail.
            l_objReader.GetFolderItems(new GetParams(), l_objReader.GetFolders()[0].m_objFolderID);
            Mail l_objMail = l_objReader.GetMail(new GetParams(), (MailID)l_objID);
            string l_strEml = l_objMail.m_strEMLFilePath;

            // The mail is converted into the EML path it already carries, and the path is expected
            // to stay unchanged.
            Assert.True(new MailManipulator().convertEmailItemToEml(ref l_objMail, l_strEml, Path.GetTempPath()));
            Assert.Equal(l_strEml, l_objMail.m_strEMLFilePath);
            MimeMessage l_objMessage = MimeMessage.Load(l_strEml);
            Assert.Equal("Hello", l_objMessage.Subject);
            Assert.Equal("ann@example.com", l_objMessage.From.Mailboxes.Single().Address);
            // Only addresses are compared, so the display name Bob is not checked.
            Assert.Equal(new[] { "bob@example.com", "cy@example.com" }, l_objMessage.To.Mailboxes.Select(m => m.Address));
            // '\r' and trailing newlines are removed so only the two lines are compared.
            Assert.Equal("line one\nline two", l_objMessage.TextBody.Replace("\r", "").TrimEnd('\n'));
            Assert.Equal("a.txt", l_objMessage.Attachments.OfType<MimePart>().Single().FileName);
            // The embedded item becomes an attached message with its own subject.
            Assert.Equal("Inner", l_objMessage.Attachments.OfType<MessagePart>().Single().Message.Subject);
        }
    }
}
