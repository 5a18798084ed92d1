// Stand-in for Outlook PST storage (no served package writes PST files). The file is a ZIP
// archive written as items are added: an entry "<folder path>/" per folder, an entry
// "<folder path>/<n>.eml" per item holding the item's MIME, and the display name as the
// archive comment.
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
        Unicode
    }

    public enum StandardIpmFolder
    {
        Appointments,
        Contacts
    }

    public class StorageProcessedEventArgs : EventArgs
    {
        public string FileName { get; internal set; }
    }

    public class ItemMovedEventArgs : EventArgs
    {
    }

    public delegate void StorageProcessedEventHandler(object sender, StorageProcessedEventArgs e);
    public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs e);

    public class PersonalStore
    {
        internal string DisplayName = "";

        public void ChangeDisplayName(string name)
        {
            DisplayName = name;
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;
        private readonly ZipArchive archive;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();
        internal readonly List<string> Folders = new List<string>();
        internal readonly List<KeyValuePair<string, byte[]>> Items = new List<KeyValuePair<string, byte[]>>();

        public event StorageProcessedEventHandler StorageProcessed;
        public event ItemMovedEventHandler ItemMoved;

        private PersonalStorage(string path)
        {
            this.path = path;
            archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
            Store = new PersonalStore();
            RootFolder = new FolderInfo(this, "", "");
        }

        /// <summary>
        /// The version is ignored and the file is always a ZIP archive, where Aspose writes a PST
        /// in the requested format.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path);
        }

        public PersonalStore Store { get; private set; }
        public FolderInfo RootFolder { get; private set; }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            // The kind only keys the GetPredefinedFolder lookup. The folder is an ordinary
            // directory entry, where Aspose gives it the container class of that kind.
            FolderInfo folder = RootFolder.AddSubFolder(name);
            predefined[kind] = folder;
            return folder;
        }

        /// <summary>Null when no such folder was made.</summary>
        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            FolderInfo folder;
            return predefined.TryGetValue(kind, out folder) ? folder : null;
        }

        internal void AddFolder(string folderPath)
        {
            Folders.Add(folderPath);
            archive.CreateEntry(folderPath);
        }

        internal void AddItem(string entryName, byte[] content)
        {
            Items.Add(new KeyValuePair<string, byte[]>(entryName, content));
            using (Stream entry = archive.CreateEntry(entryName, CompressionLevel.NoCompression).Open())
            {
                entry.Write(content, 0, content.Length);
            }
        }

        /// <summary>
        /// Writes the same folders and items into name_1.pst, name_2.pst... in folder, starting a
        /// new file when the next item would take the current one past limit bytes.
        /// </summary>
        public void SplitInto(long limit, string folder)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            // Sizes are ZIP byte counts: 22 for the end record, plus the comment and every folder
            // entry. So limit bounds each chunk's ZIP file rather than a PST's size as in Aspose.
            long baseSize = 22 + Encoding.UTF8.GetByteCount(Store.DisplayName) + Folders.Sum(f => EntrySize(f, 0));
            int chunk = 0;
            int next = 0;
            while (next < Items.Count)
            {
                string chunkPath = Path.Combine(folder, name + "_" + (++chunk) + ".pst");
                using (ZipArchive part = new ZipArchive(File.Create(chunkPath), ZipArchiveMode.Create))
                {
                    foreach (string f in Folders)
                    {
                        part.CreateEntry(f);
                    }
                    long size = baseSize;
                    do
                    {
                        KeyValuePair<string, byte[]> item = Items[next++];
                        size += EntrySize(item.Key, item.Value.Length);
                        using (Stream entry = part.CreateEntry(item.Key, CompressionLevel.NoCompression).Open())
                        {
                            entry.Write(item.Value, 0, item.Value.Length);
                        }
                        ItemMoved?.Invoke(this, new ItemMovedEventArgs());
                    }
                    while (next < Items.Count && size + EntrySize(Items[next].Key, Items[next].Value.Length) <= limit);
                }
                WriteComment(chunkPath, Store.DisplayName);
                StorageProcessed?.Invoke(this, new StorageProcessedEventArgs { FileName = chunkPath });
            }
        }

        /// <summary>Bytes an uncompressed entry takes: local header, central header, data and room for extra fields.</summary>
        private static long EntrySize(string entryName, long length)
        {
            return 30 + 46 + 64 + 2 * Encoding.UTF8.GetByteCount(entryName) + length;
        }

        /// <summary>Sets the comment of a closed archive whose end record has none yet.</summary>
        private static void WriteComment(string file, string comment)
        {
            byte[] text = Encoding.UTF8.GetBytes(comment);
            using (FileStream stream = new FileStream(file, FileMode.Open))
            {
                stream.Seek(-2, SeekOrigin.End);
                stream.Write(new[] { (byte)text.Length, (byte)(text.Length >> 8) }, 0, 2);
                stream.Write(text, 0, text.Length);
            }
        }

        public void Dispose()
        {
            archive.Dispose();
            WriteComment(path, Store.DisplayName);
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly string folderPath;
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private int itemCount;

        /// <summary>A folder that belongs to no storage.</summary>
        public FolderInfo()
        {
        }

        internal FolderInfo(PersonalStorage storage, string folderPath, string name)
        {
            this.storage = storage;
            this.folderPath = folderPath;
            DisplayName = name;
        }

        public string DisplayName { get; private set; }
        public bool HasSubFolders { get { return subFolders.Count > 0; } }

        public List<FolderInfo> GetSubFolders()
        {
            return subFolders;
        }

        /// <summary>Null when there is no subfolder of that name.</summary>
        public FolderInfo GetSubFolder(string name)
        {
            return subFolders.FirstOrDefault(f => f.DisplayName == name);
        }

        /// <summary>Throws when this folder already holds a subfolder of that name.</summary>
        public FolderInfo AddSubFolder(string name)
        {
            if (GetSubFolder(name) != null)
            {
                throw new InvalidOperationException("The folder '" + name + "' already exists.");
            }
            FolderInfo folder = new FolderInfo(storage, folderPath + name + "/", name);
            storage.AddFolder(folder.folderPath);
            subFolders.Add(folder);
            return folder;
        }

        public void AddMessage(MapiMessage message)
        {
            using (MemoryStream mime = new MemoryStream())
            {
                message.ToMailMessage(new MailConversionOptions()).Mime.WriteTo(mime);
                storage.AddItem(folderPath + (++itemCount) + ".eml", mime.ToArray());
            }
        }
    }
}
