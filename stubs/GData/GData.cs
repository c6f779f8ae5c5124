// Stand-in for Google's GData client library, which no registry here serves: only what
// ErrorSender calls. The spreadsheets live on this machine, in the folder that GDATA_SPREADSHEETS
// names: one folder per spreadsheet, one tab-separated file per worksheet, whose first line names
// the columns and each further line is a row of the list feed. Sign-in takes any user.
using System;
using System.Collections.Generic;
using System.IO;
using Google.GData.Client;

namespace Google.GData.Client
{
    public class AtomTextConstruct
    {
        public string Text;
    }

    public class AtomLink
    {
        public string Rel;
        // Where the linked feed lives
        public string HRef;
    }

    public class AtomLinkCollection : List<AtomLink>
    {
        /// <summary>
        /// In this stub the type argument is ignored and links match on rel alone, unlike the GData
        /// library, which also matches the link type when one is given.
        /// </summary>
        public AtomLink FindService(string rel, string type)
        {
            return Find(link => link.Rel == rel);
        }
    }

    public class AtomEntry
    {
        public AtomTextConstruct Title = new AtomTextConstruct();
        public AtomLinkCollection Links = new AtomLinkCollection();
    }

    public class FeedQuery(string uri)
    {
        public string Uri = uri;
    }
}

namespace Google.GData.Spreadsheets
{
    public class SpreadsheetEntry : AtomEntry { }

    public class WorksheetEntry : AtomEntry { }

    public class ListEntry : AtomEntry
    {
        public class Custom
        {
            public string LocalName;
            public string Value;
        }

        public List<Custom> Elements = new List<Custom>();
    }

    public class SpreadsheetFeed
    {
        public List<SpreadsheetEntry> Entries = new List<SpreadsheetEntry>();
    }

    public class WorksheetFeed
    {
        public List<WorksheetEntry> Entries = new List<WorksheetEntry>();
    }

    public class ListFeed(string path, string[] names)
    {
        public List<ListEntry> Entries = new List<ListEntry>();

        // Appends a row, each value in the column that its LocalName names
        public void Insert(ListEntry entry)
        {
            string[] cells = new string[names.Length];
            foreach (ListEntry.Custom element in entry.Elements)
            {
                cells[Array.IndexOf(names, element.LocalName)] = element.Value;
            }
            File.AppendAllText(path, string.Join("\t", cells) + "\n");
        }
    }

    /// <summary>
    /// Here the query URI comes from GDATA_SPREADSHEETS, not from the library's spreadsheets feed
    /// address.
    /// </summary>
    public class SpreadsheetQuery() : FeedQuery(Environment.GetEnvironmentVariable("GDATA_SPREADSHEETS")) { }

    public class WorksheetQuery(string uri) : FeedQuery(uri) { }

    public class ListQuery(string uri) : FeedQuery(uri) { }

    public class SpreadsheetsService(string applicationName)
    {
        /// <summary>
        /// The credentials are ignored in this stub, so any user signs in, unlike the GData
        /// library, which keeps them to authenticate its requests.
        /// </summary>
        public void setUserCredentials(string username, string password) { }

        public SpreadsheetFeed Query(SpreadsheetQuery query)
        {
            SpreadsheetFeed feed = new SpreadsheetFeed();
            foreach (string folder in Directory.GetDirectories(query.Uri))
            {
                feed.Entries.Add(Entry<SpreadsheetEntry>(Path.GetFileName(folder), folder, "worksheetsfeed"));
            }
            return feed;
        }

        public WorksheetFeed Query(WorksheetQuery query)
        {
            WorksheetFeed feed = new WorksheetFeed();
            foreach (string file in Directory.GetFiles(query.Uri, "*.tsv"))
            {
                feed.Entries.Add(Entry<WorksheetEntry>(Path.GetFileNameWithoutExtension(file), file, "listfeed"));
            }
            return feed;
        }

        public ListFeed Query(ListQuery query)
        {
            string[] lines = File.ReadAllLines(query.Uri);
            string[] names = lines[0].Split('\t');
            ListFeed feed = new ListFeed(query.Uri, names);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                ListEntry row = new ListEntry();
                for (int c = 0; c < names.Length; c++)
                {
                    row.Elements.Add(new ListEntry.Custom { LocalName = names[c], Value = c < cells.Length ? cells[c] : "" });
                }
                feed.Entries.Add(row);
            }
            return feed;
        }

        static T Entry<T>(string title, string href, string feed) where T : AtomEntry, new()
        {
            T entry = new T();
            entry.Title.Text = title;
            entry.Links.Add(new AtomLink { Rel = "http://schemas.google.com/spreadsheets/2006#" + feed, HRef = href });
            return entry;
        }
    }
}
