/*
 * Stand-in for the Aspose.Email MAPI contact (a paid library that is not used here): only the
 * members that the wizard calls. A contact is read from a vCard body or from an Outlook .msg
 * contact (MsgReader), and written as vCard 3.0 text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public enum ContactGender
    {
        Unspecified,
        Female,
        Male,
    }

    public class ContactNameInfo
    {
        public string DisplayName { get; set; }
        public string DisplayNamePrefix { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Generation { get; set; }
    }

    public class ContactProfessionalInfo
    {
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string Title { get; set; }
    }

    public class ContactPhysicalAddress
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }

    public class ContactPhysicalAddresses
    {
        public ContactPhysicalAddress WorkAddress { get; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress HomeAddress { get; } = new ContactPhysicalAddress();
    }

    /// <summary>An e-mail address or a fax number of a contact.</summary>
    public class ContactElectronicAddress
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public string FaxNumber { get; set; }
    }

    public class ContactElectronicAddresses
    {
        public ContactElectronicAddress Email1 { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress BusinessFax { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress HomeFax { get; } = new ContactElectronicAddress();
    }

    public class ContactTelephones
    {
        public string BusinessTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
    }

    public class ContactPersonalInfo
    {
        public ContactGender Gender { get; set; }
        public string Notes { get; set; }
    }

    public class MapiContact : MapiMessageItemBase
    {
        public ContactNameInfo NameInfo { get; } = new ContactNameInfo();
        public ContactProfessionalInfo ProfessionalInfo { get; } = new ContactProfessionalInfo();
        public ContactPhysicalAddresses PhysicalAddresses { get; } = new ContactPhysicalAddresses();
        public ContactElectronicAddresses ElectronicAddresses { get; } = new ContactElectronicAddresses();
        public ContactTelephones Telephones { get; } = new ContactTelephones();
        public ContactPersonalInfo PersonalInfo { get; } = new ContactPersonalInfo();

        internal static MapiContact FromVCard(string text, MapiMessage message)
        {
            var contact = new MapiContact { Subject = message.Subject, Body = message.Body, BodyHtml = message.BodyHtml, Attachments = message.Attachments };
            foreach (string line in IcsEvent.Unfold(text))
            {
                IcsEvent.SplitLine(line, out string name, out Dictionary<string, string> parameters, out string value);
                string type = parameters.TryGetValue("TYPE", out string types) ? types.ToUpperInvariant() : string.Empty;
                List<string> fields = IcsEvent.SplitEscaped(value, ';').Select(IcsEvent.Unescape).ToList();
                string Field(int index) => index < fields.Count && fields[index].Length > 0 ? fields[index] : null;
                switch (name)
                {
                    case "FN": contact.NameInfo.DisplayName = Field(0); break;
                    case "N":
                        contact.NameInfo.Surname = Field(0);
                        contact.NameInfo.GivenName = Field(1);
                        contact.NameInfo.MiddleName = Field(2);
                        contact.NameInfo.DisplayNamePrefix = Field(3);
                        contact.NameInfo.Generation = Field(4);
                        break;
                    case "ORG":
                        contact.ProfessionalInfo.CompanyName = Field(0);
                        contact.ProfessionalInfo.DepartmentName = Field(1);
                        break;
                    case "TITLE": contact.ProfessionalInfo.Title = Field(0); break;
                    case "ADR":
                        ContactPhysicalAddress address = type.Contains("HOME") ? contact.PhysicalAddresses.HomeAddress : contact.PhysicalAddresses.WorkAddress;
                        address.Street = Field(2);
                        address.City = Field(3);
                        address.StateOrProvince = Field(4);
                        address.PostalCode = Field(5);
                        address.Country = Field(6);
                        break;
                    case "TEL":
                        string number = IcsEvent.Unescape(value);
                        if (type.Contains("FAX")) (type.Contains("HOME") ? contact.ElectronicAddresses.HomeFax : contact.ElectronicAddresses.BusinessFax).FaxNumber = number;
                        else if (type.Contains("CELL")) contact.Telephones.MobileTelephoneNumber = number;
                        else if (type.Contains("HOME")) contact.Telephones.HomeTelephoneNumber = number;
                        else contact.Telephones.BusinessTelephoneNumber = number;
                        break;
                    case "EMAIL":
                        // Only the first EMAIL line is kept, because this stub has just Email1.
                        // Aspose.Email's ContactElectronicAddresses also has Email2 and Email3, so
                        // the second and third addresses of a vCard are dropped here.
                        if (contact.ElectronicAddresses.Email1.EmailAddress == null) contact.ElectronicAddresses.Email1.EmailAddress = IcsEvent.Unescape(value);
                        break;
                    case "NOTE": contact.PersonalInfo.Notes = IcsEvent.Unescape(value); break;
                    case "GENDER":
                    case "X-GENDER":
                        string gender = value.Trim().ToUpperInvariant();
                        contact.PersonalInfo.Gender = gender.StartsWith("F") ? ContactGender.Female : gender.StartsWith("M") ? ContactGender.Male : ContactGender.Unspecified;
                        break;
                }
            }
            contact.ElectronicAddresses.Email1.DisplayName = contact.NameInfo.DisplayName;
            if (string.IsNullOrEmpty(contact.Body) && contact.PersonalInfo.Notes != null) contact.Body = contact.PersonalInfo.Notes;
            if (string.IsNullOrEmpty(contact.Subject) && contact.NameInfo.DisplayName != null) contact.Subject = contact.NameInfo.DisplayName;
            return contact;
        }

        internal static MapiContact FromMsg(MsgReader.Outlook.Storage.Contact source, MapiMessage message)
        {
            var contact = new MapiContact { Subject = message.Subject, Body = message.Body, BodyHtml = message.BodyHtml, Attachments = message.Attachments };
            contact.NameInfo.DisplayName = source.DisplayName;
            contact.NameInfo.DisplayNamePrefix = source.Prefix;
            contact.NameInfo.GivenName = source.GivenName;
            contact.NameInfo.MiddleName = source.MiddleName;
            contact.NameInfo.Surname = source.SurName;
            contact.NameInfo.Generation = source.Generation;
            contact.ProfessionalInfo.CompanyName = source.Company;
            contact.ProfessionalInfo.DepartmentName = source.Department;
            contact.ProfessionalInfo.Title = source.Function;
            SetAddress(contact.PhysicalAddresses.WorkAddress, source.BusinessAddressStreet, source.BusinessAddressCity, source.BusinessAddressState, source.BusinessAddressPostalCode, source.BusinessAddressCountry);
            SetAddress(contact.PhysicalAddresses.HomeAddress, source.HomeAddressStreet, source.HomeAddressCity, source.HomeAddressState, source.HomeAddressPostalCode, source.HomeAddressCountry);
            contact.ElectronicAddresses.Email1.EmailAddress = source.Email1EmailAddress;
            contact.ElectronicAddresses.Email1.DisplayName = source.Email1DisplayName;
            contact.ElectronicAddresses.BusinessFax.FaxNumber = source.BusinessFaxNumber;
            contact.ElectronicAddresses.HomeFax.FaxNumber = source.HomeFaxNumber;
            contact.Telephones.BusinessTelephoneNumber = source.BusinessTelephoneNumber;
            contact.Telephones.HomeTelephoneNumber = source.HomeTelephoneNumber;
            contact.Telephones.MobileTelephoneNumber = source.CellularTelephoneNumber;
            contact.PersonalInfo.Notes = message.Body;
            return contact;
        }

        private static void SetAddress(ContactPhysicalAddress address, string street, string city, string state, string postalCode, string country)
        {
            address.Street = street;
            address.City = city;
            address.StateOrProvince = state;
            address.PostalCode = postalCode;
            address.Country = country;
        }

        internal string ToVCard()
        {
            var lines = new List<string> { "BEGIN:VCARD", "VERSION:3.0" };
            string displayName = NameInfo.DisplayName ?? string.Join(" ", new[] { NameInfo.GivenName, NameInfo.Surname }.Where(part => !string.IsNullOrEmpty(part)));
            lines.Add("FN:" + IcsEvent.Escape(displayName.Length > 0 ? displayName : Subject));
            lines.Add("N:" + Join(NameInfo.Surname, NameInfo.GivenName, NameInfo.MiddleName, NameInfo.DisplayNamePrefix, NameInfo.Generation));
            if (ProfessionalInfo.CompanyName != null || ProfessionalInfo.DepartmentName != null) lines.Add("ORG:" + Join(ProfessionalInfo.CompanyName, ProfessionalInfo.DepartmentName));
            AddLine(lines, "TITLE", ProfessionalInfo.Title);
            AddAddress(lines, "WORK", PhysicalAddresses.WorkAddress);
            AddAddress(lines, "HOME", PhysicalAddresses.HomeAddress);
            AddLine(lines, "TEL;TYPE=WORK,VOICE", Telephones.BusinessTelephoneNumber);
            AddLine(lines, "TEL;TYPE=HOME,VOICE", Telephones.HomeTelephoneNumber);
            AddLine(lines, "TEL;TYPE=CELL", Telephones.MobileTelephoneNumber);
            AddLine(lines, "TEL;TYPE=WORK,FAX", ElectronicAddresses.BusinessFax.FaxNumber);
            AddLine(lines, "TEL;TYPE=HOME,FAX", ElectronicAddresses.HomeFax.FaxNumber);
            AddLine(lines, "EMAIL;TYPE=INTERNET", ElectronicAddresses.Email1.EmailAddress);
            if (PersonalInfo.Gender != ContactGender.Unspecified) lines.Add("X-GENDER:" + PersonalInfo.Gender);
            AddLine(lines, "NOTE", PersonalInfo.Notes ?? (string.IsNullOrEmpty(Body) ? null : Body));
            lines.Add("END:VCARD");
            return string.Join("\r\n", lines) + "\r\n";
        }

        private static string Join(params string[] fields)
        {
            return string.Join(";", fields.Select(field => IcsEvent.Escape(field ?? string.Empty)));
        }

        private static void AddLine(List<string> lines, string name, string value)
        {
            if (!string.IsNullOrEmpty(value)) lines.Add(name + ":" + IcsEvent.Escape(value));
        }

        private static void AddAddress(List<string> lines, string type, ContactPhysicalAddress address)
        {
            if (new[] { address.Street, address.City, address.StateOrProvince, address.PostalCode, address.Country }.All(string.IsNullOrEmpty)) return;
            lines.Add("ADR;TYPE=" + type + ":" + Join(string.Empty, string.Empty, address.Street, address.City, address.StateOrProvince, address.PostalCode, address.Country));
        }

        /// <summary>Writes the contact as a vCard (.vcf) file.</summary>
        public void Save(string path)
        {
            File.WriteAllText(path, ToVCard(), new UTF8Encoding(false));
        }
    }
}
