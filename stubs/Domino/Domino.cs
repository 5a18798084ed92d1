// Stand-in for the Lotus Notes client's COM interop (Interop.Domino). A database is an XML file
// (any extension, usually .nsf): <database><view name=".." calendar="true"><document>
// <item name=".."><text>..</text><datetime>..</datetime><number>..</number></item></document>
// </view></database>. Only the members the program calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    public class NotesSession
    {
        public void Initialize(string password)
        {
        }

        /// <summary>Null when the file is missing or is not a Notes database XML file.</summary>
        public NotesDatabase GetDatabase(string server, string path, bool createOnFail = true)
        {
            try
            {
                XElement root = XDocument.Load(path).Root;
                return root.Name == "database" ? new NotesDatabase(root) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class NotesSessionClass : NotesSession
    {
    }

    public class NotesDatabase
    {
        private readonly List<NotesView> views;

        internal NotesDatabase(XElement root)
        {
            views = root.Elements("view").Select(v => new NotesView(v)).ToList();
        }

        /// <summary>An object[] of the views in file order.</summary>
        public object Views
        {
            get { return views.Cast<object>().ToArray(); }
        }

        public NotesView GetView(string name)
        {
            return views.FirstOrDefault(v => v.Name == name);
        }
    }

    public class NotesView
    {
        private readonly List<NotesDocument> documents;

        internal NotesView(XElement view)
        {
            Name = (string)view.Attribute("name");
            IsCalendar = (string)view.Attribute("calendar") == "true";
            documents = view.Elements("document").Select(d => new NotesDocument(d)).ToList();
        }

        public string Name { get; private set; }
        public bool IsCalendar { get; private set; }
        public int EntryCount { get { return documents.Count; } }
        public NotesViewEntryCollection AllEntries { get { return new NotesViewEntryCollection(documents); } }

        public NotesDocument GetFirstDocument()
        {
            return documents.FirstOrDefault();
        }

        /// <summary>Null after the last document.</summary>
        public NotesDocument GetNextDocument(NotesDocument doc)
        {
            int i = documents.IndexOf(doc);
            return i >= 0 && i + 1 < documents.Count ? documents[i + 1] : null;
        }
    }

    public class NotesViewEntryCollection
    {
        private readonly List<NotesDocument> documents;

        internal NotesViewEntryCollection(List<NotesDocument> docs)
        {
            documents = docs;
        }

        public int Count { get { return documents.Count; } }

        /// <summary>1-based, as in Notes.</summary>
        public NotesViewEntry GetNthEntry(int n)
        {
            return n >= 1 && n <= documents.Count ? new NotesViewEntry(documents[n - 1]) : null;
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument doc)
        {
            Document = doc;
        }

        public NotesDocument Document { get; private set; }
    }

    public class NotesDocument
    {
        private readonly XElement element;

        internal NotesDocument(XElement doc)
        {
            element = doc;
        }

        private XElement Item(string name)
        {
            return element.Elements("item").FirstOrDefault(i => string.Equals((string)i.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The item's values (string, DateTime, double); { "" } for a missing item.</summary>
        public object[] GetItemValue(string name)
        {
            XElement item = Item(name);
            if (item == null)
            {
                return new object[] { "" };
            }
            return item.Elements().Select(Value).ToArray();
        }

        /// <summary>Null for a missing item.</summary>
        public NotesItem GetFirstItem(string name)
        {
            XElement item = Item(name);
            return item == null ? null : new NotesItem(item.Elements().Select(Value).ToArray());
        }

        private static object Value(XElement v)
        {
            switch (v.Name.LocalName)
            {
                case "datetime":
                    return DateTime.Parse(v.Value, CultureInfo.InvariantCulture);
                case "number":
                    return double.Parse(v.Value, CultureInfo.InvariantCulture);
                default:
                    return v.Value;
            }
        }
    }

    public class NotesItem
    {
        private readonly object[] values;

        internal NotesItem(object[] v)
        {
            values = v;
        }

        /// <summary>The values as text, joined with "; ".</summary>
        public string Text
        {
            get { return string.Join("; ", values.Select(v => v.ToString())); }
        }
    }
}
