/*
 * Decides whether mailbox messages and calendar items pass the form's filters, fills a contact
 * template, wraps a data file with header and end rows, and appends lines to a log. MatchesFilters
 * and IsCalendarInDateRange read the check boxes, text boxes and date pickers each time they are
 * called. Each returns true only when every enabled filter matched. ExportContact fills the
 * template's #Md sections one field at a time, creates or appends to the contacts file, and raises
 * the shared exportedCount. FMove writes that count into the header it prepends, so the header
 * shows how many contacts were exported before the call. Most steps swallow their own exceptions,
 * so a failing field or filter is skipped instead of stopping the run.
 */
using System;
using System.IO;
using System.Text;
using Constants = Microsoft.VisualBasic.Constants;
namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Returns true when the date filter is off. When it is on, both the calendar's start day
	    /// and end day must fall in the picked range. The same date test runs twice, once for
	    /// StartDate and once for EndDate, and each run adds one to iFilterCount.
	    /// </summary>
	    bool IsCalendarInDateRange(Aspose.Email.Mapi.MapiCalendar MapiCalendar)
		{			
			// Both dates are read up front because the two blocks below compare only their day
			// parts and ignore the time of day.
			DateTime MapiCalendar_SD = MapiCalendar.StartDate;
			DateTime MapiCalendar_ED = MapiCalendar.EndDate;
			
			int iFilterCount = 0;
			int iFilterMatchingCount = 0;

            try
            {
                // The filter counts as enabled before any comparison runs. So if the comparison
                // throws, the empty catch leaves it enabled but unmatched, and the method returns
                // false.
                if (chkDateFilter.Checked == true)
                {
                    iFilterCount = iFilterCount + 1;
                    DateTime FilterStartDate = dtpDateFrom.Value;
                    DateTime FilterEndDate = dtpDateTo.Value;
                    // Building new DateTime values from year, month and day drops the time of day,
                    // so only calendar days are compared.
                    DateTime NewStart_date = new DateTime(FilterStartDate.Year, FilterStartDate.Month, FilterStartDate.Day);                    
                    DateTime NewDate = new DateTime(MapiCalendar_SD.Year, MapiCalendar_SD.Month, MapiCalendar_SD.Day);
                    int iDateCompare = DateTime.Compare(NewDate, NewStart_date);

                    // Both the "from" day and the "to" day are inclusive. For example, with a
                    // range of 1 March to 10 March, starts on 1 March and on 10 March both pass.
                    if (iDateCompare >= 0)
                    {
                        DateTime NewEnd_date = new DateTime(FilterEndDate.Year, FilterEndDate.Month, FilterEndDate.Day);
                        iDateCompare = DateTime.Compare(NewDate, NewEnd_date);
                        if (iDateCompare <= 0)
                        {
                            iFilterMatchingCount = iFilterMatchingCount + 1;
                        }
                    }
                }
            }
            catch { }
            // Same test as above, applied to the end date. An item that starts in range but ends
            // after the "to" day fails the whole check.
            try
            {
                if (chkDateFilter.Checked == true)
                {
                    // With the date filter on, iFilterCount reaches 2 here, so both the start test
                    // and the end test must add a match.
                    iFilterCount = iFilterCount + 1;
                    DateTime FilterStartDate = dtpDateFrom.Value;
                    DateTime FilterEndDate = dtpDateTo.Value;
                    DateTime NewStart_date = new DateTime(FilterStartDate.Year, FilterStartDate.Month, FilterStartDate.Day);
                    DateTime NewDate2 = new DateTime(MapiCalendar_ED.Year, MapiCalendar_ED.Month, MapiCalendar_ED.Day);
                    int iDateCompare = DateTime.Compare(NewDate2, NewStart_date);

                    if (iDateCompare >= 0)
                    {
                        DateTime NewEnd_date = new DateTime(FilterEndDate.Year, FilterEndDate.Month, FilterEndDate.Day);
                        iDateCompare = DateTime.Compare(NewDate2, NewEnd_date);

                        if (iDateCompare <= 0)
                        {
                            iFilterMatchingCount = iFilterMatchingCount + 1;
                        }
                    }
                }
            }
            catch { }

            // No enabled filter means nothing can exclude the item, so it passes.
            if (iFilterCount == 0)
			{
				return true;
			}
			else
			{
				// For example, a start in range and an end out of range gives 2 filters and 1
				// match, so the method falls through and returns false.
				if (iFilterMatchingCount > 0)
				{
					if (iFilterCount == iFilterMatchingCount)
					{						
						return true;
					}
				}				
			}

			return false;
		}

        /// <summary>
        /// Applies up to four optional filters to a message: subject text, recipient text, sender
        /// text and the date range. Each enabled filter adds one to iFilterCount, and each one that
        /// matches adds one to iFiltersmatching_Cnt. The message passes only when the two counts
        /// are equal, or when no filter is enabled.
        /// </summary>
        bool MatchesFilters(Aspose.Email.Mapi.MapiMessage Message_To_Continue, string strFrom, DateTime Message_Received_Dt)
        {
            string Subject_Match = Message_To_Continue.Subject;
            string Sender_Match = string.Empty;
            try
            {
                // The sender filter below is checked against strFrom as the caller passes it, not
                // against a field read from the message.
                Sender_Match = strFrom;
            }
            catch { }
            string Recipient_Match = string.Empty;
            try
            {
                // The recipient filter is checked against the message's DisplayTo text.
                Recipient_Match = Message_To_Continue.DisplayTo;
            }
            catch { }
            DateTime Actual_Received_Dt = Message_Received_Dt;


            // When the caller's date is 1 January 2000 at midnight, the day part of the message's
            // DeliveryTime is used instead. Any other value is used as given.
            if (Message_Received_Dt != new DateTime(2000, 1, 1))
            {
                Actual_Received_Dt = Message_Received_Dt;
            }
            else
            {
                Actual_Received_Dt = Message_To_Continue.DeliveryTime.Date;
            }

            int iFilterCount = 0;
            int iFiltersmatching_Cnt = 0;

            #region Subject Log                
            try
            {
                // An enabled subject filter always counts. An empty subject or an empty filter
                // text leaves it unmatched, which makes the whole message fail.
                if (chkSubjectFilter.Checked == true)
                {
                    iFilterCount = iFilterCount + 1;

                    if (Subject_Match.Length > 0)
                    {
                        // The listed punctuation, tab and newline characters in the subject are
                        // each turned into an underscore before the search, so the filter text is
                        // looked for in this changed subject.
                        Subject_Match = Subject_Match.Replace(':', '_');
                        Subject_Match = Subject_Match.Replace('*', '_');
                        Subject_Match = Subject_Match.Replace('?', '_');
                        Subject_Match = Subject_Match.Replace('>', '_');
                        Subject_Match = Subject_Match.Replace('<', '_');
                        Subject_Match = Subject_Match.Replace('|', '_');
                        Subject_Match = Subject_Match.Replace('"', '_');
                        Subject_Match = Subject_Match.Replace('\\', '_');
                        Subject_Match = Subject_Match.Replace('/', '_');
                        Subject_Match = Subject_Match.Replace('\t', '_');
                        Subject_Match = Subject_Match.Replace('\n', '_');
                    }
                    // The subject filter text comes from subjectFilterTextBox.
                    string SubjectText_Filter = subjectFilterTextBox.Text;
                    if (Subject_Match.Length > 0 && SubjectText_Filter.Length > 0)
                    {
                        // The search is a case-insensitive substring test done by lowercasing both
                        // sides. For example, the filter "report" matches the subject "Q3 Report
                        // Final".
                        if (Subject_Match.ToLower().IndexOf(SubjectText_Filter.ToLower(), 0) != -1)
                        {
                            iFiltersmatching_Cnt = iFiltersmatching_Cnt + 1;
                        }
                    }
                }
            }
            catch { }
            #endregion

            #region Recipient
            try
            {
                // Works the same way as the subject filter, but on DisplayTo with the text from
                // recipientFilterTextBox. A null DisplayTo throws at Length, and the empty catch leaves
                // this filter unmatched.
                if (chkRecipientFilter.Checked == true)
                {
                    iFilterCount = iFilterCount + 1;

                    if (Recipient_Match.Length > 0)
                    {
                        // The same character replacement as for the subject, so recipient text
                        // holding any of these characters is compared in its underscored form.
                        Recipient_Match = Recipient_Match.Replace(':', '_');
                        Recipient_Match = Recipient_Match.Replace('*', '_');
                        Recipient_Match = Recipient_Match.Replace('?', '_');
                        Recipient_Match = Recipient_Match.Replace('>', '_');
                        Recipient_Match = Recipient_Match.Replace('<', '_');
                        Recipient_Match = Recipient_Match.Replace('|', '_');
                        Recipient_Match = Recipient_Match.Replace('"', '_');
                        Recipient_Match = Recipient_Match.Replace('\\', '_');
                        Recipient_Match = Recipient_Match.Replace('/', '_');
                        Recipient_Match = Recipient_Match.Replace('\t', '_');
                        Recipient_Match = Recipient_Match.Replace('\n', '_');
                    }
                    string RecipientText_Filter = recipientFilterTextBox.Text;
                    if (Recipient_Match.Length > 0 && RecipientText_Filter.Length > 0)
                    {
                        if (Recipient_Match.ToLower().IndexOf(RecipientText_Filter.ToLower(), 0) != -1)
                        {
                            iFiltersmatching_Cnt = iFiltersmatching_Cnt + 1;
                        }
                    }
                }
            }
            catch { }
            #endregion


            #region Sender
            try
            {
                // Works the same way as the subject filter, but on strFrom with the text from
                // senderFilterTextBox.
                if (chkSenderFilter.Checked == true)
                {
                    iFilterCount = iFilterCount + 1;

                    if (Sender_Match.Length > 0)
                    {
                        Sender_Match = Sender_Match.Replace(':', '_');
                        Sender_Match = Sender_Match.Replace('*', '_');
                        Sender_Match = Sender_Match.Replace('?', '_');
                        Sender_Match = Sender_Match.Replace('>', '_');
                        Sender_Match = Sender_Match.Replace('<', '_');
                        Sender_Match = Sender_Match.Replace('|', '_');
                        Sender_Match = Sender_Match.Replace('"', '_');
                        Sender_Match = Sender_Match.Replace('\\', '_');
                        Sender_Match = Sender_Match.Replace('/', '_');
                        Sender_Match = Sender_Match.Replace('\t', '_');
                        Sender_Match = Sender_Match.Replace('\n', '_');
                    }
                    // For example, strFrom "Alice Smith" with the filter "smith" counts as a
                    // match.
                    string SenderText_Filter = senderFilterTextBox.Text;
                    if (Sender_Match.Length > 0 && SenderText_Filter.Length > 0)
                    {
                        if (Sender_Match.ToLower().IndexOf(SenderText_Filter.ToLower(), 0) != -1)
                        {
                            iFiltersmatching_Cnt = iFiltersmatching_Cnt + 1;
                        }
                    }
                }
            }
            catch { }
            #endregion

            #region BetweenDates

            try
            {
                // Uses the same day comparison, both ends inclusive, as
                // IsCalendarInDateRange, applied to the received date chosen above.
                if (chkDateFilter.Checked == true)
                {
                    iFilterCount = iFilterCount + 1;
                    DateTime FilterStartDate = dtpDateFrom.Value;
                    DateTime FilterEndDate = dtpDateTo.Value;
                    DateTime NewStart_date = new DateTime(FilterStartDate.Year, FilterStartDate.Month, FilterStartDate.Day);
                    // Actual_Received_Dt is either the caller's date or the delivery day, picked
                    // near the top of the method.
                    DateTime NewDate = new DateTime(Actual_Received_Dt.Year, Actual_Received_Dt.Month, Actual_Received_Dt.Day);
                    int iDateCompare = DateTime.Compare(NewDate, NewStart_date);
                    if (iDateCompare >= 0)
                    {
                        DateTime NewEnd_date = new DateTime(FilterEndDate.Year, FilterEndDate.Month, FilterEndDate.Day);
                        iDateCompare = DateTime.Compare(NewDate, NewEnd_date);
                        if (iDateCompare <= 0)
                        {
                            iFiltersmatching_Cnt = iFiltersmatching_Cnt + 1;
                        }
                    }
                }
            }
            catch { }

            #endregion
            // Every enabled filter must match. For example, subject and sender filters both on
            // with only the subject matching gives 2 filters and 1 match, so the method returns
            // false.
            if (iFilterCount == 0)
            {
                return true;
            }
            else
            {
                if (iFiltersmatching_Cnt > 0)
                {
                    if (iFilterCount == iFiltersmatching_Cnt)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends one line to Logs\Normal_Log.txt under strInstallationPath. Any failure, such as
        /// a missing Logs folder, is swallowed, so logging never stops the caller.
        /// </summary>
        private void AppendLogLine(string LogMessage)
        {
            try
            {
                // LogMessage is passed by ref, so whatever AppendDataToLog leaves in it is the
                // text written below.
                AppendDataToLog(ref LogMessage);
                StreamWriter w;
                FileStream fs = null;
                string location = strInstallationPath + "\\Logs\\Normal_Log.txt";

                FileInfo fi = new FileInfo(location);

                // Create is used for the first write and Append for later ones. Either way, the
                // new line goes after any existing text.
                if (!fi.Exists)
                {
                    fs = fi.Create();
                }
                else
                {
                    fs = new FileStream(location, FileMode.Append);
                }

                w = new StreamWriter(fs);
                w.WriteLine(LogMessage);
                // Closing the writer flushes it and also closes the underlying FileStream, which
                // frees the log file for the next call.
                w.Close();
            }
            catch { }
        }

        /// <summary>
        /// Copies source to destination between a #MdHeader row and a #MdEnd row, then deletes
        /// source. Any exception leaves source in place and goes up to the caller.
        /// </summary>
        public void FMove(String source, String destination)
        {
            // 2 to the power of 19 gives 524288 bytes. This size is used both for the copy buffer
            // and for the buffers of both streams.
            int bufferSize = (int)Math.Pow(2, 19);//512k

            byte[] buffer = new byte[bufferSize];

            // FileShare.None locks the source for the whole copy. FileMode.Create on the output
            // replaces any existing destination file.
            using (FileStream sourceReader = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.None, bufferSize))
            {
                using (BinaryReader binReader = new BinaryReader(sourceReader))
                {
                    using (FileStream fileOut = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize))
                    {
                        using (BinaryWriter binWriter = new BinaryWriter(fileOut))
                        {
                            // The header is written first. It embeds the current exportedCount,
                            // which ExportContact raises once for each contact written.
                            string headerRow = "#MdHeader{firstname=Username{@strlen{vCardVersion:3.0}}|lastname=" + exportedCount +
                                "|email=" + "companyname" + "|work=" + "City" + "|home=" + "Country" +
                                "|mobile=" + "DepartmentName" + "|jobtitle=" + "jobTitle Type:|Normal}#" + '\n';

                            binWriter.Write(Encoding.UTF8.GetBytes(headerRow));
                            int bytesRead;
                            // Read returns 0 only at end of file, so the loop copies the whole
                            // source in chunks of at most bufferSize bytes. Only bytesRead bytes
                            // of each chunk are written.
                            while ((bytesRead = binReader.Read(buffer, 0, bufferSize)) != 0)
                            {
                                binWriter.Write(buffer, 0, bytesRead);
                            }

                            // The end row is written only after the full copy, so it always closes
                            // the file.
                            string endRow = "#MdEnd{}" + '\n';

                            binWriter.Write(Encoding.UTF8.GetBytes(endRow));
                        }
                    }
                }
            }


            // The delete runs after every using block has closed its stream, so the source is no
            // longer held open.
            File.Delete(source);
        }

        /// <summary>
        /// Loads Config\ContactSchema.txt on every call and replaces each field's section with the
        /// contact's value. It then creates ContactsPath or appends to it. Every contact written
        /// adds one to both exportedCount and the caller's Contact_Iteration.
        /// </summary>
        private void ExportContact(Aspose.Email.Mapi.MapiContact AddressBookItem,string ContactsPath, ref int Contact_Iteration)
        {
            try
            {
                string ContactTemplatePath = (strInstallationPath + "\\Config\\ContactSchema.txt");

                // A missing or unreadable template is caught by the outer catch, so nothing is
                // written and neither counter changes.
                byte[] ContactTemplateBytes = File.ReadAllBytes(ContactTemplatePath);
                string Contactstr = System.Text.Encoding.UTF8.GetString(ContactTemplateBytes);
                
                try
                {
                    string StartTag = string.Empty;
                    string EndTag = string.Empty;
                    // The HTML body is used only when the body type is Html. A non-empty plain
                    // body then replaces whatever this step inserted, because both steps target
                    // the same #MdBody section.
                    if (AddressBookItem.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        string HTML_Body = AddressBookItem.BodyHtml;
                        if (HTML_Body.Length > 0)
                        {
                            HTML_Body = HTML_Body.Replace(Constants.vbCr, Constants.vbCrLf);
                            StartTag = "#MdBody{";
                            EndTag = "}#MdEnd";
                            // Each section runs from its start tag to the first "}#MdEnd" after
                            // it. If the start tag is missing, StartIndex is -1, IndexOf throws,
                            // and the catch skips the field.
                            int StartIndex = Contactstr.IndexOf(StartTag, 0);
                            int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                            EndIndex += EndTag.Length;
                            // The whole section, both tags included, is cut out and rebuilt at the
                            // same index. For example, #MdBody{}#MdEnd with body "Hi" becomes
                            // #MdBody{@strlen{Hi}#MdEnd.
                            Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);

                            string NewHTML_Body = string.Empty;
                            // Existing "##@@" text is rewritten before tabs are turned into
                            // markers. Doing it the other way round would also rewrite the "##@@"
                            // inside each new tab marker.
                            HTML_Body = HTML_Body.Replace("##@@", "##@@Mail##@@");
                            HTML_Body = HTML_Body.Replace("\t", "##@@tabKey##@@");//(@char)9
                            NewHTML_Body = StartTag + "@strlen{" + HTML_Body + EndTag;
                            Contactstr = Contactstr.Insert(StartIndex, NewHTML_Body);
                        }
                    }
                    try
                    {
                        // Runs whether or not the HTML step ran. An empty or null plain body
                        // leaves the section as it is.
                        string PlainBody = AddressBookItem.Body;
                        if (PlainBody.Length > 0)
                        {
                            PlainBody = PlainBody.Replace(Constants.vbCr, Constants.vbCrLf);
                            StartTag = "#MdBody{";
                            EndTag = "}#MdEnd";
                            int StartIndex = Contactstr.IndexOf(StartTag, 0);
                            int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                            EndIndex += EndTag.Length;
                            Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);

                            string NewPlain_Body = string.Empty;
                            PlainBody = PlainBody.Replace("##@@", "##@@Mail##@@");
                            PlainBody = PlainBody.Replace("\t", "##@@tabKey##@@");//(@char)9
                            NewPlain_Body = StartTag + "@strlen{" + PlainBody + EndTag;
                            Contactstr = Contactstr.Insert(StartIndex, NewPlain_Body);
                        }
                    }
                    catch { }
                }
                catch { }        
                // Every field block below follows the same pattern. An empty or null value, or a
                // missing tag, leaves that template section unchanged, and a failure in one field
                // does not stop the others.
                try
                {
                    string WorkCity = AddressBookItem.PhysicalAddresses.WorkAddress.City;
                    if (WorkCity.Length > 0)
                    {
                        WorkCity = WorkCity.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessCity{";
                        string EndTag = "}#MdEnd";
                        // Each search starts from index 0, so only the first occurrence of each
                        // tag in the template is filled.
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_City = string.Empty;
                        NewBusiness_City = StartTag + "@strlen{" + WorkCity + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_City);
                    }
                }
                catch { }
                                                      
                try
                {
                    string CompanyName = AddressBookItem.ProfessionalInfo.CompanyName;
                    if (CompanyName.Length > 0)
                    {
                        CompanyName = CompanyName.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessCompany{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Company = string.Empty;
                        NewBusiness_Company = StartTag + "@strlen{" + CompanyName + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Company);
                    }
                }
                catch { }
                try
                {
                    string WorkCountry = AddressBookItem.PhysicalAddresses.WorkAddress.Country;
                    if (WorkCountry.Length > 0)
                    {
                        WorkCountry = WorkCountry.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessCountry{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Country = string.Empty;
                        NewBusiness_Country = StartTag + "@strlen{" + WorkCountry + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Country);
                    }
                }
                catch { }
                try
                {
                    string Business_Fax = AddressBookItem.ElectronicAddresses.BusinessFax.FaxNumber;
                    if (Business_Fax.Length > 0)
                    {
                        Business_Fax = Business_Fax.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessFax{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Fax = string.Empty;
                        NewBusiness_Fax = StartTag + "@strlen{" + Business_Fax + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Fax);
                    }
                }
                catch { }
                try
                {
                    string Department = AddressBookItem.ProfessionalInfo.DepartmentName;
                    if (Department.Length > 0)
                    {
                        Department = Department.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessDepartment{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Department = string.Empty;
                        NewBusiness_Department = StartTag + "@strlen{" + Department + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Department);
                    }
                }
                catch { }
                try
                {
                    string BusinessTelephone = AddressBookItem.Telephones.BusinessTelephoneNumber;
                    if (BusinessTelephone.Length > 0)
                    {
                        BusinessTelephone = BusinessTelephone.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessPhone{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Phone = string.Empty;
                        NewBusiness_Phone = StartTag + "@strlen{" + BusinessTelephone + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Phone);
                    }
                }
                catch { }
                try
                {
                    string WorkState = AddressBookItem.PhysicalAddresses.WorkAddress.StateOrProvince;
                    if (WorkState.Length > 0)
                    {
                        WorkState = WorkState.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessState{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_State = string.Empty;
                        NewBusiness_State = StartTag + "@strlen{" + WorkState + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_State);
                    }
                }
                catch { }
                try
                {
                    string WorkStreet = AddressBookItem.PhysicalAddresses.WorkAddress.Street;
                    if (WorkStreet.Length > 0)
                    {
                        WorkStreet = WorkStreet.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessStreet{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Street = string.Empty;
                        NewBusiness_Street = StartTag + "@strlen{" + WorkStreet + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Street);
                    }
                }
                catch { }

                try
                {
                    string WorkPosition = AddressBookItem.ProfessionalInfo.Title;
                    if (WorkPosition.Length > 0)
                    {
                        WorkPosition = WorkPosition.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdBusinessTitle{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewBusiness_Title = string.Empty;
                        NewBusiness_Title = StartTag + "@strlen{" + WorkPosition + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewBusiness_Title);
                    }
                }
                catch { }
                // The email section differs from the other fields. The whole #MdEmailAddress
                // section is replaced by a #MdEmailAddress1 block that also carries a nested
                // #MdType block naming INTERNET as the type.
                try
                {
                    string Email1 = AddressBookItem.ElectronicAddresses.Email1.EmailAddress;
                    if (Email1.Length > 0)
                    {
						Email1 = Email1.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdEmailAddress{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewAddress = string.Empty;
                        NewAddress = @"#MdEmailAddress1{@strlen{" + Email1 + @"}#MdType{name=Type@strlen{" + "INTERNET" + @"}}#MdEnd}#MdEnd";
                        Contactstr = Contactstr.Insert(StartIndex, NewAddress);
                    }
                }
                catch { }            

                try
                {
                    // Given name and surname fill their own sections. A contact with neither keeps
                    // the template's empty name sections.
                    string FirstName = AddressBookItem.NameInfo.GivenName;
                    if (FirstName.Length > 0)
                    {
                        FirstName = FirstName.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdFirstName{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewFirst_Name = string.Empty;
                        NewFirst_Name = StartTag + "@strlen{" + FirstName + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewFirst_Name);
                    }
                }
                catch { }

                try
                {
                    string HomeFax = AddressBookItem.ElectronicAddresses.HomeFax.FaxNumber;
                    if (HomeFax.Length > 0)
                    {
                        HomeFax = HomeFax.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdHomeFax{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewHome_Fax = string.Empty;
                        NewHome_Fax = StartTag + "@strlen{" + HomeFax + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewHome_Fax);
                    }
                }
                catch { }
                try
                {
                    string HomeTelephone = AddressBookItem.Telephones.HomeTelephoneNumber;
                    if (HomeTelephone.Length > 0)
                    {
                        HomeTelephone = HomeTelephone.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdHomePhone{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewHome_Phone = string.Empty;
                        NewHome_Phone = StartTag + "@strlen{" + HomeTelephone + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewHome_Phone);
                    }
                }
                catch { }
                try
                {
                    string Surname = AddressBookItem.NameInfo.Surname;
                    if (Surname.Length > 0)
                    {
                        Surname = Surname.Replace(Constants.vbCr, Constants.vbCrLf);
                        string StartTag = "#MdLastName{";
                        string EndTag = "}#MdEnd";
                        int StartIndex = Contactstr.IndexOf(StartTag, 0);
                        int EndIndex = Contactstr.IndexOf(EndTag, StartIndex);
                        EndIndex += EndTag.Length;
                        Contactstr = Contactstr.Remove(StartIndex, EndIndex - StartIndex);
                        string NewSur_Name = string.Empty;
                        NewSur_Name = StartTag + "@strlen{" + Surname + EndTag;
                        Contactstr = Contactstr.Insert(StartIndex, NewSur_Name);
                    }
                }
				catch { }

				// The first contact creates the file and later contacts are appended to it, so the
				// file holds one filled template for each exported contact, in call order.
				if (!(System.IO.File.Exists(ContactsPath)))
				{
					// WriteAllBytes with Encoding.UTF8.GetBytes writes no byte order mark. The
					// same goes for AppendAllText below, which also writes UTF-8 by default.
					System.IO.File.WriteAllBytes(ContactsPath, Encoding.UTF8.GetBytes(Contactstr));
					// exportedCount is the same field FMove puts into its header row.
					exportedCount++;
					Contact_Iteration = Contact_Iteration + 1;
				}
				else
				{
					// Nothing is added between contacts, so any separation must come from the end
					// of the template text itself.
					File.AppendAllText(ContactsPath, Contactstr);
					exportedCount++;
					Contact_Iteration = Contact_Iteration + 1;
				}
                }
                catch
                { }
        }
    }
}
