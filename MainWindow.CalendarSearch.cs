/*
 * Rebuilds one calendar item for a given message file from a large calendar text file. The
 * message's file name is looked up in two parallel lists to get a byte offset, the file is read
 * from there in chunks of up to 1 MiB, and the VEVENT block around the first mention of the name
 * in a chunk is cut out. That block is walked line by line by a small state machine whose flags
 * switch between header fields, a free-text body and a repeat-date section. On END:VEVENT the
 * gathered fields are assembled into iCalendar text, written to a file under the app-data folder,
 * loaded with Aspose.Email's Appointment, converted to a MapiCalendar and given attachments and
 * attendees. Most failures end in a null result; failures while adding attachments or attendees
 * only leave those parts out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;
using Aspose.Email.Mapi;
using Aspose.Email;
using Aspose.Email.Calendar;

namespace PSTConverterWizard
{
    /// <summary>
    /// Summary description for MainWindow.
    /// </summary>
    public partial class MainWindow : System.Windows.Forms.Form
    {
        // Finds the calendar entry stored for a message file and converts it to a MapiCalendar
        public MapiCalendar SearchForMsgInMrk(string strSourcePath, string strCalendarFile, List<string> StoreMsgFileName, List<long> StoreMsgPosition)
        {
            // The single result of the method. It stays null unless the END:VEVENT branch converts
            // an appointment, and it is returned either from that branch or from the final return
            // after the read loop.
            MapiCalendar msg = null;
            // Base folder for the attachment path fallback: when a stored attachment path does not
            // exist as given, it is retried under this folder.
            string sAppDataRoamingFolder = m_strAppDataFolder;

            // These three flags drive the line parser. A BEGIN line sets bEventFound, END:VEVENT
            // sets bEventEnded, and bReadingBody is on while consecutive lines are appended to the
            // body. The header-tag block runs only while an event has been found, has not ended
            // and reminder mode is off.
            bool bReadingBody = false;
            bool bEventFound = false;
            bool bEventEnded = false;

            // Both default to today at midnight and are replaced only when the DATE: and X-UNSENT:
            // header lines parse. At END:VEVENT, when a frequency value was found, they are used
            // to move the end clock time onto the start day.
            DateTime AppointmentStartTime = DateTime.Today;
            DateTime AppointmentEndTime = DateTime.Today;

            #region Appointment Values
            // Each field is filled by a keyed scan of a line and is written into the iCalendar
            // text only when non-empty, so an empty string means the property is left out of the
            // generated event.
            string strPriority = String.Empty;
            string strVCalDateTime = String.Empty;
            string strDTStart = String.Empty;
            string strDTEnd = String.Empty;
            string strTo = String.Empty;
            string strBody = String.Empty;
            string strSubject = String.Empty;
            string strSender = String.Empty;
            string strCreated = String.Empty;
            string strDescription = String.Empty;
            string strStartDate = String.Empty;
            string strAccessLevel = String.Empty;
            string strEndTime = String.Empty;
            string strFrequency = String.Empty;
            string strTZStart = String.Empty;
            string strLocation = String.Empty;
            string strRRuleDay = String.Empty;
            // Once a LAST-MODIFIED: line sets this flag, it stays set for the following lines and
            // sends them to the keyed scans and to the repeat-date parser instead of the
            // header-tag block. It is cleared by BEGIN:VALARM, by a new BEGIN line, or by
            // END:VEVENT.
            bool bReminderCheck = false;
            string strRepeatStart = String.Empty;
            string strRepeatEnd = String.Empty;
            string strRRULE = String.Empty;
            string strDURATION = String.Empty;

            // Zero means not parsed yet. The repeat start and end values are stored only while
            // their year is still zero, so the first matching date line wins. The recurrence
            // section subtracts these years, or builds dates from them, to count occurrences.
            int iStartYear = 0;
            int iEndYear = 0;
            int iRemStartYear = 0;
            int iRemEndYear = 0;
            int iRemStartMonth = 0;
            int iRemEndMonth = 0;
            int iRemStartDay = 0;
            int iRemEndDay = 0;

            // Built from the same recurrence pieces as the calendar text, in step with it, and
            // cleared at the start of each recurrence section.
            string strDurationText = string.Empty;
            string sValue = String.Empty;
            #endregion

            // Filled by the header-tag block and cleared on each BEGIN line. Attachment names are
            // matched to attachment files by index; when a file has no name at its index, its path
            // is used as the name.
            ArrayList alEmails = new ArrayList();
            ArrayList alAttachFiles = new ArrayList();
            ArrayList alAttachNames = new ArrayList();

            // These start at -1 before any event, are reset to 0 by a BEGIN line, and receive the
            // parts of the date parsed from the first header pair.
            int iVCalYear = -1;
            int iVCalDay = -1;
            int iVCalMonth = -1;
            int iVCalHour = -1;
            int iVCalMinutes = -1;
            int iVCalSeconds = -1;

            try
            {
                // Only the part after the last backslash is kept, e.g. "C:\a\b\x.msg" becomes
                // "x.msg"; forward slashes are not treated as separators. Both the list lookup and
                // the text search below use this bare name.
                int iLastSlash = strSourcePath.LastIndexOf('\\');
                if (iLastSlash != -1)
                {
                    strSourcePath = strSourcePath.Substring(iLastSlash + 1);                    
                }
                // FileInfo.Length throws when the calendar file does not exist; the outer catch
                // then turns that into a null return.
                long nCalendarFileLength = new FileInfo(strCalendarFile).Length;
                // 1 MiB. The array keeps this size throughout; uBufferSize only limits how many
                // bytes each Read may fill.
                long uBufferSize = 1048576;
                bool bCalendarBuilt = false;

                byte[] data = new byte[uBufferSize];
                int start = 0;

                // A file shorter than one buffer shrinks the read size to the file length, e.g. a
                // 200,000-byte file gives reads of at most 200,000 bytes.
                if (nCalendarFileLength < uBufferSize)
                {
                    uBufferSize = nCalendarFileLength;
                }

                // List.IndexOf uses ordinal, case-sensitive string equality and returns the first
                // match, so the name must match the stored entry exactly; the positions list is
                // indexed the same way. An unknown name returns null before the calendar file is
                // opened.
                int nMsgIndex = StoreMsgFileName.IndexOf(strSourcePath);
                if (nMsgIndex == -1)
                {
                    return null;
                }

                // The stored offset is narrowed to int, so this path handles offsets only up to
                // int.MaxValue.
                start = (int)StoreMsgPosition[nMsgIndex];

                // Keeps the first read from reaching past the end: with a 1,500,000-byte file and
                // start 1,000,000, the size becomes 1,500,000 − 1,000,000 = 500,000.
                if ((start + uBufferSize) > nCalendarFileLength)
                {
                    uBufferSize = nCalendarFileLength - start;
                }

                using (FileStream fs = File.OpenRead(strCalendarFile))
                {
                    // Reading begins at the stored offset, so text before it is never searched.
                    fs.Seek(start, SeekOrigin.Begin);

                    // Each pass fills the front of data with at most uBufferSize bytes; the loop
                    // ends when Read returns 0 at end of file or when a built calendar breaks out
                    // below.
                    while (fs.Read(data, 0, (int)uBufferSize) > 0)
                    {
                        // start counts where the next window would begin. While a full window
                        // still fits it advances by one buffer; once a window would pass the end
                        // of the file, the read size shrinks to the bytes left after start and
                        // start stops advancing.
                        if ((start + uBufferSize) > nCalendarFileLength)
                        {
                            uBufferSize = nCalendarFileLength - start;
                        }
                        else
                        {
                            start += (int)uBufferSize;
                        }

                        // Stops reading further chunks once a calendar item has been produced.
                        if (bCalendarBuilt == true)
                            break;
                        
                        // All of data is decoded, not only the bytes this Read filled, so the
                        // string length follows the array size; zero bytes that were never written
                        // decode to '\0' characters.
                        string sBuffer = System.Text.Encoding.UTF8.GetString(data);

                        if (sBuffer.Length > 0)
                        {
                            try
                            {
                                // The name is searched case-insensitively in this chunk; when it
                                // is not there, the loop moves on to the next chunk. The
                                // BEGIN:VEVENT before the name and the END:VEVENT after it must
                                // both lie in the same chunk as the name, or nothing is parsed
                                // from this chunk.
                                int nKeyWordIndex = sBuffer.IndexOf(strSourcePath, StringComparison.OrdinalIgnoreCase);
                                if (nKeyWordIndex != -1)
                                {
                                    int nBeginIndex, nEndIndex;

                                    // Searching backward from the name picks the nearest
                                    // BEGIN:VEVENT at or before it, i.e. the block that encloses
                                    // the name.
                                    nBeginIndex = sBuffer.LastIndexOf("BEGIN:VEVENT", nKeyWordIndex);
                                    if (nBeginIndex != -1)
                                    {
                                        // The first END:VEVENT after that BEGIN closes the block.
                                        nEndIndex = sBuffer.IndexOf("END:VEVENT", nBeginIndex);
                                        if (nEndIndex != -1)
                                        {
                                            // Adding 10, the length of "END:VEVENT", keeps the
                                            // closing tag in the slice: with BEGIN at 100 and END
                                            // at 500 the length is 410, covering characters 100 to
                                            // 509.
                                            String sEventText = sBuffer.Substring(nBeginIndex, ((nEndIndex - nBeginIndex) + 10));

                                            #region Parsing
                                            try
                                            {
                                                // Starting at 1 only lets the loop begin; it ends
                                                // after the pass in which no CRLF is left, and that
                                                // pass still handles the remaining text as the last
                                                // line.
                                                int iLineEnds = 1;
                                                while (iLineEnds != -1)
                                                {
                                                    try
                                                    {
                                                        // Splitting on CRLF one line at a time:
                                                        // "A\r\nB\r\nEND:VEVENT" yields "A", then "B", then
                                                        // "END:VEVENT" as the last line, since the slice
                                                        // ends at the closing tag with no CRLF after it.
                                                        iLineEnds = sEventText.IndexOf("\r\n");
                                                        string sLine = String.Empty;
                                                        if (iLineEnds == -1)
                                                            sLine = sEventText;
                                                        else
                                                        {
                                                            sLine = sEventText.Substring(0, iLineEnds);
                                                            sEventText = sEventText.Substring((iLineEnds + 2));
                                                        }

                                                        sLine = sLine.Replace("\r\n", "");

                                                        // The isCancelled field is checked once per line;
                                                        // leaving the line loop here returns control to the
                                                        // read loop without building anything.
                                                        if (isCancelled)
                                                            break;

                                                        string sBeginHeader = string.Empty;
                                                        string sVBeginHeader = string.Empty;
                                                        // Prefixes are cut to 12 and 15 characters, the
                                                        // lengths of "BEGIN:VEVENT" and "BEGIN:VCALENDAR",
                                                        // and lines shorter than that are taken whole,
                                                        // because Substring past the end of the string would
                                                        // throw.
                                                        if (sLine.Length >= 12)
                                                            sBeginHeader = sLine.Substring(0, 12);
                                                        else
                                                            sBeginHeader = sLine.Substring(0, sLine.Length);

                                                        if (sLine.Length >= 15)
                                                            sVBeginHeader = sLine.Substring(0, 15);
                                                        else
                                                            sVBeginHeader = sLine.Substring(0, sLine.Length);

                                                        try
                                                        {
                                                            #region Parse iCalendar
                                                            // Either begin header, compared case-insensitively,
                                                            // starts a fresh event: every flag, field, counter
                                                            // and list below is reset.
                                                            if (String.Equals(sBeginHeader, "BEGIN:VEVENT", StringComparison.CurrentCultureIgnoreCase)
                                                                || String.Equals(sVBeginHeader, "BEGIN:VCALENDAR", StringComparison.CurrentCultureIgnoreCase))
                                                            {
                                                                // Clearing here keeps values from an earlier event
                                                                // in the same text from leaking into the one being
                                                                // built. The iVCal values go to 0 here rather than
                                                                // back to -1.
                                                                bReadingBody = false;
                                                                bReminderCheck = false;
                                                                bEventFound = true;
                                                                bEventEnded = false;
                                                                strPriority = string.Empty;
                                                                strDescription = string.Empty;
                                                                strCreated = string.Empty;
                                                                strStartDate = string.Empty;
                                                                strSender = string.Empty;
                                                                strBody = string.Empty;
                                                                strTo = string.Empty;
                                                                strDTEnd = string.Empty;
                                                                strDTStart = string.Empty;
                                                                strRRuleDay = string.Empty;
                                                                strLocation = string.Empty;
                                                                strTZStart = string.Empty;
                                                                strFrequency = string.Empty;
                                                                strEndTime = string.Empty;
                                                                strAccessLevel = string.Empty;
                                                                strDURATION = string.Empty;
                                                                strRRULE = string.Empty;
                                                                strRepeatEnd = string.Empty;
                                                                strRepeatStart = string.Empty;
                                                                iRemEndYear = 0;
                                                                iRemStartYear = 0;
                                                                iEndYear = 0;
                                                                iStartYear = 0;
                                                                iRemEndDay = 0;
                                                                iRemStartDay = 0;
                                                                iRemEndMonth = 0;
                                                                iRemStartMonth = 0;
                                                                iVCalSeconds = 0;
                                                                iVCalMinutes = 0;
                                                                iVCalHour = 0;
                                                                iVCalMonth = 0;
                                                                iVCalDay = 0;
                                                                iVCalYear = 0;
                                                                alEmails.Clear();
                                                                alAttachFiles.Clear();
                                                                alAttachNames.Clear();

                                                                // The begin line itself is scanned for several keys.
                                                                // Each scan copies the line into sValue, finds the
                                                                // key, drops the text up to a fixed count past the
                                                                // key's start, then cuts at an end marker. When the
                                                                // key or the end marker is absent, the field keeps
                                                                // its cleared value.
                                                                sValue = sLine;

                                                                int iStart = sValue.IndexOf("DESCRIPTION:", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 10));
                                                                    iStart = sValue.IndexOf(MailAuth.ResourceStrings.GetString(4190), 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        // The value stops one character before the marker. A
                                                                        // marker at position 0 gives a length of -1, which
                                                                        // throws; the catch below then skips the scans for
                                                                        // the remaining keys on this line.
                                                                        sValue = sValue.Substring(0, (iStart - 1));
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strDescription = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                iStart = sValue.IndexOf(MailAuth.ResourceStrings.GetString(32266), 0);
                                                                if (iStart != -1)
                                                                {
                                                                    // The value runs up to, but not including, the next
                                                                    // double quote; without a closing quote nothing is
                                                                    // stored.
                                                                    sValue = sValue.Remove(0, (iStart + 12));
                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strAccessLevel = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                iStart = sValue.IndexOf(MailAuth.ResourceStrings.GetString(32289), 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 8));
                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strEndTime = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // PRIORITY: uses the same marker-bounded cut as the
                                                                // description, so the same -1 rule applies when the
                                                                // marker opens the remaining text.
                                                                iStart = sValue.IndexOf("PRIORITY:", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 9));

                                                                    iStart = sValue.IndexOf(MailAuth.ResourceStrings.GetString(4190), 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, (iStart - 1));
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strPriority = sValue;
                                                                    }
                                                                }
                                                            }
                                                            #endregion
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        #region Dates
                                                        try
                                                        {
                                                            // An exact, case-insensitive match of the whole line
                                                            // ends reminder mode. This test comes before the
                                                            // LAST-MODIFIED: test below, so the VALARM line
                                                            // itself is handled by the header-tag block.
                                                            if (String.Equals(sLine, "BEGIN:VALARM", StringComparison.CurrentCultureIgnoreCase))
                                                            {
                                                                bReminderCheck = false;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // 14 is the length of "LAST-MODIFIED:"; shorter
                                                            // lines are taken whole for the same Substring
                                                            // reason as above.
                                                            if (sLine.Length >= 14)
                                                                sVBeginHeader = sLine.Substring(0, 14);
                                                            else
                                                                sVBeginHeader = sLine.Substring(0, sLine.Length);

                                                            // A LAST-MODIFIED: line switches reminder mode on,
                                                            // and every line after it while the mode lasts goes
                                                            // through these keyed scans. The keys are found
                                                            // anywhere in the line, not only at its start.
                                                            if (String.Equals(sVBeginHeader, "LAST-MODIFIED:", StringComparison.CurrentCultureIgnoreCase)
                                                                || bReminderCheck)
                                                            {
                                                                bReminderCheck = true;
                                                                sValue = sLine;

                                                                // The value of this key is stored as strFrequency. A
                                                                // non-empty frequency is what later turns on the
                                                                // recurrence section and the rewrite of the end time
                                                                // onto the start day.
                                                                int iStart = sValue.IndexOf("LAST-MODIFIED:", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 18));

                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strFrequency = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // LOCATION: follows the quote-bounded pattern; a
                                                                // line without a closing quote leaves strLocation as
                                                                // it was.
                                                                iStart = sValue.IndexOf("LOCATION:", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 10));
                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strLocation = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // DTSTART;TZID= follows the quote-bounded pattern
                                                                // and stores its cut into strTZStart.
                                                                iStart = sValue.IndexOf("DTSTART;TZID=", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 9));
                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strTZStart = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // The key comes from a resource string; its value
                                                                // goes into strRRuleDay, which is later matched
                                                                // against the day table.
                                                                iStart = sValue.IndexOf(MailAuth.ResourceStrings.GetString(32452), 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 15));
                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strRRuleDay = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // RRULE: follows the quote-bounded pattern. The
                                                                // stored value is used by two frequency branches: as
                                                                // a day-table key in one and appended as is in the
                                                                // other.
                                                                iStart = sValue.IndexOf("RRULE:", 0);

                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 12));

                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strRRULE = sValue;
                                                                    }
                                                                }

                                                                sValue = sLine;

                                                                // DURATION: follows the quote-bounded pattern; the
                                                                // value is appended as is in one recurrence branch.
                                                                iStart = sValue.IndexOf("DURATION:", 0);
                                                                if (iStart != -1)
                                                                {
                                                                    sValue = sValue.Remove(0, (iStart + 13));

                                                                    iStart = sValue.IndexOf('"', 0);
                                                                    if (iStart != -1)
                                                                    {
                                                                        sValue = sValue.Substring(0, iStart);
                                                                        sValue = sValue.Replace('"', '\0');
                                                                        strDURATION = sValue;
                                                                    }
                                                                }
                                                            }                                                            
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        #endregion

                                                        #region END:VEVENT found
                                                        try
                                                        {
                                                            // An exact, case-insensitive match of the whole line
                                                            // starts the build. The method returns from inside
                                                            // this branch, so only the first event whose END
                                                            // line is reached is converted.
                                                            if (String.Equals(sLine, "END:VEVENT", StringComparison.CurrentCultureIgnoreCase))
                                                            {
                                                                bReadingBody = false;
                                                                bReminderCheck = false;
                                                                bEventEnded = true;

                                                                // The fixed opening lines of the generated calendar
                                                                // come from resource strings, each ended with CRLF.
                                                                string strCalendarText = MailAuth.ResourceStrings.GetString(32529);
                                                                strCalendarText += "\r\n";
                                                                strCalendarText += MailAuth.ResourceStrings.GetString(32560);
                                                                strCalendarText += "\r\n";
                                                                strCalendarText += MailAuth.ResourceStrings.GetString(32589);
                                                                strCalendarText += "\r\n";
                                                                strCalendarText += MailAuth.ResourceStrings.GetString(32612);
                                                                strCalendarText += "\r\n";

                                                                // Each optional property is written as a resource
                                                                // label followed by its value, only when the value
                                                                // is non-empty.
                                                                if (strDTStart.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32637);
                                                                    strCalendarText += strDTStart;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strDTEnd.Length > 0)
                                                                {
                                                                    // For a recurring event the end is moved onto the
                                                                    // start day. The date is the part of the start's
                                                                    // ToString() before the first space and the clock is
                                                                    // the part of the end's ToString() from that space
                                                                    // on; in en-US, "3/5/2021 9:00:00 AM" and "3/7/2021
                                                                    // 10:30:00 AM" combine to "3/5/2021 10:30:00 AM".
                                                                    if (strFrequency.Length > 0)
                                                                    {
                                                                        string strStartDay = AppointmentStartTime.ToString();
                                                                        int iSpace = strStartDay.IndexOf(' ', 0);
                                                                        if (iSpace != -1)
                                                                            strStartDay = strStartDay.Substring(0, iSpace);

                                                                        string strEndClock = AppointmentEndTime.ToString();
                                                                        iSpace = strEndClock.IndexOf(' ', 0);
                                                                        if (iSpace != -1)
                                                                            strEndClock = strEndClock.Substring(iSpace, strEndClock.Length - iSpace);

                                                                        // Convert.ToDateTime parses with the current
                                                                        // culture. A parse failure throws, and the catch
                                                                        // around this branch swallows it, so no file is
                                                                        // written and parsing continues with the next line.
                                                                        AppointmentEndTime = Convert.ToDateTime(strStartDay + strEndClock);

                                                                        string strDatePart = "";
                                                                        string strTimePart = "";
                                                                        // The text form is rebuilt the same way: with a
                                                                        // start of "20210305T090000" and an end of
                                                                        // "20210307T103000", the result is "20210305" +
                                                                        // "T103000" = "20210305T103000". Without a 'T' in
                                                                        // the start, the date part is empty; without a 'T'
                                                                        // in the end, the whole end value is kept.
                                                                        int iTPos = strDTStart.IndexOf('T', 0);
                                                                        if (iTPos != -1)
                                                                            strDatePart = strDTStart.Substring(0, iTPos);

                                                                        strTimePart = strDTEnd;
                                                                        iTPos = strTimePart.IndexOf('T', 0);
                                                                        if (iTPos != -1)
                                                                            strTimePart = strTimePart.Remove(0, iTPos);

                                                                        strDTEnd = strDatePart + strTimePart;
                                                                    }
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32654);
                                                                    strCalendarText += strDTEnd;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strTo.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32667);
                                                                    strCalendarText += strTo;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                // Before being written, the body has one resource
                                                                // string replaced by another.
                                                                if (strBody.Length > 0)
                                                                {
                                                                    strBody = strBody.Replace(MailAuth.ResourceStrings.GetString(32684), MailAuth.ResourceStrings.GetString(4190));
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32691);
                                                                    strCalendarText += strBody;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strCreated.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32716);
                                                                    strCalendarText += strCreated;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strSubject.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32735);
                                                                    strCalendarText += strSubject;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strDescription.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32756);
                                                                    strCalendarText += strDescription;
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                if (strPriority.Length > 0)
                                                                {
                                                                    // Only one priority value produces a line; any other
                                                                    // non-empty value adds nothing.
                                                                    if (strPriority == MailAuth.ResourceStrings.GetString(4187))
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32775);
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32788);
                                                                        strCalendarText += "\r\n";
                                                                    }
                                                                }

                                                                // The label is written for any non-empty access
                                                                // level; three known values each append their own
                                                                // text, and any other value leaves the label with
                                                                // nothing after it.
                                                                if (strAccessLevel.Length > 0)
                                                                {
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32803);
                                                                    if (strAccessLevel == MailAuth.ResourceStrings.GetString(4196))
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32858);
                                                                    else if (strAccessLevel == MailAuth.ResourceStrings.GetString(10557))
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32867);
                                                                    else if (strAccessLevel == MailAuth.ResourceStrings.GetString(4187))
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32876);
                                                                    strCalendarText += "\r\n";
                                                                }

                                                                #region Recurrence
                                                                if (strFrequency.Length > 0)
                                                                {
                                                                    // Seven pairs: the first entry is compared exactly
                                                                    // with a stored day value and the second is the text
                                                                    // appended on a match. A value matching no pair
                                                                    // appends only the label before it.
                                                                    string[][] dayValues = { new string[] { MailAuth.ResourceStrings.GetString(4187), MailAuth.ResourceStrings.GetString(33021) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(4196), MailAuth.ResourceStrings.GetString(33026) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(32980), MailAuth.ResourceStrings.GetString(33031) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(33036), MailAuth.ResourceStrings.GetString(33039) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(33044), MailAuth.ResourceStrings.GetString(33049) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(33054), MailAuth.ResourceStrings.GetString(33059) },
                                                                                             new string[] { MailAuth.ResourceStrings.GetString(33064), MailAuth.ResourceStrings.GetString(33069) } };

                                                                    strDurationText = string.Empty;
                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(32895);

                                                                    // The four frequency values each add their own text.
                                                                    // A frequency matching none of them writes only the
                                                                    // section label and skips the count below.
                                                                    if (strFrequency == MailAuth.ResourceStrings.GetString(4187))
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32908);
                                                                        strDurationText += MailAuth.ResourceStrings.GetString(32908);
                                                                    }
                                                                    else if (strFrequency == MailAuth.ResourceStrings.GetString(4196))
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32929);
                                                                        strDurationText += MailAuth.ResourceStrings.GetString(32929);
                                                                    }
                                                                    else if (strFrequency == MailAuth.ResourceStrings.GetString(32952))
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32955);
                                                                        strDurationText += MailAuth.ResourceStrings.GetString(32955);
                                                                    }
                                                                    else if (strFrequency == MailAuth.ResourceStrings.GetString(32980))
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(32983);
                                                                        strDurationText += MailAuth.ResourceStrings.GetString(32983);
                                                                    }

                                                                    // When a day value was found, its label is written,
                                                                    // followed by the table text for that value, if any.
                                                                    if (strRRuleDay.Length > 0)
                                                                    {
                                                                        strCalendarText += MailAuth.ResourceStrings.GetString(33006);
                                                                        strDurationText += MailAuth.ResourceStrings.GetString(33006);
                                                                        foreach (string[] dayValue in dayValues)
                                                                        {
                                                                            if (strRRuleDay == dayValue[0])
                                                                            {
                                                                                strCalendarText += dayValue[1];
                                                                                strDurationText += dayValue[1];
                                                                            }
                                                                        }
                                                                    }

                                                                    int iOccurrences = 0;
                                                                    // True for the same four values handled above; only
                                                                    // these get an occurrence count.
                                                                    bool bKnownFrequency = strFrequency == MailAuth.ResourceStrings.GetString(4187)
                                                                        || strFrequency == MailAuth.ResourceStrings.GetString(4196)
                                                                        || strFrequency == MailAuth.ResourceStrings.GetString(32952)
                                                                        || strFrequency == MailAuth.ResourceStrings.GetString(32980);

                                                                    if (bKnownFrequency)
                                                                    {
                                                                        string strCount = string.Empty;
                                                                        // When the repeat end year equals 4500, the count is
                                                                        // based on the event's own start and end years
                                                                        // instead of the repeat dates.
                                                                        if (iRemEndYear == 4500)
                                                                            iOccurrences = iEndYear - iStartYear;
                                                                        else
                                                                            iOccurrences = iRemEndYear - iRemStartYear;

                                                                        // With a positive year span, one frequency replaces
                                                                        // it with whole weeks between the repeat dates plus
                                                                        // one: 2021-01-01 to 2021-03-01 is 59 days, 59/7 ≈
                                                                        // 8.43, +1 = 9.43, truncated to 9. A span over 3400
                                                                        // weeks becomes 500, then 501.
                                                                        if (iOccurrences > 0)
                                                                        {
                                                                            if (strFrequency == MailAuth.ResourceStrings.GetString(4196))
                                                                            {
                                                                                try
                                                                                {
                                                                                    // If either repeat date is invalid (e.g. month 0
                                                                                    // when never parsed), the constructor throws and the
                                                                                    // year-based count is kept.
                                                                                    DateTime dtFrom = new DateTime(iRemStartYear, iRemStartMonth, iRemStartDay);
                                                                                    DateTime dtTo = new DateTime(iRemEndYear, iRemEndMonth, iRemEndDay);
                                                                                    double dWeeks = (dtTo - dtFrom).TotalDays / 7d;
                                                                                    if (dWeeks > 3400d)
                                                                                        dWeeks = 500d;
                                                                                    dWeeks++;
                                                                                    iOccurrences = (int)dWeeks;
                                                                                }
                                                                                catch
                                                                                {
                                                                                }
                                                                            }
                                                                            else if (strFrequency == MailAuth.ResourceStrings.GetString(32952))
                                                                            {
                                                                                // Another frequency scales the year span by 12, e.g.
                                                                                // 2 years gives 24.
                                                                                iOccurrences *= 12;
                                                                            }

                                                                            strCount = iOccurrences.ToString();
                                                                            strCalendarText += MailAuth.ResourceStrings.GetString(33074);
                                                                            strCalendarText += strCount;
                                                                            strDurationText += MailAuth.ResourceStrings.GetString(33074);
                                                                            strDurationText += strCount;
                                                                        }
                                                                        else
                                                                        {
                                                                            // With a span of zero or less, one frequency counts
                                                                            // days between the repeat dates plus one: 2021-01-01
                                                                            // to 2021-01-10 is 9 days, giving 10. Spans over
                                                                            // 3400 days become 1000, then 1001. The count is
                                                                            // written only when positive, so invalid dates add
                                                                            // nothing.
                                                                            if (strFrequency == MailAuth.ResourceStrings.GetString(4187))
                                                                            {
                                                                                try
                                                                                {
                                                                                    DateTime dtFrom = new DateTime(iRemStartYear, iRemStartMonth, iRemStartDay);
                                                                                    DateTime dtTo = new DateTime(iRemEndYear, iRemEndMonth, iRemEndDay);
                                                                                    double dDays = (dtTo - dtFrom).TotalDays;
                                                                                    if (dDays > 3400d)
                                                                                        dDays = 1000d;
                                                                                    dDays++;
                                                                                    iOccurrences = (int)dDays;
                                                                                }
                                                                                catch
                                                                                {
                                                                                }

                                                                                if (iOccurrences > 0)
                                                                                {
                                                                                    strCount = iOccurrences.ToString();
                                                                                    strCalendarText += MailAuth.ResourceStrings.GetString(33074);
                                                                                    strCalendarText += strCount;
                                                                                    strDurationText += MailAuth.ResourceStrings.GetString(33074);
                                                                                    strDurationText += strCount;
                                                                                }
                                                                            }
                                                                            else if (strFrequency == MailAuth.ResourceStrings.GetString(4196))
                                                                            {
                                                                                // The weekly-style count repeats here for a span of
                                                                                // zero or less. The same start and end date gives
                                                                                // 0/7 + 1 = 1. A result of 0 becomes 1, and the
                                                                                // count is written whatever its value.
                                                                                try
                                                                                {
                                                                                    DateTime dtFrom = new DateTime(iRemStartYear, iRemStartMonth, iRemStartDay);
                                                                                    DateTime dtTo = new DateTime(iRemEndYear, iRemEndMonth, iRemEndDay);
                                                                                    double dWeeks = (dtTo - dtFrom).TotalDays / 7d;
                                                                                    if (dWeeks > 3400d)
                                                                                        dWeeks = 500d;
                                                                                    dWeeks++;
                                                                                    iOccurrences = (int)dWeeks;
                                                                                }
                                                                                catch
                                                                                {
                                                                                }

                                                                                if (iOccurrences == 0)
                                                                                    iOccurrences = 1;

                                                                                strCount = iOccurrences.ToString();
                                                                                strCalendarText += MailAuth.ResourceStrings.GetString(33074);
                                                                                strCalendarText += strCount;
                                                                                strDurationText += MailAuth.ResourceStrings.GetString(33074);
                                                                                strDurationText += strCount;
                                                                            }
                                                                        }
                                                                    }

                                                                    // One frequency treats the RRULE value as a
                                                                    // day-table key; another appends the RRULE and
                                                                    // DURATION values as they are, each after its own
                                                                    // label.
                                                                    if (strFrequency == MailAuth.ResourceStrings.GetString(32952))
                                                                    {
                                                                        if (strRRULE.Length > 0)
                                                                        {
                                                                            strCalendarText += MailAuth.ResourceStrings.GetString(33006);
                                                                            strDurationText += MailAuth.ResourceStrings.GetString(33006);
                                                                            foreach (string[] dayValue in dayValues)
                                                                            {
                                                                                if (strRRULE == dayValue[0])
                                                                                {
                                                                                    strCalendarText += dayValue[1];
                                                                                    strDurationText += dayValue[1];
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (strFrequency == MailAuth.ResourceStrings.GetString(32980))
                                                                    {
                                                                        if (strRRULE.Length > 0)
                                                                        {
                                                                            strCalendarText += MailAuth.ResourceStrings.GetString(33089);
                                                                            strCalendarText += strRRULE;
                                                                            strDurationText += MailAuth.ResourceStrings.GetString(33089);
                                                                            strDurationText += strRRULE;
                                                                        }
                                                                        if (strDURATION.Length > 0)
                                                                        {
                                                                            strCalendarText += MailAuth.ResourceStrings.GetString(33114);
                                                                            strCalendarText += strDURATION;
                                                                            strDurationText += MailAuth.ResourceStrings.GetString(33114);
                                                                            strDurationText += strDURATION;
                                                                        }
                                                                    }
                                                                    // One CRLF ends the whole recurrence line, whatever
                                                                    // pieces it received.
                                                                    strCalendarText += "\r\n";
                                                                }
                                                                #endregion

                                                                // The closing lines come from resource strings, each
                                                                // ended with CRLF.
                                                                strCalendarText += MailAuth.ResourceStrings.GetString(33133);
                                                                strCalendarText += "\r\n";
                                                                strCalendarText += MailAuth.ResourceStrings.GetString(33154);
                                                                strCalendarText += "\r\n";

                                                                // The path is the same on every call: the app-data
                                                                // folder plus two resource pieces. An existing file
                                                                // is deleted first so the new text fully replaces
                                                                // it.
                                                                string strIcsFile = m_strAppDataFolder;
                                                                strIcsFile = strIcsFile + MailAuth.ResourceStrings.GetString(33181) + MailAuth.ResourceStrings.GetString(33196);
                                                                if (File.Exists(strIcsFile))
                                                                    File.Delete(strIcsFile);

                                                                try
                                                                {
                                                                    // Encoding.UTF8.GetBytes adds no byte-order mark, so
                                                                    // the file holds only the assembled text.
                                                                    File.WriteAllBytes(strIcsFile, Encoding.UTF8.GetBytes(strCalendarText));
                                                                    if (File.Exists(strIcsFile))
                                                                    {
                                                                        // The text is loaded with the SMTP address check
                                                                        // switched off.
                                                                        Appointment appointment = Appointment.Load(strIcsFile, new AppointmentLoadOptions() { IgnoreSmtpAddressCheck = true });

                                                                        try
                                                                        {
                                                                            // Addresses collected from header lines replace the
                                                                            // loaded attendee list only when there is at least
                                                                            // one. If adding any address throws, the assignment
                                                                            // is skipped and the loaded list stays.
                                                                            MailAddressCollection attendees = new MailAddressCollection();
                                                                            for (int iEmail = 0; iEmail < alEmails.Count; iEmail++)
                                                                            {
                                                                                attendees.Add(alEmails[iEmail].ToString());
                                                                            }
                                                                            if (alEmails.Count > 0)
                                                                            {
                                                                                appointment.Attendees = attendees;
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {
                                                                            // Conversion chain: the appointment's request view
                                                                            // goes into an empty MailMessage, which becomes a
                                                                            // Unicode MapiMessage and then an item. The cast
                                                                            // throws when that item is not a calendar, and the
                                                                            // catch below sets the result to null.
                                                                            MailMessage mailMessage = new MailMessage();
                                                                            mailMessage.AddAlternateView(appointment.RequestApointment());
                                                                            MapiMessage mapiMessage = MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
                                                                            msg = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                                                                            // Attachments and attendees are added only after a
                                                                            // successful conversion.
                                                                            bCalendarBuilt = true;

                                                                            #region Attachments
                                                                            try
                                                                            {
                                                                                // Each attachment has its own try, so one unreadable
                                                                                // file skips only that attachment.
                                                                                for (int iAttach = 0; iAttach < alAttachFiles.Count; iAttach++)
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        string strAttachFile = alAttachFiles[iAttach].ToString();
                                                                                        if (!File.Exists(strAttachFile))
                                                                                        {
                                                                                            // A stored path that does not exist is retried as
                                                                                            // the app-data folder plus a resource piece plus the
                                                                                            // stored text; if that is absent too, the entry is
                                                                                            // skipped.
                                                                                            strAttachFile = sAppDataRoamingFolder + MailAuth.ResourceStrings.GetString(33205) + alAttachFiles[iAttach].ToString();
                                                                                        }

                                                                                        if (File.Exists(strAttachFile))
                                                                                        {
                                                                                            string strAttachName = string.Empty;
                                                                                            try
                                                                                            {
                                                                                                // An absent name at this index makes the ArrayList
                                                                                                // indexer throw, and the attachment then takes the
                                                                                                // file path as its name.
                                                                                                strAttachName = alAttachNames[iAttach].ToString();
                                                                                            }
                                                                                            catch
                                                                                            {
                                                                                                strAttachName = strAttachFile;
                                                                                            }

                                                                                            // The whole file is read into memory and attached
                                                                                            // under the chosen name.
                                                                                            byte[] attachData = File.ReadAllBytes(strAttachFile);
                                                                                            msg.Attachments.Add(strAttachName, attachData);
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                    }
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                            #endregion

                                                                            #region Attendees
                                                                            try
                                                                            {
                                                                                // Each attendee's text serves as both display name
                                                                                // and address, typed MAPI_TO. The resulting set,
                                                                                // with no response requested, replaces the
                                                                                // calendar's attendees.
                                                                                if (appointment != null && appointment.Attendees != null && appointment.Attendees.Count > 0)
                                                                                {
                                                                                    MapiRecipientCollection recipients = new MapiRecipientCollection();
                                                                                    for (int iRecipient = 0; iRecipient < appointment.Attendees.Count; iRecipient++)
                                                                                    {
                                                                                        recipients.Add(appointment.Attendees[iRecipient].ToString(), appointment.Attendees[iRecipient].ToString(), MapiRecipientType.MAPI_TO);
                                                                                    }

                                                                                    MapiCalendarAttendees calendarAttendees = new MapiCalendarAttendees();
                                                                                    calendarAttendees.AppointmentRecipients = recipients;
                                                                                    calendarAttendees.ResponseRequested = false;
                                                                                    msg.Attendees = calendarAttendees;
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                            #endregion
                                                                        }
                                                                        catch
                                                                        {
                                                                            // Any failure in conversion gives a null result.
                                                                            msg = null;
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }

                                                                // Reaching END:VEVENT always ends the method here,
                                                                // returning null when writing, loading or converting
                                                                // failed, so no later chunk is searched.
                                                                return msg;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        #endregion

                                                        // Header tags are read only between BEGIN and END
                                                        // and outside reminder mode; reminder mode goes to
                                                        // the repeat-date parser instead.
                                                        if (bEventFound && !bEventEnded && !bReminderCheck)
                                                        {
                                                            // Start tag → field by index: 0 BEGIN:VEVENT, 1
                                                            // DATE:, 2 X-UNSENT: → the three dates; 3
                                                            // X-ENVELOPE-DATE: → strTo; 4 the conversion-utility
                                                            // marker → starts the body; 5 SUBJECT: → subject; 6
                                                            // POSTCARD: → sender; 7 XFORMS: → created; 8
                                                            // CONTENT-TRANSLATION-TYPE: → attendee email; 9 FILE
                                                            // CREATION DATE/TIME: → attachment path; 10
                                                            // FCCSTATUS: → attachment name; 11 TO: → fallback
                                                            // recipient. The second tag of each pair is stripped
                                                            // from the value.
                                                            string[][] headerValuePair = { new string[]{"BEGIN:VEVENT", "END:VEVENT"},
                                                                                           new string[]{"DATE:","CONTENT-TYPE:"},
                                                                                           new string[]{"X-UNSENT:","FILENAME:"},
                                                                                           new string[]{"X-ENVELOPE-DATE:", MailAuth.ResourceStrings.GetString(31854)},
                                                                                           new string[]{"OUTLOOK ICS CONVERSION UTILITY", "--------CONVERSION BOUNDARY"},
                                                                                           new string[]{"SUBJECT:","POSTCARD:"},
                                                                                           new string[]{"POSTCARD:","CHARSET:"},
                                                                                           new string[]{"XFORMS:","X-CONVERTED-TO:"},
                                                                                           new string[]{"CONTENT-TRANSLATION-TYPE:","RECEIVED:"},
                                                                                           new string[]{"FILE CREATION DATE/TIME:","LENGTH:"},
                                                                                           new string[]{"FCCSTATUS:","X-RETURN-RECEIPT-TO:"},
                                                                                           new string[]{"TO:", MailAuth.ResourceStrings.GetString(31854)}};

                                                            // An end tag anywhere in the line ends body mode
                                                            // first. A closing line is therefore appended to the
                                                            // body only if it also begins with a start tag.
                                                            int iCount = headerValuePair.Length;
                                                            int ctr = 0;
                                                            for (ctr = 0; ctr < iCount; ctr++)
                                                            {
                                                                try
                                                                {
                                                                    string sEndTag = headerValuePair[ctr][1];
                                                                    if (sLine.IndexOf(sEndTag, 0) != -1)
                                                                    {
                                                                        bReadingBody = false;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            for (ctr = 0; ctr < iCount; ctr++)
                                                            {
                                                                try
                                                                {
                                                                    string sStartTag = headerValuePair[ctr][0];
                                                                    string sEndTag = headerValuePair[ctr][1];

                                                                    // The first pair whose start tag opens the line
                                                                    // wins, since a match ends the loop. In body mode
                                                                    // pair 0 always matches, so body lines are handled
                                                                    // there.
                                                                    if ((sLine.IndexOf(sStartTag, 0) == 0) || bReadingBody)
                                                                    {
                                                                        // Replace removes every occurrence of the tags, not
                                                                        // only the leading one, and also strips runs of
                                                                        // dashes.
                                                                        sLine = sLine.Replace(sStartTag, "");
                                                                        sLine = sLine.Replace(sEndTag, "");
                                                                        sLine = sLine.Replace("------", "");
                                                                        sLine = sLine.Replace("--------", "");

                                                                        // Body lines are joined with no separator, so the
                                                                        // line breaks of the original body are lost.
                                                                        if (bReadingBody)
                                                                        {
                                                                            strBody += sLine;
                                                                            break;
                                                                        }
                                                                        
                                                                        #region Find and save Values
                                                                        switch (ctr)
                                                                        {
                                                                            // The BEGIN:VEVENT line itself reaches this switch
                                                                            // as pair 0 in the same pass that switched parsing
                                                                            // on.
                                                                            case 3:
                                                                                strTo = sLine;
                                                                                break;
                                                                            // The marker line opens body mode, and its remaining
                                                                            // text becomes the start of the body.
                                                                            case 4:
                                                                                bReadingBody = true;
                                                                                strBody = sLine;
                                                                                break;
                                                                            case 5:
                                                                                strSubject = sLine;
                                                                                break;
                                                                            case 6:
                                                                                strSender = sLine;
                                                                                break;
                                                                            case 7:
                                                                                strCreated = sLine;
                                                                                break;
                                                                            case 8:
                                                                                alEmails.Add(sLine);
                                                                                break;
                                                                            case 9:
                                                                                alAttachFiles.Add(sLine);
                                                                                break;
                                                                            case 10:
                                                                                alAttachNames.Add(sLine);
                                                                                break;
                                                                            // Used only when no X-ENVELOPE-DATE: value was
                                                                            // stored. It keeps the text after the first '>',
                                                                            // e.g. "Name <x> y" gives " y"; without a '>' the
                                                                            // whole line is kept.
                                                                            case 11:
                                                                                #region To Address
                                                                                if (strTo.Length == 0)
                                                                                {
                                                                                    strTo = sLine;
                                                                                    int iLastIndex = strTo.IndexOf('>');
                                                                                    if (iLastIndex != -1)
                                                                                        strTo = strTo.Substring((iLastIndex + 1));
                                                                                }
                                                                                #endregion
                                                                                break;

                                                                            // The three date pairs share one parser. Its results
                                                                            // go to different fields depending on which pair
                                                                            // matched.
                                                                            case 0:
                                                                            case 1:
                                                                            case 2:
                                                                                #region parse date format
                                                                                string sYear = string.Empty;
                                                                                string sMonth = string.Empty;
                                                                                string sDay = string.Empty;
                                                                                string sHour = string.Empty;
                                                                                string sMinutes = string.Empty;
                                                                                string sSeconds = string.Empty;
                                                                                string sBuff = sLine;

                                                                                // Fields are cut in sequence: "2021-03-05 09:30:15"
                                                                                // gives year 2021, month 03, day 05, hour 09,
                                                                                // minutes 30 and seconds 15. Without a second colon,
                                                                                // the rest after the hour becomes the minutes and
                                                                                // seconds stay empty.
                                                                                int iStart = sBuff.IndexOf('-', 0);
                                                                                if (iStart != -1)
                                                                                {
                                                                                    sYear = sBuff.Substring(0, iStart);
                                                                                    // Only the last four characters of a longer year are
                                                                                    // kept, e.g. "X2021" gives "2021".
                                                                                    if (sYear.Length > 4)
                                                                                        sYear = sYear.Substring(sYear.Length - 4, 4);
                                                                                    sBuff = sBuff.Remove(0, (iStart + 1));
                                                                                }

                                                                                iStart = sBuff.IndexOf('-', 0);
                                                                                if (iStart != -1)
                                                                                {
                                                                                    sMonth = sBuff.Substring(0, iStart);
                                                                                    sBuff = sBuff.Remove(0, (iStart + 1));
                                                                                }

                                                                                iStart = sBuff.IndexOf(' ', 0);
                                                                                if (iStart != -1)
                                                                                {
                                                                                    sDay = sBuff.Substring(0, iStart);
                                                                                    sBuff = sBuff.Remove(0, (iStart + 1));
                                                                                }

                                                                                iStart = sBuff.IndexOf(':', 0);
                                                                                if (iStart != -1)
                                                                                {
                                                                                    sHour = sBuff.Substring(0, iStart);
                                                                                    sBuff = sBuff.Remove(0, (iStart + 1));
                                                                                }

                                                                                iStart = sBuff.IndexOf(':', 0);
                                                                                if (iStart != -1)
                                                                                {
                                                                                    sMinutes = sBuff.Substring(0, iStart);
                                                                                    sBuff = sBuff.Remove(0, (iStart + 1));
                                                                                    sSeconds = sBuff;
                                                                                    // Seconds are cut to two characters, e.g. "15+00000"
                                                                                    // gives "15".
                                                                                    if (sSeconds.Length > 2)
                                                                                        sSeconds = sSeconds.Substring(0, 2);
                                                                                }
                                                                                else
                                                                                    sMinutes = sBuff;

                                                                                // Any empty part falls back to the same resource
                                                                                // string. Convert.ToInt32 throws on non-numeric
                                                                                // text, and the catch below then moves on to try the
                                                                                // next pair on this line.
                                                                                if (!(sYear.Length > 0))
                                                                                    sYear = MailAuth.ResourceStrings.GetString(31954);
                                                                                if (!(sMonth.Length > 0))
                                                                                    sMonth = MailAuth.ResourceStrings.GetString(31954);
                                                                                if (!(sDay.Length > 0))
                                                                                    sDay = MailAuth.ResourceStrings.GetString(31954);
                                                                                if (!(sHour.Length > 0))
                                                                                    sHour = MailAuth.ResourceStrings.GetString(31954);
                                                                                if (!(sMinutes.Length > 0))
                                                                                    sMinutes = MailAuth.ResourceStrings.GetString(31954);
                                                                                if (!(sSeconds.Length > 0))
                                                                                    sSeconds = MailAuth.ResourceStrings.GetString(31954);

                                                                                int iYear = Convert.ToInt32(sYear);
                                                                                int iMonth = Convert.ToInt32(sMonth);
                                                                                int iDay = Convert.ToInt32(sDay);
                                                                                int iHour = Convert.ToInt32(sHour);
                                                                                int iMinutes = Convert.ToInt32(sMinutes);
                                                                                int iSeconds = Convert.ToInt32(sSeconds);

                                                                                // Out-of-range values, such as month 13, make the
                                                                                // constructor throw and end in that same catch, so
                                                                                // nothing from this line is stored.
                                                                                DateTime dtDateTime = new DateTime(iYear, iMonth, iDay, iHour, iMinutes, iSeconds);
                                                                                // Formatted with a resource format string; this is
                                                                                // the form kept for pair 0.
                                                                                string sDateTime = dtDateTime.ToString(MailAuth.ResourceStrings.GetString(31959));

                                                                                // The text form used in the generated calendar comes
                                                                                // from the raw line, not from the parsed DateTime:
                                                                                // zero offsets are removed and one resource string
                                                                                // becomes "/".
                                                                                string sDateTimeNew = sLine;
                                                                                sDateTimeNew = sDateTimeNew.Replace("+00000", "");
                                                                                sDateTimeNew = sDateTimeNew.Replace("-00000", "");
                                                                                sDateTimeNew = sDateTimeNew.Replace(MailAuth.ResourceStrings.GetString(4190), "/");
                                                                                #endregion

                                                                                if (ctr == 0)
                                                                                {
                                                                                    // Pair 0 stores its text with "/0000" appended, and
                                                                                    // its numeric parts in the iVCal fields.
                                                                                    sDateTimeNew += "/0000";

                                                                                    strVCalDateTime = sDateTimeNew;
                                                                                    strStartDate = sDateTime;
                                                                                    iVCalYear = iYear;
                                                                                    iVCalDay = iDay;
                                                                                    iVCalMonth = iMonth;
                                                                                    iVCalHour = iHour;
                                                                                    iVCalMinutes = iMinutes;
                                                                                    iVCalSeconds = iSeconds;
                                                                                }
                                                                                else if (ctr == 1)
                                                                                {
                                                                                    // Pair 1 sets the start time and start year used for
                                                                                    // occurrence counting, and strDTStart with a
                                                                                    // resource suffix.
                                                                                    AppointmentStartTime = dtDateTime;
                                                                                    iStartYear = iYear;
                                                                                    sDateTimeNew += MailAuth.ResourceStrings.GetString(31954);
                                                                                    strDTStart = sDateTimeNew;
                                                                                }
                                                                                else if (ctr == 2)
                                                                                {
                                                                                    // Pair 2 sets the end time and end year, and
                                                                                    // strDTEnd with the same suffix.
                                                                                    AppointmentEndTime = dtDateTime;
                                                                                    iEndYear = iYear;
                                                                                    sDateTimeNew += MailAuth.ResourceStrings.GetString(31954);
                                                                                    strDTEnd = sDateTimeNew;
                                                                                }
                                                                                break;
                                                                        }
                                                                        #endregion

                                                                        // A matched line feeds at most one field.
                                                                        break;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                        else if (bReminderCheck)
                                                        {
                                                            // In reminder mode only these two tags are read, at
                                                            // position 0: DATE: supplies the repeat start and
                                                            // X-UNSENT: the repeat end.
                                                            string[][] repeatValuePair = { new string[]{"DATE:","CONTENT-TYPE:"},
                                                                                           new string[]{"X-UNSENT:","FILENAME:"}};

                                                            for (int iPair = 0; iPair < repeatValuePair.Length; iPair++)
                                                            {
                                                                try
                                                                {
                                                                    string sStartTag = repeatValuePair[iPair][0];
                                                                    string sEndTag = repeatValuePair[iPair][1];

                                                                    if (sLine.IndexOf(sStartTag, 0) == 0)
                                                                    {
                                                                        sLine = sLine.Replace(sStartTag, "");
                                                                        sLine = sLine.Replace(sEndTag, "");
                                                                        sLine = sLine.Replace("------", "");
                                                                        sLine = sLine.Replace("--------", "");

                                                                        string sYear = string.Empty;
                                                                        string sMonth = string.Empty;
                                                                        string sDay = string.Empty;
                                                                        string sBuff = sLine;

                                                                        // Only year, month and day are cut. The day needs a
                                                                        // following space; without one it stays empty and
                                                                        // its conversion throws.
                                                                        int iPos = sBuff.IndexOf('-', 0);
                                                                        if (iPos != -1)
                                                                        {
                                                                            sYear = sBuff.Substring(0, iPos);
                                                                            sBuff = sBuff.Remove(0, (iPos + 1));
                                                                        }

                                                                        iPos = sBuff.IndexOf('-', 0);
                                                                        if (iPos != -1)
                                                                        {
                                                                            sMonth = sBuff.Substring(0, iPos);
                                                                            sBuff = sBuff.Remove(0, (iPos + 1));
                                                                        }

                                                                        iPos = sBuff.IndexOf(' ', 0);
                                                                        if (iPos != -1)
                                                                        {
                                                                            sDay = sBuff.Substring(0, iPos);
                                                                        }

                                                                        string strRepeatDate = sLine;
                                                                        strRepeatDate = strRepeatDate.Replace("+00000", "");
                                                                        strRepeatDate = strRepeatDate.Replace("-00000", "");
                                                                        strRepeatDate = strRepeatDate.Replace(MailAuth.ResourceStrings.GetString(4190), "/");

                                                                        // Only the first start date is kept. If a conversion
                                                                        // throws, the parts converted before it stay, e.g. a
                                                                        // year without a month, and strRepeatStart is still
                                                                        // set.
                                                                        if (iPair == 0 && iRemStartYear == 0)
                                                                        {
                                                                            try
                                                                            {
                                                                                iRemStartYear = Convert.ToInt32(sYear);
                                                                                iRemStartMonth = Convert.ToInt32(sMonth);
                                                                                iRemStartDay = Convert.ToInt32(sDay);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                            strRepeatDate += MailAuth.ResourceStrings.GetString(31954);
                                                                            strRepeatStart = strRepeatDate;
                                                                        }
                                                                        else if (iPair == 1 && iRemEndYear == 0)
                                                                        {
                                                                            try
                                                                            {
                                                                                iRemEndYear = Convert.ToInt32(sYear);
                                                                                iRemEndMonth = Convert.ToInt32(sMonth);
                                                                                iRemEndDay = Convert.ToInt32(sDay);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                            strRepeatDate += MailAuth.ResourceStrings.GetString(31954);
                                                                            strRepeatEnd = strRepeatDate;
                                                                        }
                                                                        break;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // An error that escapes the inner handlers ends the
                                                        // line loop for this event.
                                                        break;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
             
            // Reached when no END:VEVENT was processed or an exception left the outer try; msg is
            // then still null.
            return msg;
        }
    }
}
