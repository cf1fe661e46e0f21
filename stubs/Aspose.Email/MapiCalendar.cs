/*
 * Stand-in for the Aspose.Email calendar types (a paid library that is not used here): only the
 * members that the wizard calls. Appointments are read from and written to iCalendar (RFC 5545)
 * text by the small IcsEvent reader/writer below; MapiCalendar keeps the fields callers read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email.Mapi
{
    public class MapiCalendarAttendees
    {
        public MapiRecipientCollection AppointmentRecipients { get; set; } = new MapiRecipientCollection();

        public bool ResponseRequested { get; set; }
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Location { get; set; } = string.Empty;

        public bool IsAllDay { get; set; }

        public bool ReminderSet { get; set; }

        public string ReminderFileParameter { get; set; }

        public string Billing { get; set; }

        public string Mileage { get; set; }

        public string[] Categories { get; set; } = new string[0];

        public MapiCalendarAttendees Attendees { get; set; } = new MapiCalendarAttendees();

        internal MailAddress Organizer { get; set; }

        internal static MapiCalendar FromIcs(string text, MapiMessage message)
        {
            Calendar.IcsEvent icsEvent = Calendar.IcsEvent.Parse(text, true);
            var calendar = new MapiCalendar
            {
                Subject = icsEvent.Summary.Length > 0 ? icsEvent.Summary : message.Subject,
                Body = icsEvent.Description.Length > 0 ? icsEvent.Description : message.Body,
                BodyHtml = message.BodyHtml,
                Attachments = message.Attachments,
                StartDate = icsEvent.Start,
                EndDate = icsEvent.End,
                Location = icsEvent.Location,
                IsAllDay = icsEvent.AllDay,
                ReminderSet = icsEvent.ReminderSet,
                Categories = icsEvent.Categories,
                Organizer = icsEvent.Organizer,
            };
            foreach (MailAddress attendee in icsEvent.Attendees) calendar.Attendees.AppointmentRecipients.Add(attendee.Address, attendee.DisplayName, MapiRecipientType.MAPI_TO);
            return calendar;
        }

        internal static MapiCalendar FromMsg(MsgReader.Outlook.Storage.Appointment appointment, string[] categories, MapiMessage message)
        {
            var calendar = new MapiCalendar
            {
                Subject = message.Subject,
                Body = message.Body,
                BodyHtml = message.BodyHtml,
                Attachments = message.Attachments,
                StartDate = appointment.Start?.LocalDateTime ?? DateTime.MinValue,
                EndDate = appointment.End?.LocalDateTime ?? DateTime.MinValue,
                Location = appointment.Location ?? string.Empty,
                Categories = categories ?? new string[0],
            };
            // The .msg reader gives no all-day flag: an item that starts and ends at midnight is taken as one.
            calendar.IsAllDay = calendar.StartDate.TimeOfDay == TimeSpan.Zero && calendar.EndDate.TimeOfDay == TimeSpan.Zero && calendar.EndDate > calendar.StartDate;
            if (!string.IsNullOrEmpty(message.SenderEmailAddress)) calendar.Organizer = new MailAddress(message.SenderEmailAddress, message.SenderName);
            calendar.Attendees.AppointmentRecipients.AddRange(message.Recipients);
            return calendar;
        }

        internal string ToIcs(string method)
        {
            var icsEvent = new Calendar.IcsEvent
            {
                Summary = Subject ?? string.Empty,
                Description = Body ?? string.Empty,
                Location = Location ?? string.Empty,
                Start = StartDate,
                End = EndDate,
                AllDay = IsAllDay,
                Categories = Categories ?? new string[0],
                Organizer = Organizer,
            };
            foreach (MapiRecipient recipient in Attendees?.AppointmentRecipients ?? new MapiRecipientCollection())
            {
                icsEvent.Attendees.Add(new MailAddress(recipient.EmailAddress, recipient.DisplayName == recipient.EmailAddress ? string.Empty : recipient.DisplayName));
            }
            return icsEvent.ToText(method);
        }

        /// <summary>Writes the item as an iCalendar (.ics) file.</summary>
        public void Save(string path)
        {
            File.WriteAllText(path, ToIcs("PUBLISH"), new UTF8Encoding(false));
        }
    }
}

namespace Aspose.Email.Calendar
{
    public class AppointmentLoadOptions
    {
        /// <summary>When false, loading fails on an organizer or attendee that is not an SMTP address.</summary>
        public bool IgnoreSmtpAddressCheck { get; set; }
    }

    public class Appointment
    {
        private readonly IcsEvent icsEvent;

        private Appointment(IcsEvent icsEvent)
        {
            this.icsEvent = icsEvent;
        }

        public static Appointment Load(string path, AppointmentLoadOptions options)
        {
            return new Appointment(IcsEvent.Parse(File.ReadAllText(path), options != null && options.IgnoreSmtpAddressCheck));
        }

        public MailAddressCollection Attendees
        {
            get { return icsEvent.Attendees; }
            set { icsEvent.Attendees = value ?? new MailAddressCollection(); }
        }

        /// <summary>The appointment as a meeting request (text/calendar; method=REQUEST) body.</summary>
        public AlternateView RequestApointment()
        {
            var part = new TextPart("calendar") { Text = icsEvent.ToText("REQUEST") };
            part.ContentType.Parameters.Add("method", "REQUEST");
            return new AlternateView(part);
        }
    }

    /// <summary>The first VEVENT of an iCalendar text: reads and writes the fields callers use.</summary>
    internal class IcsEvent
    {
        public string Summary = string.Empty;
        public string Description = string.Empty;
        public string Location = string.Empty;
        public string Uid;
        public DateTime Start;
        public DateTime End;
        public bool AllDay;
        public bool ReminderSet;
        public string[] Categories = new string[0];
        public MailAddress Organizer;
        public MailAddressCollection Attendees = new MailAddressCollection();

        public static IcsEvent Parse(string text, bool ignoreSmtpAddressCheck)
        {
            var result = new IcsEvent();
            bool inEvent = false, inAlarm = false, found = false, hasEnd = false;
            TimeSpan? duration = null;
            foreach (string line in Unfold(text))
            {
                SplitLine(line, out string name, out Dictionary<string, string> parameters, out string value);
                if (name == "BEGIN" && value.Equals("VEVENT", StringComparison.OrdinalIgnoreCase)) { inEvent = found = true; continue; }
                if (name == "END" && value.Equals("VEVENT", StringComparison.OrdinalIgnoreCase)) break;
                if (!inEvent) continue;
                if (name == "BEGIN" && value.Equals("VALARM", StringComparison.OrdinalIgnoreCase)) { inAlarm = result.ReminderSet = true; continue; }
                if (name == "END" && value.Equals("VALARM", StringComparison.OrdinalIgnoreCase)) { inAlarm = false; continue; }
                if (inAlarm) continue;
                // Only the properties below are read. RRULE, EXDATE and RDATE lines inside the
                // event are skipped, and VTIMEZONE blocks lie outside the event, so they are
                // skipped too. A recurring item therefore keeps only its first occurrence here,
                // unlike Aspose.Email, which reads the recurrence pattern into the appointment.
                switch (name)
                {
                    case "SUMMARY": result.Summary = Unescape(value); break;
                    case "DESCRIPTION": result.Description = Unescape(value); break;
                    case "LOCATION": result.Location = Unescape(value); break;
                    case "UID": result.Uid = value; break;
                    case "DTSTART": result.Start = ParseDate(value, parameters, out result.AllDay); break;
                    case "DTEND": result.End = ParseDate(value, parameters, out _); hasEnd = true; break;
                    case "DURATION": duration = ParseDuration(value); break;
                    case "CATEGORIES": result.Categories = SplitEscaped(value, ',').Select(Unescape).ToArray(); break;
                    case "ORGANIZER": result.Organizer = ParseAddress(value, parameters, ignoreSmtpAddressCheck); break;
                    case "ATTENDEE": result.Attendees.Add(ParseAddress(value, parameters, ignoreSmtpAddressCheck)); break;
                }
            }
            if (!found) throw new FormatException("The calendar text holds no VEVENT.");
            if (!hasEnd) result.End = duration.HasValue ? result.Start + duration.Value : result.AllDay ? result.Start.AddDays(1) : result.Start;
            return result;
        }

        public string ToText(string method)
        {
            var lines = new List<string>
            {
                "BEGIN:VCALENDAR",
                "VERSION:2.0",
                "PRODID:-//PSTConverterWizard//Aspose.Email stand-in//EN",
                "METHOD:" + method,
                "BEGIN:VEVENT",
                "UID:" + (Uid ?? Guid.NewGuid().ToString()),
                "DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture),
                "DTSTART" + FormatDate(Start),
                "DTEND" + FormatDate(End),
                "SUMMARY:" + Escape(Summary),
            };
            if (Description.Length > 0) lines.Add("DESCRIPTION:" + Escape(Description));
            if (Location.Length > 0) lines.Add("LOCATION:" + Escape(Location));
            if (Categories.Length > 0) lines.Add("CATEGORIES:" + string.Join(",", Categories.Select(Escape)));
            if (Organizer != null) lines.Add("ORGANIZER" + FormatAddress(Organizer));
            foreach (MailAddress attendee in Attendees) lines.Add("ATTENDEE;ROLE=REQ-PARTICIPANT;RSVP=TRUE" + FormatAddress(attendee));
            lines.Add("END:VEVENT");
            lines.Add("END:VCALENDAR");
            var text = new StringBuilder();
            foreach (string line in lines)
            {
                // Lines longer than 75 characters are folded onto continuation lines that start with a space.
                for (int index = 0; index < line.Length; index += 74) text.Append(index == 0 ? string.Empty : " ").Append(line, index, Math.Min(74, line.Length - index)).Append("\r\n");
            }
            return text.ToString();
        }

        private string FormatDate(DateTime date)
        {
            if (AllDay) return ";VALUE=DATE:" + date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime utc = date.Kind == DateTimeKind.Utc ? date : date.ToUniversalTime();
            return ":" + utc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        private static string FormatAddress(MailAddress address)
        {
            string name = address.DisplayName.Length > 0 ? ";CN=\"" + address.DisplayName.Replace("\"", "'") + "\"" : string.Empty;
            return name + ":mailto:" + address.Address;
        }

        internal static IEnumerable<string> Unfold(string text)
        {
            var current = new StringBuilder();
            foreach (string raw in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                if (raw.Length > 0 && (raw[0] == ' ' || raw[0] == '\t')) { current.Append(raw, 1, raw.Length - 1); continue; }
                if (current.Length > 0) yield return current.ToString();
                current.Clear().Append(raw);
            }
            if (current.Length > 0) yield return current.ToString();
        }

        /// <summary>Splits NAME;PARAM=VALUE;...:value, minding quoted parameter values.</summary>
        internal static void SplitLine(string line, out string name, out Dictionary<string, string> parameters, out string value)
        {
            parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            bool quoted = false;
            int colon = -1;
            for (int index = 0; index < line.Length && colon == -1; index++)
            {
                if (line[index] == '"') quoted = !quoted;
                else if (line[index] == ':' && !quoted) colon = index;
            }
            string head = colon == -1 ? line : line.Substring(0, colon);
            value = colon == -1 ? string.Empty : line.Substring(colon + 1);
            string[] parts = head.Split(';');
            name = parts[0].Trim().ToUpperInvariant();
            int dot = name.IndexOf('.');
            if (dot != -1) name = name.Substring(dot + 1); // vCard group prefix, e.g. item1.EMAIL
            foreach (string part in parts.Skip(1))
            {
                int equals = part.IndexOf('=');
                string key = equals == -1 ? "TYPE" : part.Substring(0, equals);
                string parameterValue = (equals == -1 ? part : part.Substring(equals + 1)).Trim('"');
                parameters[key] = parameters.TryGetValue(key, out string earlier) ? earlier + "," + parameterValue : parameterValue;
            }
        }

        internal static string Unescape(string value)
        {
            var text = new StringBuilder();
            for (int index = 0; index < value.Length; index++)
            {
                if (value[index] == '\\' && index + 1 < value.Length)
                {
                    char next = value[++index];
                    text.Append(next == 'n' || next == 'N' ? '\n' : next);
                }
                else text.Append(value[index]);
            }
            return text.ToString();
        }

        internal static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\n").Replace("\n", "\\n");
        }

        /// <summary>Splits a value on a separator that is not escaped with a backslash.</summary>
        internal static List<string> SplitEscaped(string value, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            for (int index = 0; index < value.Length; index++)
            {
                if (value[index] == '\\' && index + 1 < value.Length) { current.Append(value, index, 2); index++; }
                else if (value[index] == separator) { parts.Add(current.ToString()); current.Clear(); }
                else current.Append(value[index]);
            }
            parts.Add(current.ToString());
            return parts;
        }

        private static DateTime ParseDate(string value, Dictionary<string, string> parameters, out bool dateOnly)
        {
            value = value.Trim();
            dateOnly = value.Length == 8 || (parameters.TryGetValue("VALUE", out string kind) && kind.Equals("DATE", StringComparison.OrdinalIgnoreCase));
            if (dateOnly) return DateTime.ParseExact(value.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
            bool utc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            DateTime date = DateTime.ParseExact(value.TrimEnd('Z', 'z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            if (utc) return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
            if (parameters.TryGetValue("TZID", out string zoneName))
            {
                try { return TimeZoneInfo.ConvertTime(date, TimeZoneInfo.FindSystemTimeZoneById(zoneName), TimeZoneInfo.Local); }
                catch (TimeZoneNotFoundException) { }
                catch (InvalidTimeZoneException) { }
            }
            return date;
        }

        /// <summary>Reads an RFC 5545 duration such as PT1H30M or P2D.</summary>
        private static TimeSpan ParseDuration(string value)
        {
            var duration = TimeSpan.Zero;
            int sign = value.StartsWith("-") ? -1 : 1;
            string number = string.Empty;
            foreach (char character in value.TrimStart('+', '-'))
            {
                if (char.IsDigit(character)) { number += character; continue; }
                double amount = number.Length > 0 ? double.Parse(number, CultureInfo.InvariantCulture) : 0;
                switch (character)
                {
                    case 'W': duration += TimeSpan.FromDays(7 * amount); break;
                    case 'D': duration += TimeSpan.FromDays(amount); break;
                    case 'H': duration += TimeSpan.FromHours(amount); break;
                    case 'M': duration += TimeSpan.FromMinutes(amount); break;
                    case 'S': duration += TimeSpan.FromSeconds(amount); break;
                }
                number = string.Empty;
            }
            return sign < 0 ? duration.Negate() : duration;
        }

        private static MailAddress ParseAddress(string value, Dictionary<string, string> parameters, bool ignoreSmtpAddressCheck)
        {
            string address = value.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? value.Substring(7) : value;
            var mailAddress = new MailAddress(address.Trim(), parameters.TryGetValue("CN", out string name) ? name : string.Empty);
            if (!ignoreSmtpAddressCheck && !mailAddress.IsValidSmtp) throw new FormatException("Not an SMTP address: " + address);
            return mailAddress;
        }
    }
}
