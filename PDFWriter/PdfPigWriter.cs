using System.Collections.Generic;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace PDFWriter
{
    /// <summary>
    /// Class name : PdfPigWriter.
    /// purpose : writes each item as a PDF document with PdfPig: its header fields, then its
    /// text body, in a standard font, over as many A4 pages as it needs.
    /// </summary>
    public class PdfPigWriter : FileWriter
    {
        #region Class Variables

        private const double FONT_SIZE = 10;
        private const double LINE_HEIGHT = 14;
        private const double MARGIN = 50;
        /// <summary>
        /// The most characters on a line of the page at this font size.
        /// </summary>
        private const int LINE_LENGTH = 90;

        #endregion

        public PdfPigWriter(string p_strRootPath) : base(p_strRootPath)
        {
        }

        protected override string Extension { get { return ".pdf"; } }

        protected override void WriteItem(GenericMessageItem p_objItem, string p_strPath)
        {
            List<string> l_lstLines = new List<string>();
            foreach (KeyValuePair<string, string> l_objField in HeaderFields(p_objItem))
                l_lstLines.AddRange(Wrap(l_objField.Key + ": " + l_objField.Value));
            l_lstLines.Add(string.Empty);
            foreach (string l_strLine in (p_objItem.Body ?? string.Empty).Replace("\r", string.Empty).Split('\n'))
                l_lstLines.AddRange(Wrap(l_strLine));

            PdfDocumentBuilder l_objBuilder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont l_objFont = l_objBuilder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder l_objPage = null;
            double l_dY = 0;
            foreach (string l_strLine in l_lstLines)
            {
                if (null == l_objPage || l_dY < MARGIN)
                {
                    l_objPage = l_objBuilder.AddPage(PageSize.A4);
                    l_dY = l_objPage.PageSize.Height - MARGIN;
                }
                if (l_strLine.Length > 0)
                    l_objPage.AddText(l_strLine, FONT_SIZE, new PdfPoint(MARGIN, l_dY), l_objFont);
                l_dY -= LINE_HEIGHT;
            }
            File.WriteAllBytes(p_strPath, l_objBuilder.Build());
        }

        /// <summary>
        /// The text in lines that fit the page, broken at spaces where it can be; a character
        /// the standard font cannot show becomes '?'.
        /// </summary>
        private static IEnumerable<string> Wrap(string p_strText)
        {
            StringBuilder l_objText = new StringBuilder();
            foreach (char l_cChar in p_strText)
                l_objText.Append(l_cChar == '\t' ? ' ' : l_cChar < ' ' || l_cChar > '\u00FF' ? '?' : l_cChar);
            string l_strRest = l_objText.ToString().TrimEnd();
            if (l_strRest.Length == 0)
                yield return string.Empty;
            while (l_strRest.Length > 0)
            {
                int l_nCut = l_strRest.Length <= LINE_LENGTH ? l_strRest.Length : l_strRest.LastIndexOf(' ', LINE_LENGTH);
                if (l_nCut <= 0)
                    l_nCut = LINE_LENGTH;
                yield return l_strRest.Substring(0, l_nCut);
                l_strRest = l_strRest.Substring(l_nCut).TrimStart();
            }
        }
    }

    /// <summary>
    /// Class name : PdfPigWriterFactory.
    /// purpose : the plug-in's entry: WriterManager finds it by the name in the writer list.
    /// </summary>
    public class PdfPigWriterFactory : IWriterFactory
    {
        public override object CreateInstance(CreateWriterParams p_objParams)
        {
            return new PdfPigWriter(p_objParams.p_strPath);
        }
    }
}
