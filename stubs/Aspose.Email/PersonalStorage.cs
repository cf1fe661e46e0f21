/*
 * Plain stand-in for PST writing (Aspose.Email is a paid library that is not used here, and no
 * served package writes the PST format): only the members that the wizard calls.
 * PersonalStorage.Create writes a ZIP container at the given path instead of a PST file. Each
 * folder is a directory entry ("Inbox/Projects/"), each message added is an Outlook .msg entry in
 * its folder (written by MsgKit), and "folders.txt", written when the storage is disposed, holds
 * the store's display name and one line per folder: its path, a tab, its container class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Ansi,
        Unicode,
    }

    public enum StandardIpmFolder
    {
        Unspecified,
        Inbox,
        SentItems,
        DeletedItems,
        Appointments,
        Contacts,
        Notes,
        Journal,
    }

    public class StoreInfo
    {
        public string DisplayName { get; private set; } = string.Empty;

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName ?? string.Empty;
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly ZipArchive archive;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> predefinedFolders = new Dictionary<StandardIpmFolder, FolderInfo>();
        private bool disposed;

        private PersonalStorage(string path)
        {
            archive = new ZipArchive(new FileStream(path, FileMode.Create, FileAccess.ReadWrite), ZipArchiveMode.Create);
            RootFolder = new FolderInfo(this, null, string.Empty, "IPF.Note");
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path);
        }

        public FolderInfo RootFolder { get; }

        public StoreInfo Store { get; } = new StoreInfo();

        /// <summary>Adds a top folder that stands for one of the store's standard folders; each kind (other than Unspecified) can be created once.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            if (kind != StandardIpmFolder.Unspecified && predefinedFolders.ContainsKey(kind)) throw new InvalidOperationException("The store already has its " + kind + " folder.");
            FolderInfo folder = RootFolder.AddSubFolder(name, ContainerClassOf(kind));
            if (kind != StandardIpmFolder.Unspecified) predefinedFolders[kind] = folder;
            return folder;
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            return predefinedFolders.TryGetValue(kind, out FolderInfo folder) ? folder : null;
        }

        private static string ContainerClassOf(StandardIpmFolder kind)
        {
            switch (kind)
            {
                case StandardIpmFolder.Appointments: return "IPF.Appointment";
                case StandardIpmFolder.Contacts: return "IPF.Contact";
                case StandardIpmFolder.Notes: return "IPF.StickyNote";
                case StandardIpmFolder.Journal: return "IPF.Journal";
                default: return "IPF.Note";
            }
        }

        internal void WriteEntry(string entryName, Action<Stream> write)
        {
            if (disposed) throw new ObjectDisposedException(nameof(PersonalStorage));
            using (Stream stream = archive.CreateEntry(entryName).Open()) write(stream);
        }

        public void Dispose()
        {
            if (disposed) return;
            var listing = new StringBuilder("store\t" + Store.DisplayName + "\n");
            foreach (FolderInfo folder in RootFolder.Descendants()) listing.Append(folder.RetrieveFullPath()).Append('\t').Append(folder.ContainerClass).Append('\n');
            WriteEntry("folders.txt", stream =>
            {
                byte[] bytes = Encoding.UTF8.GetBytes(listing.ToString());
                stream.Write(bytes, 0, bytes.Length);
            });
            disposed = true;
            archive.Dispose();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly FolderInfo parent;
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private int messageCount;

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, string displayName, string containerClass)
        {
            this.storage = storage;
            this.parent = parent;
            DisplayName = displayName;
            ContainerClass = containerClass;
        }

        public string DisplayName { get; }

        public string ContainerClass { get; }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A folder needs a name.", nameof(name));
            if (GetSubFolder(name, true) != null) throw new InvalidOperationException("The folder already has a subfolder named " + name + ".");
            var folder = new FolderInfo(storage, this, name, string.IsNullOrEmpty(containerClass) ? "IPF.Note" : containerClass);
            subFolders.Add(folder);
            storage.WriteEntry(folder.EntryPath(), stream => { });
            return folder;
        }

        public FolderInfo GetSubFolder(string name)
        {
            return GetSubFolder(name, false);
        }

        public FolderInfo GetSubFolder(string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return subFolders.FirstOrDefault(folder => string.Equals(folder.DisplayName, name, comparison));
        }

        /// <summary>The folder's path from the top of the store, names joined by backslashes.</summary>
        public string RetrieveFullPath()
        {
            return parent == null ? string.Empty : parent.parent == null ? DisplayName : parent.RetrieveFullPath() + "\\" + DisplayName;
        }

        /// <summary>Stores the message in this folder as an .msg entry and returns the entry's name.</summary>
        public string AddMessage(MapiMessage message)
        {
            messageCount++;
            string entryName = EntryPath() + messageCount.ToString("D6") + ".msg";
            storage.WriteEntry(entryName, message.Save);
            return entryName;
        }

        /// <summary>The ZIP directory entry of this folder; slashes in names are kept out of the path.</summary>
        private string EntryPath()
        {
            return parent == null ? string.Empty : parent.EntryPath() + DisplayName.Replace('/', '_').Replace('\\', '_') + "/";
        }

        internal IEnumerable<FolderInfo> Descendants()
        {
            foreach (FolderInfo folder in subFolders)
            {
                yield return folder;
                foreach (FolderInfo descendant in folder.Descendants()) yield return descendant;
            }
        }
    }
}
