/*
 * Plain stand-in for the Lotus Notes (Domino) interop: no Notes client or server can be had here.
 * Only the members that the wizard calls. A database that the wizard creates is kept at its path as
 * a plain XML container (the template it came from, its access list entries and its saved documents
 * with their items and folders) so that it can be read back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Domino
{
    public enum ACLLEVEL
    {
        ACLLEVEL_READER
    }

    public class NotesSession
    {
        private bool initialized;

        // The stand-in reports its own version in the "Release x.y.z" form of a Notes client.
        public string NotesVersion => "Release " + typeof(NotesSession).Assembly.GetName().Version;

        public void Initialize(string password)
        {
            initialized = true;
        }

        // Hands back a handle to a local database file; nothing is opened or created on disk.
        public NotesDatabase GetDatabase(string server, string dbFile, bool createOnFail)
        {
            if (!initialized)
                throw new InvalidOperationException("The Notes session is not initialized.");
            NotesDatabase.CheckLocal(server);
            return new NotesDatabase(dbFile, null);
        }
    }

    public class NotesDatabase
    {
        private readonly string filePath;
        private readonly XDocument container;

        internal NotesDatabase(string filePath, XDocument container)
        {
            this.filePath = filePath;
            this.container = container;
        }

        internal static void CheckLocal(string server)
        {
            if (!string.IsNullOrEmpty(server))
                throw new NotSupportedException("No Notes server can be reached.");
        }

        // Writes the new database at filePath, this database being its template.
        public NotesDatabase CreateFromTemplate(string server, string filePath, bool inherit, int maxSize)
        {
            CheckLocal(server);
            var document = new XDocument(new XElement("NotesDatabase",
                new XAttribute("Template", this.filePath ?? ""), new XAttribute("InheritDesign", inherit), new XElement("ACL")));
            var database = new NotesDatabase(filePath, document);
            database.Save();
            return database;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            if (container == null)
                throw new InvalidOperationException("The database is not open.");
            XElement acl = container.Root.Element("ACL");
            foreach (XElement entry in acl.Elements("Entry"))
                if (string.Equals((string)entry.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase))
                {
                    entry.SetAttributeValue("Level", level.ToString());
                    Save();
                    return;
                }
            acl.Add(new XElement("Entry", new XAttribute("Name", name), new XAttribute("Level", level.ToString())));
            Save();
        }

        public NotesDocument CreateDocument()
        {
            if (container == null)
                throw new InvalidOperationException("The database is not open.");
            return new NotesDocument(this);
        }

        internal XElement Documents
        {
            get
            {
                XElement documents = container.Root.Element("Documents");
                if (documents == null) container.Root.Add(documents = new XElement("Documents"));
                return documents;
            }
        }

        internal void Save()
        {
            container.Save(filePath);
        }
    }

    public class NotesDocument
    {
        private readonly NotesDatabase database;
        private readonly XElement element = new XElement("Document");

        internal NotesDocument(NotesDatabase database)
        {
            this.database = database;
        }

        private bool IsSaved => element.Parent != null;

        /// <summary>Sets the item (names compare without case), replacing any item of that name; gives back its element.</summary>
        public object ReplaceItemValue(string itemName, object value)
        {
            element.Elements("Item").Where(item => string.Equals((string)item.Attribute("Name"), itemName, StringComparison.OrdinalIgnoreCase)).Remove();
            string type = value is DateTime ? "DateTime" : value == null || value is string ? "Text" : "Number";
            string text = value is DateTime date ? date.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            var item = new XElement("Item", new XAttribute("Name", itemName), new XAttribute("Type", type), XmlText(text));
            element.Add(item);
            return item;
        }

        /// <summary>Writes the document into the database file; a single writer meets no conflicts, so force and makeResponse change nothing.</summary>
        public bool Save(bool force, bool makeResponse)
        {
            if (!IsSaved) database.Documents.Add(element);
            database.Save();
            return true;
        }

        /// <summary>Files the document in the folder (levels separated by '\'); the folder must already hold a document unless createOnFail.</summary>
        public void PutInFolder(string folderName, bool createOnFail)
        {
            bool Named(XElement folder) => string.Equals(folder.Value, folderName, StringComparison.OrdinalIgnoreCase);
            if (element.Elements("Folder").Any(Named)) return;
            if (!createOnFail && !database.Documents.Elements("Document").Elements("Folder").Any(Named))
                throw new InvalidOperationException("The folder " + folderName + " does not exist.");
            element.Add(new XElement("Folder", XmlText(folderName)));
            if (IsSaved) database.Save();
        }

        // Drops the characters that XML cannot hold (control characters, lone surrogates).
        private static string XmlText(string text)
        {
            var kept = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i])) kept.Append(text[i]);
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i])) kept.Append(text[i]).Append(text[++i]);
            }
            return kept.ToString();
        }
    }
}
