/*
 * Reads text line by line from a StreamReader and turns the marked blocks it finds into vCard
 * text, one block per call. Each call continues from where the shared reader stopped, so a caller
 * repeats calls until blEOF turns true. Blocks whose begin marker is strBeginVCard only collect
 * e-mail addresses into the shared lists alEmailAddrs and alDistListEmailAddrs and end with a null
 * result. Blocks opened by strBeginVCalendar have their tagged fields gathered and are emitted as
 * a vCard string when strEndName is reached. Tag recognition depends on the order and positions of
 * the entries in arrContactTags.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard {
    public partial class MainWindow : Form {
        /// <summary>
        /// Returns a finished vCard string, or null. A null with blEOF unchanged means a
        /// strEndVCard line closed an e-mail-collecting block. A null with blEOF set means the
        /// input ran out, a stop was requested, or an outer error occurred. iTotalItemsFound goes
        /// up by one for every card returned and for every closed block.
        /// </summary>
        public string CreateVcfFile(StreamReader fpRead, int iItemNo, ref int iTotalItemsFound, ref bool blEOF) {
            string strLine;
            // Any exception that escapes the per-line handler lands in the outer catch, which ends
            // reading in the same way as reaching end of input.
            try {
                UpdateStatusMessage("Processing Vcard #", false);
                strLine = string.Empty;

                // With a null reader the loop is skipped and execution goes straight to the
                // end-of-input handling, so blEOF becomes true and null is returned.
                if (fpRead != null) {
                    // contactBegin marks an open e-mail-collecting block. bln_Exit marks that a
                    // begin marker of either kind has been seen. bln_AlreadyHaveEmail marks that
                    // strEndName was reached, and from then on field parsing stops unless
                    // contactBegin is set.
                    bool contactBegin = false, bln_Exit = false, bln_AlreadyHaveEmail = false;
                    // These field values live only for this call and are wiped each time a begin
                    // marker is read. Values parsed before the first begin marker of a block are
                    // therefore discarded.
                    string strPrefix = string.Empty, strFName = string.Empty, strMName = string.Empty, strLName = string.Empty,
                        strEMail_1 = string.Empty, strSuffix = string.Empty, strEMail_2 = string.Empty, strAddr1 = string.Empty, strAddr2 = string.Empty,
                        strCompany = string.Empty, strJobTitle = string.Empty, strPhone_1 = string.Empty, strFAX_1 = string.Empty, strPhone_2 = string.Empty,
                        strPhone_3 = string.Empty, strPhone_4 = string.Empty, strFAX_2 = string.Empty, strPager = string.Empty, strDepartment = string.Empty;

                    string strWorkStreet = string.Empty, strWorkCity = string.Empty, strWorkState = string.Empty, strWorkZip = string.Empty, strWorkCountry = string.Empty,
                        strHomeStreet = string.Empty, strHomeCity = string.Empty, strHomeState = string.Empty, strHomeZip = string.Empty, strHomeCountry = string.Empty,
                        strOtherStreet = string.Empty, strOtherCity = string.Empty, strOtherState = string.Empty, strOtherZip = string.Empty, strOtherCountry = string.Empty;

                    string strGender = string.Empty, strNickName = string.Empty, strBday = string.Empty, strTask = string.Empty, strWebPage = string.Empty,
                        strCalendarItem = string.Empty;
                    // The reader is shared state: lines read here are consumed, and the next call
                    // resumes after the line on which this one returned.
                    while ((strLine = fpRead.ReadLine()) != null) {
                        try {
                            strLine = strLine.Replace(Convert.ToChar(13).ToString(), "");
                            // A requested stop leaves the loop, and control falls through to the
                            // end-of-input block below, so blEOF is set even though the input may
                            // have lines left.
                            if (bblnForceStop) { break; }
                            //Start of a Contact
                            if (strLine.IndexOf(strBeginVCard, 0, StringComparison.CurrentCultureIgnoreCase) != -1) {
                                // The begin test is a substring match, so the marker may appear
                                // anywhere in the line. Opening a block also empties the shared
                                // address lists and strFirstEMail, which means each
                                // e-mail-collecting block starts its lists afresh.
                                contactBegin = true;
                                alEmailAddrs.Clear();
                                alDistListEmailAddrs.Clear();
                                strFirstEMail = string.Empty;
                            }
                            else if (string.Equals(strLine, strEndVCard, StringComparison.CurrentCultureIgnoreCase)) {
                                //End of a Contact
                                contactBegin = false;
                                // The status text shows the count before it is incremented.
                                UpdateStatusMessage("Vcard #" + iTotalItemsFound, false);
                                iTotalItemsFound++;
                                // The end test needs an exact, case-insensitive match of the whole
                                // line. The method returns null here without touching blEOF, so
                                // the caller keeps reading.
                                return null;
                            }

                            // A begin marker of either kind also resets every gathered field. It
                            // sets bln_Exit so that the following lines are parsed against the tag
                            // table.
                            if (strLine.IndexOf(strBeginVCard, 0, StringComparison.CurrentCultureIgnoreCase) != -1 || strLine.IndexOf(strBeginVCalendar, 0, StringComparison.CurrentCultureIgnoreCase) != -1) {
                                // This check runs before the reset below. The last strEMail_1 seen
                                // can therefore be kept as strFirstEMail when a begin line arrives
                                // while a block is open and no first address is stored yet.
                                if (contactBegin && strFirstEMail.Length == 0) {
                                    if (strEMail_1.Length > 0) strFirstEMail = strEMail_1;
                                }
                                bln_Exit = true;
                                bln_AlreadyHaveEmail = false;
                                // This chained assignment sets every field to string.Empty, so
                                // fields from one block never leak into the next card.
                                strPrefix = strFName = strMName = strLName = strEMail_1 = strSuffix = string.Empty;
                                strEMail_2 = strAddr1 = strAddr2 = strCompany = strJobTitle = strPhone_1 = string.Empty;
                                strFAX_1 = strPhone_2 = strPhone_3 = strPhone_4 = strFAX_2 = strPager = strDepartment = string.Empty;
                                strWorkStreet = strWorkCity = strWorkState = strWorkZip = strWorkCountry = string.Empty;
                                strHomeStreet = strHomeCity = strHomeState = strHomeZip = strHomeCountry = string.Empty;
                                strOtherStreet = strOtherCity = strOtherState = strOtherZip = strOtherCountry = string.Empty;
                                strGender = strNickName = strBday = strTask = strWebPage = strCalendarItem = string.Empty;
                            }
                            //Start Actual Process
                            if (string.Equals(strLine, strEndName, StringComparison.CurrentCultureIgnoreCase)) {
                                //--------------  EMAIL  -------------
                                bln_AlreadyHaveEmail = true;
                                // In an e-mail-collecting block, strEndName records addresses
                                // instead of producing output, and reading continues until
                                // strEndVCard. alEmailAddrs takes strEMail_1 when present, or
                                // strEMail_2 otherwise. Nothing is added when both are empty.
                                if (contactBegin) {
                                    if (strEMail_1.Length > 0) {
                                        alEmailAddrs.Add(strEMail_1);
                                        // The distribution list prefers strEMail_2 and falls back
                                        // to strEMail_1. For example, with only strEMail_1 set,
                                        // the same address goes into both lists.
                                        if (strEMail_2.Length > 0) alDistListEmailAddrs.Add(strEMail_2);
                                        else alDistListEmailAddrs.Add(strEMail_1);
                                    }
                                    else if (strEMail_2.Length > 0) {
                                        alEmailAddrs.Add(strEMail_2);
                                        alDistListEmailAddrs.Add(strEMail_2);
                                    }
                                }
                                else {
                                    // In a block opened by strBeginVCalendar, strEndName triggers
                                    // emission. Note that an strEndName line seen before any begin
                                    // marker also reaches this branch and yields a card that holds
                                    // only the fixed header and trailer lines.
                                    string strVcardCreated;
                                    strVcardCreated = strBeginVCardLine + strCrLf + strVerColsn + strCrLf;
                                    // The structured name line is written when any one of the five
                                    // name parts is set, with empty parts kept as empty slots
                                    // between the sSColon separators. Without any name part,
                                    // strEMail_1 stands in as the name.
                                    if (strLName.Length > 0 || strFName.Length > 0 || strMName.Length > 0 || strPrefix.Length > 0 || strSuffix.Length > 0) {
                                        strVcardCreated = strVcardCreated + strFullNameLine + strLName + sSColon + strFName + sSColon + strMName + sSColon + strPrefix + sSColon + strSuffix + strCrLf;
                                    }
                                    else if (strEMail_1.Length > 0) {
                                        // strAddAkaSPace is removed from strEMail_1 in place. The
                                        // cleaned value is what the strTelephoneLine fallback and
                                        // the final address line below will see.
                                        strEMail_1 = strEMail_1.Replace(strAddAkaSPace, "");
                                        strVcardCreated = strVcardCreated + strFullNameLine + strEMail_1 + strCrLf;
                                    }

                                    // Unlike the line above, this one needs both a first and a
                                    // last name. A card with only a first name therefore uses
                                    // strEMail_1 here, or omits the line when that is empty too.
                                    if (strFName.Length != 0 && strLName.Length != 0) {
                                        strVcardCreated = strVcardCreated + strTelephoneLine + strPrefix + strAddAkaSPace + strFName + strAddAkaSPace + strMName + strAddAkaSPace + strLName + strAddAkaSPace + strSuffix + strCrLf;
                                    }
                                    else if (strEMail_1.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTelephoneLine + strEMail_1 + strCrLf;
                                    }
                                    // Each optional line below is appended only when its value is
                                    // non-empty, in a fixed order, so the output order does not
                                    // depend on the order of the input lines.
                                    if (strCompany.Length > 0) {
                                        strVcardCreated = strVcardCreated + strOrganizationLine + strCompany + strCrLf;
                                    }
                                    if (strJobTitle.Length > 0) {
                                        strVcardCreated = strVcardCreated + strJobTitleLine + strJobTitle + strCrLf;
                                    }
                                    if (strPhone_1.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTelephone1Line + strPhone_1 + strCrLf;
                                    }
                                    if (strPhone_2.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTelephone2Line + strPhone_2 + strCrLf;
                                    }
                                    if (strPhone_3.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTelephone3Line + strPhone_3 + strCrLf;
                                    }
                                    if (strPhone_4.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTelephone4Line + strPhone_4 + strCrLf;
                                    }
                                    // An address line is written when any of its five parts is
                                    // set. All five slots plus a trailing separator are kept, so
                                    // missing parts stay as empty positions.
                                    if (strHomeStreet.Length > 0 || strHomeCity.Length > 0 || strHomeState.Length > 0 || strHomeZip.Length > 0 || strHomeCountry.Length > 0) {
                                        strVcardCreated = strVcardCreated + strBeginHomeAddrLine + strHomeStreet + sSColon + strHomeCity + sSColon
                                        + strHomeState + sSColon + strHomeZip + sSColon + strHomeCountry + sSColon + strCrLf;
                                    }
                                    if (strWorkStreet.Length > 0 || strWorkCity.Length > 0 || strWorkState.Length > 0 || strWorkZip.Length > 0 || strWorkCountry.Length > 0) {
                                        strVcardCreated = strVcardCreated + strBeginWorkAddrLine + strWorkStreet + sSColon + strWorkCity + sSColon
                                        + strWorkState + sSColon + strWorkZip + sSColon + strWorkCountry + sSColon + strCrLf;
                                    }
                                    if (strOtherStreet.Length > 0 || strOtherCity.Length > 0 || strOtherState.Length > 0 || strOtherZip.Length > 0 || strOtherCountry.Length > 0) {
                                        strVcardCreated = strVcardCreated + strBeginOtherAddrLine + strOtherStreet + sSColon + strOtherCity + sSColon
                                        + strOtherState + sSColon + strOtherZip + sSColon + strOtherCountry + sSColon + strCrLf;
                                    }
                                    if (strFAX_1.Length > 0) {
                                        strVcardCreated = strVcardCreated + strFAXLine + strFAX_1 + strCrLf;
                                    }
                                    if (strFAX_2.Length > 0) {
                                        strVcardCreated = strVcardCreated + strFAX2Line + strFAX_2 + strCrLf;
                                    }
                                    if (strPager.Length > 0) {
                                        strVcardCreated = strVcardCreated + strPagerLine + strPager + strCrLf;
                                    }
                                    if (strGender.Length > 0) {
                                        strVcardCreated = strVcardCreated + strGenderLine + strGender + strCrLf;
                                    }
                                    if (strEMail_2.Length > 0) {
                                        strVcardCreated = strVcardCreated + strEMailLine + strEMail_2 + strCrLf;
                                    }
                                    if (strAddr1.Length > 0) {
                                        strVcardCreated = strVcardCreated + strAddressLine + strAddr1 + strCrLf;
                                    }
                                    if (strAddr2.Length > 0) {
                                        strVcardCreated = strVcardCreated + strAddressLine + strAddr2 + strCrLf;
                                    }
                                    if (strBday.Length > 0) {
                                        strVcardCreated = strVcardCreated + strBirthDateLine + strBday + strCrLf;
                                    }
                                    if (strDepartment.Length > 0) {
                                        strVcardCreated = strVcardCreated + strDepartmentLine + strDepartment + strCrLf;
                                    }
                                    if (strNickName.Length > 0) {
                                        strVcardCreated = strVcardCreated + strAdditionalNamesLine + strNickName + strCrLf;
                                    }
                                    if (strTask.Length > 0) {
                                        strVcardCreated = strVcardCreated + strTaskLine + strTask + strCrLf;
                                    }
                                    if (strWebPage.Length > 0) {
                                        strVcardCreated = strVcardCreated + strWebsiteLine + strWebPage + strCrLf;
                                    }
                                    // The card ends with strEndVCardLine followed by the stored
                                    // calendar text, then the closing marker. strCalendarItem is
                                    // empty unless table entry 37 matched within this block.
                                    strVcardCreated = strVcardCreated + strEndVCardLine + strCalendarItem + strCrLf + strEndVCard + strCrLf;
                                    UpdateStatusMessage("Vcard #" + iTotalItemsFound, false);
                                    // The count rises before returning, so the next card is
                                    // numbered one higher.
                                    iTotalItemsFound++;
                                    return strVcardCreated;
                                }
                            }
                            // Lines are matched against the tag table in two cases: inside an open
                            // e-mail-collecting block, or after a begin marker and before
                            // strEndName. Outside those cases they are ignored.
                            if ((bln_Exit && !bln_AlreadyHaveEmail) || contactBegin) {
                                // Every line is checked against all 46 table entries in order, and
                                // the loop breaks on the first hit. Because matching is by prefix,
                                // an earlier tag that is a prefix of a later one hides the later
                                // one.
                                for (int ct = 0; ct < 46; ct++) {
                                    string strTag = arrContactTags[ct][0], strRes = arrContactTags[ct][1];
                                    // The tag without its final character is used to recognise the
                                    // same tag written with parameters, where a semicolon follows
                                    // the tag name.
                                    string arr_str_TagNoEndCR = strTag.Substring(0, strTag.Length - 1);
                                    // A line matches when it starts with the full tag, or with the
                                    // shortened tag followed by a semicolon. Text that merely
                                    // contains a tag further along the line does not count.
                                    if (strLine.IndexOf(strTag, 0, StringComparison.CurrentCultureIgnoreCase) == 0 || strLine.IndexOf(arr_str_TagNoEndCR + ";", 0, StringComparison.CurrentCultureIgnoreCase) == 0) {
                                        if (strLine.IndexOf(arr_str_TagNoEndCR + ";", 0, StringComparison.CurrentCultureIgnoreCase) == 0) {
                                            // For the parameter form, the shortened tag with its
                                            // semicolon is removed and everything up to and
                                            // including the first '=' is dropped. For example, a
                                            // line made of the tag name, ";TYPE=" and a value
                                            // keeps only the value. The removal is done with
                                            // Replace, so it applies to every occurrence in the
                                            // line.
                                            strLine = strLine.Replace(arr_str_TagNoEndCR + ";", "");
                                            int iIndex = strLine.IndexOf('=');
                                            if (iIndex != -1) {
                                                strLine = strLine.Substring(iIndex + 1);
                                            }
                                            // strRes, the second column of the table entry, is
                                            // removed wherever it occurs in what remains.
                                            strLine = strLine.Replace(strRes, "");
                                        }
                                        else {
                                            // Both removals use Replace, so any repeat of the tag
                                            // or of strRes inside the value is also removed, not
                                            // just the leading one.
                                            strLine = strLine.Replace(strTag, "");
                                            strLine = strLine.Replace(strRes, "");
                                        }
                                        // Entry 37 is handled on its own: its value is kept as
                                        // calendar text and is not stored in a contact field.
                                        if (ct == 37) {
                                            string strY = string.Empty, strD = string.Empty, strM = string.Empty;
                                            string strH = string.Empty, strMin = string.Empty, strS = string.Empty;
                                            string strDateRest = strLine;
                                            // The value is split in sequence on '-', '-', ' ', ':'
                                            // and ':', in the shape "YYYY-MM-DD hh:mm:ss". Each
                                            // split consumes the text up to its separator. The
                                            // year keeps its last four characters and every other
                                            // part keeps its first two.
                                            int iIndex = strDateRest.IndexOf('-', 0);
                                            if (iIndex != -1) {
                                                strY = strDateRest.Substring(0, iIndex);
                                                if (strY.Length > 4) strY = strY.Substring(strY.Length - 4, 4);
                                                strDateRest = strDateRest.Remove(0, iIndex + 1);
                                            }
                                            iIndex = strDateRest.IndexOf('-', 0);
                                            if (iIndex != -1) {
                                                strM = strDateRest.Substring(0, iIndex);
                                                if (strM.Length > 2) strM = strM.Substring(0, 2);
                                                strDateRest = strDateRest.Remove(0, iIndex + 1);
                                            }
                                            iIndex = strDateRest.IndexOf(' ', 0);
                                            if (iIndex != -1) {
                                                strD = strDateRest.Substring(0, iIndex);
                                                if (strD.Length > 2) strD = strD.Substring(0, 2);
                                                strDateRest = strDateRest.Remove(0, iIndex + 1);
                                            }
                                            iIndex = strDateRest.IndexOf(':', 0);
                                            if (iIndex != -1) {
                                                strH = strDateRest.Substring(0, iIndex);
                                                if (strH.Length > 2) strH = strH.Substring(0, 2);
                                                strDateRest = strDateRest.Remove(0, iIndex + 1);
                                            }
                                            iIndex = strDateRest.IndexOf(':', 0);
                                            if (iIndex != -1) {
                                                strMin = strDateRest.Substring(0, iIndex);
                                                if (strMin.Length > 2) strMin = strMin.Substring(0, 2);
                                                strDateRest = strDateRest.Remove(0, iIndex + 1);
                                                strS = strDateRest;
                                                if (strS.Length > 2) strS = strS.Substring(0, 2);
                                            }
                                            try {
                                                int iY = Convert.ToInt32(strY), iM = Convert.ToInt32(strM), iD = Convert.ToInt32(strD), iH = Convert.ToInt32(strH), iMin = Convert.ToInt32(strMin), iS = Convert.ToInt32(strS);
                                                DateTime dte = new DateTime(iY, iM, iD, iH, iMin, iS);
                                            }
                                            catch {
                                            }
                                            // Every uppercase 'T' and 'Z' in the line is removed,
                                            // not only those in the date, because Replace is
                                            // ordinal and affects the whole string.
                                            strLine = strLine.Replace("T", "");
                                            strLine = strLine.Replace("Z", "");

                                            // The calendar value is cleaned of both marker
                                            // strings. Each strAddAkaSPace is turned into an
                                            // escaped line break, and a final strNextLine is
                                            // appended.
                                            strCalendarItem = strLine;
                                            strCalendarItem = strCalendarItem.Replace(strEndVCard, "");
                                            strCalendarItem = strCalendarItem.Replace(strBeginVCalendar, "");
                                            strCalendarItem = strCalendarItem.Replace(strAddAkaSPace, strEscBackSlash + strNextLine);
                                            strCalendarItem = strCalendarItem + strNextLine;
                                            // The method leaves the tag loop right after the
                                            // calendar entry, so no other table entry is tried for
                                            // this line.
                                            break;
                                        }
                                        else {
                                            // The begin and end marker text is removed from the
                                            // value before it is stored, so a marker that shares
                                            // the line with a value does not end up in a field.
                                            strLine = strLine.Replace(strEndVCard, "");
                                            strLine = strLine.Replace(strBeginVCard, "");
                                            // The table index picks the field. Indices with no
                                            // case here, among them 25, 28 to 31 and 36, are
                                            // recognised and consume the line but store nothing.
                                            switch (ct) {

                                                case 0:
                                                    strPrefix = strLine;
                                                    break;
                                                case 1:
                                                    strFName = strLine;
                                                    break;
                                                case 2:
                                                    strMName = strLine;
                                                    break;
                                                case 3:
                                                    strLName = strLine;
                                                    break;
                                                case 4:
                                                    strEMail_1 = strLine;
                                                    break;
                                                case 5:
                                                    strSuffix = strLine;
                                                    break;
                                                case 6:
                                                    strEMail_2 = strLine;
                                                    break;
                                                case 7:
                                                    strAddr1 = strLine;
                                                    break;
                                                case 8:
                                                    strAddr2 = strLine;
                                                    break;
                                                case 9:
                                                    strCompany = strLine;
                                                    break;
                                                case 10:
                                                    strJobTitle = strLine;
                                                    break;
                                                case 11:
                                                    strPhone_1 = strLine;
                                                    break;
                                                case 12:
                                                    strFAX_1 = strLine;
                                                    break;
                                                case 13:
                                                    strPhone_2 = strLine;
                                                    break;
                                                case 14:
                                                    strPhone_3 = strLine;
                                                    break;
                                                case 15:
                                                    strFAX_2 = strLine;
                                                    break;
                                                case 16:
                                                    strPager = strLine;
                                                    break;
                                                case 17:
                                                    strDepartment = strLine;
                                                    break;
                                                case 18:
                                                    strWorkStreet = strLine;
                                                    break;
                                                case 19:
                                                    strWorkCity = strLine;
                                                    break;
                                                case 20:
                                                    strWorkState = strLine;
                                                    break;
                                                case 21:
                                                    strWorkZip = strLine;
                                                    break;
                                                case 22:
                                                    strWorkCountry = strLine;
                                                    break;
                                                case 23:
                                                    strHomeStreet = strLine;
                                                    break;
                                                case 24:
                                                    strHomeCity = strLine;
                                                    break;
                                                case 26:
                                                    strHomeZip = strLine;
                                                    break;
                                                case 27:
                                                    strHomeCountry = strLine;
                                                    break;
                                                case 32:
                                                    strGender = strLine;
                                                    break;
                                                case 33:
                                                    strNickName = strLine;
                                                    break;
                                                case 34:
                                                    strBday = strLine;
                                                    break;
                                                case 35:
                                                    strHomeState = strLine;
                                                    break;
                                                case 38:
                                                    strTask = strLine;
                                                    break;
                                                case 39:
                                                    strWebPage = strLine;
                                                    break;
                                                case 40:
                                                    strPhone_4 = strLine;
                                                    break;
                                                case 41:
                                                    strOtherStreet = strLine;
                                                    break;
                                                case 42:
                                                    strOtherCity = strLine;
                                                    break;
                                                case 43:
                                                    strOtherState = strLine;
                                                    break;
                                                case 44:
                                                    strOtherZip = strLine;
                                                    break;
                                                case 45:
                                                    strOtherCountry = strLine;
                                                    break;
                                            }
                                            // Only the first matching table entry is applied to
                                            // each line.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch {
                            // An exception while handling one line skips just that line, and
                            // reading continues with the next one.
                            continue;
                        }
                    }

                }
                // This is reached at end of input, on a stop request, or with a null reader. blEOF
                // tells the caller to stop calling, and the status call with true is shielded so
                // that a failure there cannot escape.
                blEOF = true;
                try {
                    UpdateStatusMessage("", true);
                }
                catch {
                }
                // Any data gathered for an unfinished block is dropped, because null is returned.
                strLine = null;
            }
            catch {
                // On an outer failure the method ends just as it does at end of input: blEOF is
                // set, the final status update is attempted, and null is returned.
                blEOF = true;
                try {
                    UpdateStatusMessage("", true);
                }
                catch {
                }
                strLine = null;
            }
            // The only non-null value ever returned comes from the early return of a built card,
            // since every path that reaches this line has set strLine to null.
            return strLine;
        }
    }
}
