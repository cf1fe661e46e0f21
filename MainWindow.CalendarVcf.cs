/*
 * Turns text records read from a StreamReader into Aspose MapiCalendar items, one record per call.
 * Each line goes through a small state machine held in local variables. A METHOD: or ATTACHMENT;
 * header opens a record and clears its values. A marker line opens a block of quoted attributes
 * and recurrence dates, and other lines are matched against a table of field prefixes. At the
 * end-of-event line the values are written into calendar text in a temporary file, loaded with
 * Aspose, converted and returned with the reader still open; at end of stream the reader is closed
 * and blEOF is set.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {

        /// <summary>
        /// Returns the next finished record, or null. A null result can mean the scan has ended:
        /// end of stream, a stop request or an exception from the reader all set blEOF to true. It
        /// can also mean the current record failed to convert, in which case blEOF is left as
        /// passed, so callers must check blEOF before calling again with the same reader.
        /// iTotalItemsFound grows by one for each end-of-event line handled. All parser state is
        /// local, so a record must begin and end within one call.
        /// </summary>
        public MapiCalendar CreateCalendarVcfFile(string strDirectory, StreamReader fpRead, int iItemNo, ref int iTotalItemsFound, ref bool blEOF)
        {
            // Stays null unless the Aspose conversion of the current record gets far enough to
            // produce a calendar.
            MapiCalendar mpcReturn = null;
            string strLine = string.Empty;
            try
            {
                if (fpRead != null)
                {
                    // Scratch index shared by every marker search below; each IndexOf overwrites
                    // it, so its value only means something right after the search that set it.
                    int iStartOffset = -1;
                    // The iRec* values take the parts of the date line matched by row 0 of the
                    // field table; a record header resets them to 0, not back to -1.
                    int iRecYear = -1;
                    int iRecHour = -1;
                    int iRecDay = -1;
                    int iRecMonth = -1;
                    int iRecMinute = -1;
                    int iRecSecond = -1;

                    // blStartOneRecord is set by a header line and never cleared within a call.
                    // blStartProcessing marks the quoted-attribute block opened by the
                    // m_strBEGINVCALENDARScript line. blEndOfOneRecord is set when the
                    // end-of-event line is handled. blInDescription makes the lines that follow
                    // count as continuations of the row 4 field.
                    bool blStartProcessing = false;
                    bool blStartOneRecord = false;
                    bool blEndOfOneRecord = false;
                    bool blInDescription = false;

                    // Both default to today and change only when the row 1 and row 2 date lines
                    // parse; only the end-of-event path reads them, and only when a recurrence
                    // value and a transparency value are both present.
                    DateTime dtStart = DateTime.Today;
                    DateTime dtEnd = DateTime.Today;

                    // Each value is filled from a fixed source, whatever its name. strOrganizer
                    // takes the row 1 date line and strRECURRENCEID the row 2 date line. strUID
                    // takes row 3, strLASTMODIFIED the row 4 field, strDTSTAMP row 5, strTransp
                    // row 6 and strCREATED row 7. strSEQUENCE, strPriority, strDescription and
                    // strClass come from attributes on the header line, and the strCal* values,
                    // strTransparency and strStatus from the quoted-attribute block.
                    string strOrganizer = string.Empty;
                    string strStatus = string.Empty;
                    string strClass = string.Empty;
                    string strTransparency = string.Empty;
                    string strPriority = string.Empty;
                    string strRECURRENCEID = string.Empty;
                    string strUID = string.Empty;
                    string strLASTMODIFIED = string.Empty;
                    string strDTSTAMP = string.Empty;
                    string strCREATED = string.Empty;
                    string strSEQUENCE = string.Empty;
                    string strDescription = string.Empty;
                    string strDTStartLine = string.Empty;
                    string strTransp = string.Empty;
                    string strRecDate = string.Empty;
                    string strCalUID = string.Empty;
                    string strCalLastModified = string.Empty;

                    // strBeginAlarm and strEndAlarm come from quoted attributes inside the block.
                    // strAlarmStart and strAlarmEnd are the stripped date lines found inside that
                    // block.
                    string strBeginAlarm = string.Empty;
                    string strEndAlarm = string.Empty;
                    string strAlarmStart = string.Empty;
                    string strAlarmEnd = string.Empty;
                    // These size the repeat count at the end-of-event line. iStartYear and
                    // iEndYear come from the row 1 and row 2 date lines. The iRec*Start and
                    // iRec*End values come from the first start and end date lines inside the
                    // quoted-attribute block.
                    int iStartYear = 0;
                    int iEndYear = 0;
                    int iRecYearStart = 0;
                    int iRecYearEnd = 0;
                    int iRecMonthStart = 0;
                    int iRecMonthEnd = 0;
                    int iRecDayStart = 0;
                    int iRecDayEnd = 0;

                    // Lists built from field lines: alAttendees gets row 8 lines, alAttachments
                    // row 9 and alAttachmentDesc row 10. Descriptions are paired with files by
                    // position, and repeated lines add repeated entries.
                    ArrayList alAttendees = new ArrayList();
                    ArrayList alAttachments = new ArrayList();
                    ArrayList alAttachmentDesc = new ArrayList();

                    // ReadLine strips the line terminator and returns null at end of stream, which
                    // ends the loop and closes the reader below. A finished record returns from
                    // inside the loop instead, leaving the reader on the line after the
                    // end-of-event line for the next call.
                    while ((strLine = fpRead.ReadLine()) != null)
                    {
                        try
                        {
                            // Every occurrence of the m_strLineFeed string left in the line is
                            // removed so the exact whole-line comparisons below see bare text.
                            strLine = strLine.Replace(ceOE.GetStr("m_strLineFeed"), "");
                            // Checked once per line, so a stop request ends the scan at the next
                            // line read. The reader is then closed and blEOF set, and any
                            // half-read record is discarded.
                            if (mlStopMigration)
                            {
                                break;
                            }
                            string strTemp = string.Empty;
                            string strWord = string.Empty;
                            // Prefixes of 7 and 11 characters are cut without reading past a short
                            // line, so a line shorter than the literal it is compared with simply
                            // fails to match.
                            if (strLine.Length < 7)
                                strWord = strLine.Substring(0, strLine.Length);
                            else
                                strWord = strLine.Substring(0, 7);
                            if (strLine.Length < 11)
                                strTemp = strLine.Substring(0, strLine.Length);
                            else
                                strTemp = strLine.Substring(0, 11);
                            try
                            {
                                // A header line starting with METHOD: or ATTACHMENT; (case
                                // ignored, current culture) starts a new record, so everything
                                // gathered since the previous header is dropped here.
                                if (string.Equals(strWord, "METHOD:", StringComparison.CurrentCultureIgnoreCase) == true ||
                                    string.Equals(strTemp, "ATTACHMENT;", StringComparison.CurrentCultureIgnoreCase) == true)
                                {
                                    blInDescription = false;
                                    blStartProcessing = false;
                                    blStartOneRecord = true;
                                    blEndOfOneRecord = false;

                                    // Clears every per-record value. This includes setting the
                                    // recurrence years to 0, which the iRecYearStart == 0 and
                                    // iRecYearEnd == 0 guards in the block parser rely on to take
                                    // only the first start and end date lines of each record.
                                    strClass = strSEQUENCE = strCREATED = strRecDate = strTransp = strLASTMODIFIED = strUID = strRECURRENCEID = strOrganizer = string.Empty;
                                    strStatus = strCalLastModified = strCalUID = strTransparency = strDescription = strPriority = string.Empty;
                                    strEndAlarm = strBeginAlarm = strAlarmEnd = strAlarmStart = string.Empty;
                                    iRecYearEnd = iRecYearStart = iEndYear = iStartYear = 0;
                                    iRecDayEnd = iRecDayStart = iRecMonthEnd = iRecMonthStart = 0;
                                    iRecSecond = iRecMinute = iRecHour = iRecMonth = iRecDay = iRecYear = 0;
                                    alAttendees.Clear();
                                    alAttachments.Clear();
                                    alAttachmentDesc.Clear();

                                    // One header line can carry several attributes; each search
                                    // below starts again from the unmodified line. Any exception
                                    // in this group is swallowed by the catch below, which also
                                    // skips the searches not yet run on this line.
                                    strTemp = strLine;

                                    // Each extraction finds a marker and drops everything up to
                                    // the marker position plus a fixed count, then cuts the value
                                    // at a terminator. The fixed count has to match the length of
                                    // the text to be skipped, so changing the string under a key
                                    // means changing the count next to it.
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strMETHODPublish"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        // For example, a marker found at offset 5 with a skip of
                                        // 10 keeps the text from position 15 on, and the value
                                        // then runs to the m_strDblDot terminator.
                                        strTemp = strTemp.Remove(0, iStartOffset + 10);
                                        iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strDblDot"), 0);
                                        if (iStartOffset != -1)
                                        {
                                            // The length is one less than the terminator position,
                                            // so the character just before m_strDblDot is dropped
                                            // as well as the terminator.
                                            strTemp = strTemp.Substring(0, iStartOffset - 1);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strSEQUENCE = strTemp;
                                        }
                                    }
                                    strTemp = strLine;
                                    // The value after the m_strContentTransferEncoding marker runs
                                    // to the next double quote and becomes strPriority, which
                                    // later selects the priority word written out.
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strContentTransferEncoding"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 12);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strPriority = strTemp;
                                        }
                                    }
                                    strTemp = strLine;
                                    // The value after the m_strBase64Sign marker, up to the next
                                    // double quote, is kept in strDescription.
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strBase64Sign"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 8);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strDescription = strTemp;
                                        }
                                    }
                                    strTemp = strLine;
                                    // The value after the m_strSubjectMIME marker is cut one
                                    // character before m_strDblDot, as in the first search, and
                                    // becomes strClass; only a value equal to m_strE produces
                                    // output later.
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strSubjectMIME"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 9);
                                        iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strDblDot"), 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset - 1);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strClass = strTemp;
                                        }
                                    }
                                }
                            }
                            catch { }
                            try
                            {
                                // An exact whole-line match closes the quoted-attribute block.
                                // Because this runs before the block check below, the closing line
                                // is not searched for attributes. It goes on to the field-table
                                // parser if a header has been seen.
                                if (string.Equals(strLine, ceOE.GetStr("m_strVeVentScriptEx"), StringComparison.CurrentCultureIgnoreCase) == true)
                                {
                                    blStartProcessing = false;
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // The opening marker is compared on the first 16 characters. Once
                                // blStartProcessing is true, every later line is searched for the
                                // same attributes until the block closes. On the opening line
                                // itself, the date parser at the bottom of the loop also runs.
                                if (strLine.Length < 16)
                                    strWord = strLine.Substring(0, strLine.Length);
                                else
                                    strWord = strLine.Substring(0, 16);
                                if (string.Equals(strWord, ceOE.GetStr("m_strBEGINVCALENDARScript"), StringComparison.CurrentCultureIgnoreCase) == true || blStartProcessing == true)
                                {
                                    blStartProcessing = true;
                                    strTemp = strLine;
                                    // Each attribute value lies between its marker, skipped by the
                                    // fixed count, and the next double quote. A later line
                                    // carrying the same attribute overwrites the earlier value.
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strStartReadSql"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 18);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strTransparency = strTemp;
                                        }
                                    }
                                    // m_strEndReadSql fills strCalUID and m_strLMScript fills
                                    // strCalLastModified, each with its own skip count.
                                    strTemp = strLine;
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strEndReadSql"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 9);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strCalUID = strTemp;
                                        }
                                    }
                                    strTemp = strLine;
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strLMScript"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 10);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strCalLastModified = strTemp;
                                        }
                                    }
                                    // m_strCRScript fills strStatus, which later chooses the
                                    // status word written after the transparency word.
                                    strTemp = strLine;
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strCRScript"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 15);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strStatus = strTemp;
                                        }
                                    }
                                    // m_strDTScript fills strBeginAlarm and m_strSEScript fills
                                    // strEndAlarm; only the m_strInsight and m_strOutOfOffice
                                    // transparency values use them.
                                    strTemp = strLine;
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strDTScript"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 12);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strBeginAlarm = strTemp;
                                        }
                                    }
                                    strTemp = strLine;
                                    iStartOffset = strTemp.IndexOf(ceOE.GetStr("m_strSEScript"), 0);
                                    if (iStartOffset != -1)
                                    {
                                        strTemp = strTemp.Remove(0, iStartOffset + 13);
                                        iStartOffset = strTemp.IndexOf('"', 0);
                                        if (iStartOffset != -1)
                                        {
                                            strTemp = strTemp.Substring(0, iStartOffset);
                                            strTemp = strTemp.Replace('"', '\0');
                                            strEndAlarm = strTemp;
                                        }
                                    }
                                }
                            }
                            catch { }
                            try
                            {
                                // The end-of-event line, matched exactly, finishes the record
                                // whether or not a header line was seen: it renders the text,
                                // converts it and returns. This is the only path that returns a
                                // calendar. An exception raised here outside the inner try blocks
                                // leaves blEndOfOneRecord true, and scanning continues without
                                // returning.
                                if (string.Equals(strLine, ceOE.GetStr("m_strENDVEVENT"), StringComparison.CurrentCultureIgnoreCase) == true)
                                {
                                    blInDescription = false;
                                    blStartProcessing = false;
                                    blEndOfOneRecord = true;
                                    // The text is built from ceOE strings in a fixed order:
                                    // opening lines, then each optional property only when its
                                    // value is non-empty, then the closing summary strings. Every
                                    // property ends with m_strNewLine.
                                    string strCalendarText = ceOE.GetStr("m_strBeginICS");

                                    strCalendarText += ceOE.GetStr("m_strNewLine");
                                    strCalendarText += ceOE.GetStr("m_strBeginVCALENDAR");
                                    strCalendarText += ceOE.GetStr("m_strNewLine");
                                    strCalendarText += ceOE.GetStr("m_strVersion");
                                    strCalendarText += ceOE.GetStr("m_strNewLine");

                                    strCalendarText += ceOE.GetStr("m_strBeginVEVENT");
                                    strCalendarText += ceOE.GetStr("m_strNewLine");

                                    // strOrganizer holds the stripped row 1 date line and is
                                    // written after m_strOrganizerV.
                                    if (strOrganizer.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strOrganizerV");
                                        strCalendarText += strOrganizer;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    // When a row 2 date and a transparency value are both present,
                                    // the written value is rebuilt from the date part of
                                    // strOrganizer and the time part of strRECURRENCEID.
                                    if (strRECURRENCEID.Length > 0)
                                    {
                                        if (strTransparency.Length > 0)
                                        {
                                            // dtEnd is recombined as text: the date part of
                                            // dtStart up to the first space of its ToString, plus
                                            // the part of dtEnd from that space on. The result is
                                            // parsed back with Convert.ToDateTime under the
                                            // current culture. If that parse throws, the
                                            // surrounding catch skips the rest of this record's
                                            // output.
                                            string strStartDay = dtStart.ToString();
                                            int iPosition = strStartDay.IndexOf(' ', 0);
                                            if (iPosition != -1)
                                                strStartDay = strStartDay.Substring(0, iPosition);
                                            string strEndTime = dtEnd.ToString();
                                            iPosition = strEndTime.IndexOf(' ', 0);
                                            if (iPosition != -1)
                                                strEndTime = strEndTime.Substring(iPosition, strEndTime.Length - iPosition);
                                            dtEnd = Convert.ToDateTime(strStartDay + strEndTime);
                                            string strStart = "";
                                            string strEnd = "";
                                            // Example: with strOrganizer "A1T2" and
                                            // strRECURRENCEID "B3T4", strStart is "A1" and strEnd
                                            // is "T4", giving "A1T4". With no 'T' in strOrganizer
                                            // the start part is empty; with none in
                                            // strRECURRENCEID the whole value is kept.
                                            int iIndex = strOrganizer.IndexOf('T', 0);
                                            if (iIndex != -1)
                                            {
                                                strStart = strOrganizer.Substring(0, iIndex);
                                            }
                                            strEnd = strRECURRENCEID;
                                            iIndex = strEnd.IndexOf('T', 0);
                                            if (iIndex != -1)
                                            {
                                                strEnd = strEnd.Remove(0, iIndex);
                                            }
                                            strRECURRENCEID = strStart + strEnd;
                                        }
                                        strCalendarText += ceOE.GetStr("m_strRecurrenceid");
                                        strCalendarText += strRECURRENCEID;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    if (strUID.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strUID");
                                        strCalendarText += strUID;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    // The row 4 field collected in strLASTMODIFIED has
                                    // m_strDescReplace turned back into m_strDblDot before it is
                                    // written after m_strLastModified.
                                    if (strLASTMODIFIED.Length > 0)
                                    {
                                        strLASTMODIFIED = strLASTMODIFIED.Replace(ceOE.GetStr("m_strDescReplace"), ceOE.GetStr("m_strDblDot"));
                                        strCalendarText += ceOE.GetStr("m_strLastModified");
                                        strCalendarText += strLASTMODIFIED;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    if (strCREATED.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strCreated");
                                        strCalendarText += strCREATED;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    if (strDTSTAMP.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strDTStamp");
                                        strCalendarText += strDTSTAMP;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    if (strSEQUENCE.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strSequence");
                                        strCalendarText += strSEQUENCE;
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    // Only a header value equal to m_strE writes the class line,
                                    // always with m_strPublic; any other value adds nothing.
                                    if (strClass.Length > 0)
                                    {
                                        if (string.Equals(strClass, ceOE.GetStr("m_strE")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strClass");
                                            strCalendarText += ceOE.GetStr("m_strPublic");
                                            strCalendarText += ceOE.GetStr("m_strNewLine");
                                        }
                                    }
                                    // The priority header is written whenever strPriority is
                                    // non-empty. A value matching none of the three keys leaves
                                    // the header followed only by the newline.
                                    if (strPriority.Length > 0)
                                    {
                                        strCalendarText += ceOE.GetStr("m_strPriorityV");
                                        if (string.Equals(strPriority, ceOE.GetStr("m_strOpaqueExport")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strHighExportW");
                                        }
                                        else if (string.Equals(strPriority, ceOE.GetStr("m_strLowExport")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strLowExportW");
                                        }
                                        else if (string.Equals(strPriority, ceOE.GetStr("m_strE")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strNormalExportW");
                                        }
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    // The transparency line is built as the header, a word chosen
                                    // by strTransparency, an optional status suffix, a count and
                                    // alarm details. strTr collects the same fragments that are
                                    // appended to strCalendarText.
                                    if (strTransparency.Length > 0)
                                    {
                                        string strTr = string.Empty;
                                        strCalendarText += ceOE.GetStr("m_strTransparentExport");
                                        if (string.Equals(strTransparency, ceOE.GetStr("m_strE")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strTransparentExportW");
                                            strTr += ceOE.GetStr("m_strTransparentExportW");

                                        }
                                        else if (string.Equals(strTransparency, ceOE.GetStr("m_strOpaqueExport")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strOpaqueExportW");
                                            strTr += ceOE.GetStr("m_strOpaqueExportW");

                                        }
                                        else if (string.Equals(strTransparency, ceOE.GetStr("m_strInsight")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strInsightW");
                                            strTr += ceOE.GetStr("m_strInsightW");

                                        }
                                        else if (string.Equals(strTransparency, ceOE.GetStr("m_strOutOfOffice")) == true)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strOutOfOfficeW");
                                            strTr += ceOE.GetStr("m_strOutOfOfficeW");
                                        }
                                        // A non-empty strStatus always adds the comma first, so a
                                        // status that matches none of the keys leaves a bare comma
                                        // before whatever follows.
                                        if (strStatus.Length > 0)
                                        {
                                            strCalendarText += ceOE.GetStr("m_strComma");
                                            strTr += ceOE.GetStr("m_strComma");
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strE")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusBusy");
                                                strTr += ceOE.GetStr("m_strStatusBusy");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strOpaqueExport")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusFree");
                                                strTr += ceOE.GetStr("m_strStatusFree");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strOutOfOffice")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusTENTATIVE");
                                                strTr += ceOE.GetStr("m_strStatusTENTATIVE");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strWorkingElsewhere")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusOOF");
                                                strTr += ceOE.GetStr("m_strStatusOOF");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strTentative")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusELSEWHERE");
                                                strTr += ceOE.GetStr("m_strStatusELSEWHERE");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strUnLabelled")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusUnLabelled");
                                                strTr += ceOE.GetStr("m_strStatusUnLabelled");
                                            }
                                            if (string.Equals(strStatus, ceOE.GetStr("m_strConfidential")) == true)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strStatusConfidential");
                                                strTr += ceOE.GetStr("m_strStatusConfidential");
                                            }
                                        }
                                        // A count is computed only for the four recognised
                                        // transparency values. Any other value gets the header and
                                        // the status suffix but no count.
                                        int iNoOfCounting = 0;
                                        if (string.Equals(strTransparency, ceOE.GetStr("m_strE")) == true ||
                                            string.Equals(strTransparency, ceOE.GetStr("m_strOpaqueExport")) == true ||
                                            string.Equals(strTransparency, ceOE.GetStr("m_strInsight")) == true ||
                                        string.Equals(strTransparency, ceOE.GetStr("m_strOutOfOffice")) == true)
                                        {
                                            string strCounting = string.Empty;
                                            // An iRecYearEnd of exactly 4500 switches the base
                                            // count to the difference between the row 2 and row 1
                                            // years. Otherwise it is the block end year minus the
                                            // block start year. For example, an end year three
                                            // above the start year gives 3.
                                            if (iRecYearEnd == 4500)
                                            {
                                                iNoOfCounting = iEndYear - iStartYear;
                                            }
                                            else
                                                iNoOfCounting = iRecYearEnd - iRecYearStart;
                                            if (iNoOfCounting > 0)
                                            {

                                                // For m_strOpaqueExport a positive year difference
                                                // is replaced by a week count from the block dates.
                                                // The span in days is divided by 7; a quotient above
                                                // 3400 becomes 500; then 1 is added and the result
                                                // truncated. A 20-day span gives 20/7 = 2.86, plus 1
                                                // is 3.86, stored as 3. If either date cannot be
                                                // built, for example with a month still 0, the year
                                                // difference is kept.
                                                if (string.Equals(strTransparency, ceOE.GetStr("m_strOpaqueExport")) == true)
                                                {
                                                    try
                                                    {
                                                        DateTime startDate = new DateTime(iRecYearStart, iRecMonthStart, iRecDayStart);
                                                        DateTime endDate = new DateTime(iRecYearEnd, iRecMonthEnd, iRecDayEnd);
                                                        double iExtractDate = (endDate - startDate).TotalDays / 7;
                                                        if (iExtractDate > 3400)
                                                        {
                                                            iExtractDate = 500;
                                                        }
                                                        iExtractDate = iExtractDate + 1;
                                                        iNoOfCounting = (int)iExtractDate;
                                                    }
                                                    catch { }
                                                }
                                                else if (string.Equals(strTransparency, ceOE.GetStr("m_strInsight")) == true)
                                                {
                                                    // For m_strInsight the year difference is multiplied
                                                    // by 12, so a difference of 2 gives 24. m_strE and
                                                    // m_strOutOfOffice keep the plain year difference.
                                                    iNoOfCounting = iNoOfCounting * 12;
                                                }
                                                // The count goes after m_strCountComma, both in the
                                                // text and in strTr.
                                                strCounting = iNoOfCounting.ToString();
                                                strCalendarText += ceOE.GetStr("m_strCountComma");
                                                strCalendarText += strCounting;
                                                strTr += ceOE.GetStr("m_strCountComma");
                                                strTr += strCounting;
                                            }
                                            else
                                            {
                                                // With no positive year difference, m_strE counts
                                                // days inclusively: a 6-day span gives 6 + 1 = 7,
                                                // and a span above 3400 days becomes 1001. If the
                                                // dates cannot be built, or the end comes before the
                                                // start, the count stays at zero or below and
                                                // nothing is appended.
                                                if (string.Equals(strTransparency, ceOE.GetStr("m_strE")) == true)
                                                {
                                                    try
                                                    {
                                                        DateTime startDate = new DateTime(iRecYearStart, iRecMonthStart, iRecDayStart);
                                                        DateTime endDate = new DateTime(iRecYearEnd, iRecMonthEnd, iRecDayEnd);
                                                        double iExtractDate = (endDate - startDate).TotalDays;
                                                        if (iExtractDate > 3400)
                                                        {
                                                            iExtractDate = 1000;
                                                        }
                                                        iExtractDate = iExtractDate + 1;
                                                        iNoOfCounting = (int)iExtractDate;
                                                    }
                                                    catch { }
                                                    if (iNoOfCounting > 0)
                                                    {
                                                        strCounting = iNoOfCounting.ToString();
                                                        strCalendarText += ceOE.GetStr("m_strCountComma");
                                                        strCalendarText += strCounting;
                                                        strTr += ceOE.GetStr("m_strCountComma");
                                                        strTr += strCounting;
                                                    }
                                                }
                                                else if (string.Equals(strTransparency, ceOE.GetStr("m_strOpaqueExport")) == true)
                                                {
                                                    // m_strOpaqueExport counts weeks as in the positive
                                                    // branch. A count of exactly 0 is raised to 1, and
                                                    // the count is appended in every case. m_strInsight
                                                    // and m_strOutOfOffice append no count on this path.
                                                    try
                                                    {
                                                        DateTime startDate = new DateTime(iRecYearStart, iRecMonthStart, iRecDayStart);
                                                        DateTime endDate = new DateTime(iRecYearEnd, iRecMonthEnd, iRecDayEnd);
                                                        double iExtractDate = (endDate - startDate).TotalDays / 7;
                                                        if (iExtractDate > 3400)
                                                        {
                                                            iExtractDate = 500;
                                                        }
                                                        iExtractDate = iExtractDate + 1;
                                                        iNoOfCounting = (int)iExtractDate;
                                                    }
                                                    catch { }
                                                    if (iNoOfCounting == 0)
                                                        iNoOfCounting = 1;
                                                    strCounting = iNoOfCounting.ToString();
                                                    strCalendarText += ceOE.GetStr("m_strCountComma");
                                                    strCalendarText += strCounting;
                                                    strTr += ceOE.GetStr("m_strCountComma");
                                                    strTr += strCounting;
                                                }
                                            }
                                        }
                                        // For m_strInsight, the begin-alarm value chooses a second
                                        // status word after another comma. It uses the same
                                        // key-to-word mapping as strStatus above.
                                        if (string.Equals(strTransparency, ceOE.GetStr("m_strInsight")) == true)
                                        {
                                            if (strBeginAlarm.Length > 0)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strComma");
                                                strTr += ceOE.GetStr("m_strComma");
                                                if (strBeginAlarm == ceOE.GetStr("m_strE"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusBusy");
                                                    strTr += ceOE.GetStr("m_strStatusBusy");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strOpaqueExport"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusFree");
                                                    strTr += ceOE.GetStr("m_strStatusFree");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strOutOfOffice"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusTENTATIVE");
                                                    strTr += ceOE.GetStr("m_strStatusTENTATIVE");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strWorkingElsewhere"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusOOF");
                                                    strTr += ceOE.GetStr("m_strStatusOOF");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strTentative"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusELSEWHERE");
                                                    strTr += ceOE.GetStr("m_strStatusELSEWHERE");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strUnLabelled"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusUnLabelled");
                                                    strTr += ceOE.GetStr("m_strStatusUnLabelled");
                                                }
                                                if (strBeginAlarm == ceOE.GetStr("m_strConfidential"))
                                                {
                                                    strCalendarText += ceOE.GetStr("m_strStatusConfidential");
                                                    strTr += ceOE.GetStr("m_strStatusConfidential");
                                                }
                                            }
                                        }
                                        else if (string.Equals(strTransparency, ceOE.GetStr("m_strOutOfOffice")) == true)
                                        {
                                            // For m_strOutOfOffice, the raw begin and end alarm
                                            // values are appended after their separators without
                                            // any mapping.
                                            if (strBeginAlarm.Length > 0)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strAlarmStartSep");
                                                strCalendarText += strBeginAlarm;
                                                strTr += ceOE.GetStr("m_strAlarmStartSep");
                                                strTr += strBeginAlarm;
                                            }
                                            if (strEndAlarm.Length > 0)
                                            {
                                                strCalendarText += ceOE.GetStr("m_strAlarmEndSep");
                                                strCalendarText += strEndAlarm;
                                                strTr += ceOE.GetStr("m_strAlarmEndSep");
                                                strTr += strEndAlarm;
                                            }
                                        }
                                        // The transparency line always ends with a newline,
                                        // whichever of its parts were added.
                                        strCalendarText += ceOE.GetStr("m_strNewLine");
                                    }
                                    // The closing summary strings end the text; no record values
                                    // are placed between them.
                                    strCalendarText += ceOE.GetStr("m_strScriptSummary");
                                    strCalendarText += ceOE.GetStr("m_strNewLine");
                                    strCalendarText += ceOE.GetStr("m_strScriptSummaryEnd");
                                    strCalendarText += ceOE.GetStr("m_strNewLine");

                                    // The text always goes to the same file name under FolderPath,
                                    // and any existing file is deleted first. Every record reuses
                                    // this one temporary file, so two calls must not run at the
                                    // same time while FolderPath is unchanged.
                                    string strPath = FolderPath;
                                    strPath = strPath + ceOE.GetStr("m_strTempEICSVCF") + ceOE.GetStr("m_strEICSVCF");
                                    if (File.Exists(strPath)) File.Delete(strPath);
                                    try
                                    {
                                        // The text is written as UTF-8 bytes; GetBytes adds no
                                        // byte order mark. The existence check then guards the
                                        // load against a write that left no file.
                                        File.WriteAllBytes(strPath, System.Text.Encoding.UTF8.GetBytes(strCalendarText));
                                        if (File.Exists(strPath))
                                        {

                                            // Aspose parses the written file into an Appointment
                                            // with IgnoreSmtpAddressCheck set. If loading throws,
                                            // the outer catch below leaves mpcReturn null, and the
                                            // record is still counted.
                                            Aspose.Email.Calendar.Appointment aAppointment = Aspose.Email.Calendar.Appointment.Load(strPath, new Aspose.Email.Calendar.AppointmentLoadOptions()
                                            {
                                                IgnoreSmtpAddressCheck = true
                                            });
                                            try
                                            {
                                                // The attendee strings from row 8 replace the
                                                // appointment's attendees only when there is at
                                                // least one. If adding any of them throws, the
                                                // assignment is skipped and the attendees from the
                                                // loaded file stay.
                                                Aspose.Email.MailAddressCollection mailAddressCollection = new Aspose.Email.MailAddressCollection();
                                                try
                                                {
                                                    for (var iAtt = 0; iAtt < alAttendees.Count; iAtt++)
                                                    {
                                                        mailAddressCollection.Add(alAttendees[iAtt].ToString());
                                                    }
                                                    if (alAttendees.Count > 0)
                                                    {
                                                        aAppointment.Attendees = mailAddressCollection;
                                                    }
                                                }
                                                catch { }
                                            }
                                            catch { }
                                            Aspose.Email.MailMessage aMailMessageTmp = new Aspose.Email.MailMessage();
                                            try
                                            {
                                                Aspose.Email.MailMessage mailMsg = new Aspose.Email.MailMessage();
                                                // The appointment's request view is added as an
                                                // alternate view to a new MailMessage. That message
                                                // is converted to a Unicode MapiMessage and then to
                                                // its item form. If the item is not a MapiCalendar
                                                // the cast throws, and the record ends as null.
                                                mailMsg.AddAlternateView(aAppointment.RequestApointment());
                                                Aspose.Email.Mapi.MapiMessage aMapiMsg = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMsg, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                                                mpcReturn = (MapiCalendar)aMapiMsg.ToMapiMessageItem();
                                                try
                                                {
                                                    // The index advances at the bottom of the loop,
                                                    // outside the inner try, so an attachment that fails
                                                    // is skipped rather than retried.
                                                    for (int iAtt = 0; iAtt < alAttachments.Count;)
                                                    {
                                                        try
                                                        {
                                                            string strAttFileName = alAttachments[iAtt].ToString();
                                                            // An attachment path is tried as given first, then
                                                            // joined to strDirectory with m_strBSlash. A file
                                                            // found in neither place is skipped without notice.
                                                            if (!File.Exists(strAttFileName))
                                                            {
                                                                strAttFileName = strDirectory + ceOE.GetStr("m_strBSlash") + alAttachments[iAtt].ToString();
                                                            }
                                                            if (File.Exists(strAttFileName))
                                                            {
                                                                string strAttachDesc = string.Empty;
                                                                // The description at the same index names the
                                                                // attachment. When the description list is shorter,
                                                                // the ArrayList indexer throws and the file path is
                                                                // used as the name.
                                                                try
                                                                {
                                                                    strAttachDesc = alAttachmentDesc[iAtt].ToString();
                                                                }
                                                                catch
                                                                {
                                                                    strAttachDesc = strAttFileName;
                                                                }
                                                                // The whole file is read into memory and attached as
                                                                // a byte array.
                                                                byte[] bytes = File.ReadAllBytes(strAttFileName);
                                                                mpcReturn.Attachments.Add(strAttachDesc, bytes);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        iAtt++;
                                                    }
                                                }
                                                catch { }
                                                try
                                                {
                                                    // Recipients are taken from the appointment's
                                                    // attendees as they stand after loading and the
                                                    // optional replacement above. Each is added as a
                                                    // MAPI_TO recipient, with the same text passed for
                                                    // both string arguments.
                                                    if (aAppointment != null)
                                                    {
                                                        if (aAppointment.Attendees != null)
                                                        {
                                                            if (aAppointment.Attendees.Count > 0)
                                                            {
                                                                MapiRecipientCollection mrc = new MapiRecipientCollection();
                                                                for (var iAtt = 0; iAtt < aAppointment.Attendees.Count; iAtt++)
                                                                {
                                                                    mrc.Add(aAppointment.Attendees[iAtt].ToString(), aAppointment.Attendees[iAtt].ToString(), MapiRecipientType.MAPI_TO);
                                                                }
                                                                MapiCalendarAttendees macAtt = new MapiCalendarAttendees();
                                                                macAtt.AppointmentRecipients = mrc;
                                                                // No response is requested, and this attendee object
                                                                // replaces whatever attendees the converted calendar
                                                                // carried.
                                                                macAtt.ResponseRequested = false;
                                                                mpcReturn.Attendees = macAtt;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                            catch
                                            {
                                                // Any failure after the conversion started throws
                                                // away the partial calendar, so the caller gets null
                                                // for this record.
                                                mpcReturn = null;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // The count grows for every end-of-event line handled here,
                                    // including records whose conversion failed. blEOF is not
                                    // changed, so a null return with blEOF still false means a
                                    // failed record, not the end of the stream.
                                    iTotalItemsFound = (iTotalItemsFound + 1);
                                    return mpcReturn;
                                }
                            }
                            catch { }
                            // Field lines are parsed only after a header line and outside the
                            // quoted-attribute block. blEndOfOneRecord is true here only after
                            // end-of-event handling threw before returning; field parsing then
                            // stays off until the next header line.
                            if (blStartOneRecord == true &&
                                blEndOfOneRecord == false && blStartProcessing == false)
                            {
                                // Each row pairs a prefix that identifies a field with a suffix
                                // that is stripped from it. The row index decides where the value
                                // goes in the switch below, so rows cannot be reordered without
                                // changing the cases.
                                string[][] arrFieldTags = new string[][]{
                    new string[]{ceOE.GetStr("m_strBEGINVEVENT"), ceOE.GetStr("m_strEMPTY")},
                    new string[]{ceOE.GetStr("m_strDTSTARTTZ"), ceOE.GetStr("m_strTZSPACE")},
                    new string[]{ceOE.GetStr("m_strDTENDTZ"), ceOE.GetStr("m_strDTENDIDTZ")},
                    new string[]{ceOE.GetStr("m_strSummary"), ceOE.GetStr("m_strFieldEnd")},
                    new string[]{ceOE.GetStr("m_strDescription"), ceOE.GetStr("m_strDescriptionEnd")},
                    new string[]{ceOE.GetStr("m_strLocation"), ceOE.GetStr("m_strLocationEnd")},
                    new string[]{ceOE.GetStr("m_strTransp"), ceOE.GetStr("m_strTranspEnd")},
                    new string[]{ceOE.GetStr("m_strAttendee"), ceOE.GetStr("m_strAttendeeEnd")},
                    new string[]{ceOE.GetStr("m_strAttachmentEnc"), ceOE.GetStr("m_strAttachmentEncEnd")},
                    new string[]{ceOE.GetStr("m_strAttachmentDesc"), ceOE.GetStr("m_strAttachmentDescEnd")},
                    new string[]{ceOE.GetStr("m_strOrganizerField"), ceOE.GetStr("m_strOrganizerEnd")},
                    new string[]{ceOE.GetStr("m_strDSEndFull"), ceOE.GetStr("m_strFieldEnd")}
                };

                                int iTotalTags = arrFieldTags.Length;

                                // A line containing any row's suffix ends a running description
                                // before matching starts. That line is then parsed as an ordinary
                                // field instead of being appended.
                                for (int i = 0; i < iTotalTags; i++)
                                {
                                    try
                                    {
                                        string strReplace = arrFieldTags[i][1];
                                        if (strLine.IndexOf(strReplace, 0) != -1)
                                        {
                                            blInDescription = false;
                                        }
                                    }
                                    catch { }
                                }
                                for (int i = 0; i < iTotalTags; i++)
                                {
                                    try
                                    {
                                        string strToBeReplace = arrFieldTags[i][0];
                                        string strReplace = arrFieldTags[i][1];
                                        // The first row whose prefix starts the line wins, and the
                                        // loop then breaks, so earlier rows take precedence when
                                        // prefixes overlap. While blInDescription is true, row 0
                                        // matches every line. The single | evaluates both sides
                                        // but gives the same result as ||.
                                        if (strLine.IndexOf(strToBeReplace, 0) == 0 | blInDescription == true)
                                        {
                                            // Replace removes every occurrence of the prefix, the
                                            // suffix, m_strQuestionTer and m_strAmpTer, not only
                                            // the leading one. Because strLine is reassigned, if
                                            // this row's handling throws, the following rows are
                                            // tested against the already stripped line.
                                            strLine = strLine.Replace(strToBeReplace, "");
                                            strLine = strLine.Replace(strReplace, "");
                                            strLine = strLine.Replace(ceOE.GetStr("m_strQuestionTer"), "");
                                            strLine = strLine.Replace(ceOE.GetStr("m_strAmpTer"), "");
                                            // Continuation lines are appended to the description
                                            // with no separator, so the line breaks inside it are
                                            // lost.
                                            if (blInDescription == true)
                                            {
                                                strLASTMODIFIED = strLASTMODIFIED + strLine;
                                                break;
                                            }
                                            switch (i)
                                            {
                                                case 3:
                                                    {
                                                        strUID = strLine;
                                                        break;
                                                    }
                                                // Row 4 starts a multi-line description: its first
                                                // line is stored, and later lines are appended. This
                                                // lasts until a line containing a suffix, a new
                                                // header or the end-of-event line.
                                                case 4:
                                                    {
                                                        blInDescription = true;
                                                        strLASTMODIFIED = strLine;
                                                        break;
                                                    }
                                                case 5:
                                                    {
                                                        strDTSTAMP = strLine;
                                                        break;
                                                    }
                                                case 6:
                                                    {
                                                        strTransp = strLine;
                                                        break;
                                                    }
                                                case 7:
                                                    {
                                                        strCREATED = strLine;
                                                        break;
                                                    }
                                                // Rows 8, 9 and 10 each add one list entry per
                                                // matching line, in file order.
                                                case 8:
                                                    {
                                                        alAttendees.Add(strLine);
                                                        break;
                                                    }
                                                case 9:
                                                    {
                                                        alAttachments.Add(strLine);
                                                        break;
                                                    }
                                                case 10:
                                                    {
                                                        alAttachmentDesc.Add(strLine);
                                                        break;
                                                    }
                                                // Row 11 supplies strUID only when row 3 has not,
                                                // keeping the text after the first '>'; for "ab>cd"
                                                // that is "cd".
                                                case 11:
                                                    {
                                                        if (strUID.Length == 0)
                                                        {
                                                            strUID = strLine;
                                                            int iGtPos = strUID.IndexOf('>');
                                                            if (iGtPos != -1)
                                                            {
                                                                strUID = strUID.Substring(iGtPos + 1);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                // Rows 0 to 2 carry a date line split at '-', '-', a
                                                // space, ':' and ':'. A line shaped like
                                                // xxYYYY-MM-DD hh:mm:ssZZ gives the year as the last
                                                // four characters before the first '-' (YYYY). The
                                                // seconds are the first two characters after the
                                                // second ':' (ss).
                                                case 0:
                                                case 1:
                                                case 2:
                                                    {
                                                        string strYear = string.Empty;
                                                        string strMonth = string.Empty;
                                                        string strDay = string.Empty;
                                                        string strHour = string.Empty;
                                                        string strMin = string.Empty;
                                                        string strSec = string.Empty;
                                                        string strTempDateData = strLine;
                                                        int iPositionChar = strTempDateData.IndexOf('-', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strYear = strTempDateData.Substring(0, iPositionChar);
                                                            if (strYear.Length > 4)
                                                                strYear = strYear.Substring(strYear.Length - 4, 4);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf('-', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strMonth = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf(' ', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strDay = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        // With no second ':' the rest after the hour becomes
                                                        // the minute, and the seconds stay empty.
                                                        iPositionChar = strTempDateData.IndexOf(':', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strHour = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf(':', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strMin = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                            strSec = strTempDateData;
                                                            if (strSec.Length > 2)
                                                                strSec = strSec.Substring(0, 2);
                                                        }
                                                        else
                                                            strMin = strTempDateData;
                                                        // Any missing part is filled with the m_str0 string
                                                        // before conversion. Convert.ToInt32 throws on text
                                                        // that is not a number, and the DateTime constructor
                                                        // throws on parts out of range, such as a month of 0
                                                        // or an hour of 24. Either way this row stores
                                                        // nothing.
                                                        if (strYear.Length <= 0) strYear = ceOE.GetStr("m_str0");
                                                        if (strMonth.Length <= 0) strMonth = ceOE.GetStr("m_str0");
                                                        if (strDay.Length <= 0) strDay = ceOE.GetStr("m_str0");
                                                        if (strHour.Length <= 0) strHour = ceOE.GetStr("m_str0");
                                                        if (strMin.Length <= 0) strMin = ceOE.GetStr("m_str0");
                                                        if (strSec.Length <= 0) strSec = ceOE.GetStr("m_str0");
                                                        int iYear = System.Convert.ToInt32(strYear);
                                                        int iDay = System.Convert.ToInt32(strDay);
                                                        int iMonth = System.Convert.ToInt32(strMonth);
                                                        int iHour = System.Convert.ToInt32(strHour);
                                                        int iMin = System.Convert.ToInt32(strMin);
                                                        int iSec = System.Convert.ToInt32(strSec);
                                                        DateTime dtParsed = new DateTime(iYear, iMonth, iDay, iHour, iMin, iSec);
                                                        // The text is formatted with the format string under
                                                        // m_stryyyyMMddTHHmmssZ and is kept only for row 0,
                                                        // in strRecDate.
                                                        string strFormattedDate = dtParsed.ToString(ceOE.GetStr("m_stryyyyMMddTHHmmssZ"));
                                                        // What is stored is the stripped line, not the
                                                        // parsed date: m_strDQUOTE and m_strBSLASH are
                                                        // removed, and m_strDblDot is replaced by
                                                        // m_strDblEqualOp.
                                                        strTempDateData = strLine;
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strDQUOTE"), "");
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strBSLASH"), "");
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strDblDot"), ceOE.GetStr("m_strDblEqualOp"));
                                                        // Row 0 fills the iRec* parts, and strDTStartLine
                                                        // with m_strStartLineEnd appended. Row 1 sets
                                                        // dtStart, iStartYear and strOrganizer, and row 2
                                                        // sets dtEnd, iEndYear and strRECURRENCEID, each of
                                                        // those line values with m_str0 appended.
                                                        if (i == 0)
                                                        {
                                                            strTempDateData = strTempDateData + ceOE.GetStr("m_strStartLineEnd");
                                                            strDTStartLine = strTempDateData;
                                                            strRecDate = strFormattedDate;
                                                            iRecYear = iYear;
                                                            iRecHour = iHour;
                                                            iRecDay = iDay;
                                                            iRecMonth = iMonth;
                                                            iRecMinute = iMin;
                                                            iRecSecond = iSec;
                                                        }
                                                        else if (i == 1)
                                                        {
                                                            dtStart = dtParsed;
                                                            iStartYear = iYear;
                                                            strTempDateData = strTempDateData + ceOE.GetStr("m_str0");
                                                            strOrganizer = strTempDateData;
                                                        }
                                                        else if (i == 2)
                                                        {
                                                            dtEnd = dtParsed;
                                                            iEndYear = iYear;
                                                            strTempDateData = strTempDateData + ceOE.GetStr("m_str0");
                                                            strRECURRENCEID = strTempDateData;
                                                        }
                                                        break;
                                                    }
                                            }
                                            // Leaves the row loop after the first matching row,
                                            // even when the switch stored nothing for it.
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (blStartProcessing == true)
                            {
                                // Inside the quoted-attribute block only the start and end date
                                // rows are recognised; the row index picks the start or end
                                // recurrence values.
                                string[][] arrAlarmTags = new string[][] {
                    new string[]{ceOE.GetStr("m_strDTSTARTTZ"), ceOE.GetStr("m_strTZSPACE")},
                    new string[]{ceOE.GetStr("m_strDTENDTZ"), ceOE.GetStr("m_strDTENDIDTZ")}
                };
                                // Must equal the number of rows in arrAlarmTags.
                                int iTotalAlarmTags = 2;
                                for (int i = 0; i < iTotalAlarmTags; i++)
                                {
                                    try
                                    {
                                        string strToBeReplace = arrAlarmTags[i][0];
                                        string strReplace = arrAlarmTags[i][1];
                                        // Only a prefix at position 0 matches here; the block has
                                        // no continuation handling.
                                        if (strLine.IndexOf(strToBeReplace, 0) == 0)
                                        {
                                            strLine = strLine.Replace(strToBeReplace, "");
                                            strLine = strLine.Replace(strReplace, "");
                                            strLine = strLine.Replace(ceOE.GetStr("m_strQuestionTer"), "");
                                            strLine = strLine.Replace(ceOE.GetStr("m_strAmpTer"), "");
                                            string strYear = string.Empty;
                                            string strMonth = string.Empty;
                                            string strDay = string.Empty;
                                            string strHour = string.Empty;
                                            string strMin = string.Empty;
                                            string strSec = string.Empty;
                                            int iPositionChar;
                                            switch (i)
                                            {
                                                case 0:
                                                case 1:
                                                    {
                                                        strYear = string.Empty;
                                                        strMonth = string.Empty;
                                                        strDay = string.Empty;
                                                        strHour = string.Empty;
                                                        strMin = string.Empty;
                                                        strSec = string.Empty;
                                                        // The split matches the field parser, except that
                                                        // the year keeps every character before the first
                                                        // '-' and the seconds are not shortened. Only year,
                                                        // month and day are converted.
                                                        string strTempDateData = strLine;
                                                        iPositionChar = strTempDateData.IndexOf('-', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strYear = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf('-', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strMonth = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf(' ', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strDay = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf(':', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strHour = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                        }
                                                        iPositionChar = strTempDateData.IndexOf(':', 0);
                                                        if (iPositionChar != -1)
                                                        {
                                                            strMin = strTempDateData.Substring(0, iPositionChar);
                                                            strTempDateData = strTempDateData.Remove(0, iPositionChar + 1);
                                                            strSec = strTempDateData;
                                                        }
                                                        strTempDateData = strLine;
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strDQUOTE"), "");
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strBSLASH"), "");
                                                        strTempDateData = strTempDateData.Replace(ceOE.GetStr("m_strDblDot"), ceOE.GetStr("m_strDblEqualOp"));
                                                        // Only the first start date and first end date of a
                                                        // record are taken, guarded by the years being 0
                                                        // since the header reset. A conversion failure
                                                        // partway leaves the earlier parts set. A year that
                                                        // fails to convert keeps the guard open for the next
                                                        // date line.
                                                        if (i == 0 && iRecYearStart == 0)
                                                        {
                                                            try
                                                            {
                                                                iRecYearStart = System.Convert.ToInt32(strYear);
                                                                iRecMonthStart = System.Convert.ToInt32(strMonth);
                                                                iRecDayStart = System.Convert.ToInt32(strDay);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            // strAlarmStart and strAlarmEnd store the stripped
                                                            // date line with m_str0 appended.
                                                            strTempDateData = strTempDateData + ceOE.GetStr("m_str0");
                                                            strAlarmStart = strTempDateData;
                                                        }
                                                        else if (i == 1 && iRecYearEnd == 0)
                                                        {
                                                            try
                                                            {
                                                                iRecYearEnd = System.Convert.ToInt32(strYear);
                                                                iRecMonthEnd = System.Convert.ToInt32(strMonth);
                                                                iRecDayEnd = System.Convert.ToInt32(strDay);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            strTempDateData = strTempDateData + ceOE.GetStr("m_str0");
                                                            strAlarmEnd = strTempDateData;
                                                        }
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                            }

                        }
                        catch { }
                    }
                    // Reached at end of stream or after a stop request; the reader is closed here,
                    // so callers must not read from it again.
                    fpRead.Close();
                }

                // A null fpRead also ends here, with blEOF set and no record counted.
                blEOF = true;
                return null;
            }
            catch
            {
                // An exception that escapes the per-line handlers, such as one from ReadLine, ends
                // the scan as if the stream had ended. The reader is not closed on this path.
                blEOF = true;
                return null;
            }
        }


    }
}
