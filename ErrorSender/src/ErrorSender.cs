/*
 * Reads the local error log, uploads its non-empty lines as one new row of a Google spreadsheet
 * worksheet, and deletes the log once the insert returns. GDataReporter has to be driven in a
 * fixed order: Login, ReadAllSpreadsheets, ReadAllWorksheets, SetTargetWorksheet and then
 * InsertRow, because each step reads the feed or worksheet stored by the step before it. Program
 * exits early if another ErrorSender process is running or the log file is absent.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Google.GData.Client;
using Google.GData.Spreadsheets;


namespace ErrorSender
{
    class GDataReporter
    {
        SpreadsheetsService service =
        new SpreadsheetsService("RowWriter");

        private SpreadsheetFeed spreadsheetFeed;
        /// <summary>
        /// Static, so it is shared by every instance. ReadAllWorksheets appends to it and
        /// SetTargetWorksheet searches it in insertion order, so the first worksheet with a
        /// matching title wins.
        /// </summary>
        private static ArrayList allWorksheets = new ArrayList();
        private WorksheetEntry targetWorksheet;

        public void Login(string id, string password)
        {
            service.setUserCredentials(id, password);
        }

        /// <summary>
        /// Needs Login first, and must run before ReadAllWorksheets, which iterates the stored
        /// feed.
        /// </summary>
        public void ReadAllSpreadsheets() //1番目
        {
            SpreadsheetQuery spreadsheetQuery =
            new SpreadsheetQuery();

            spreadsheetFeed =
            this.service.Query(spreadsheetQuery);          
        }

        /// <summary>
        /// Every spreadsheet whose title equals the argument contributes its worksheets. With no
        /// match the list gets nothing, and SetTargetWorksheet will then throw.
        /// </summary>
        public void ReadAllWorksheets(string title)  //2番目
        {
            foreach (SpreadsheetEntry se in spreadsheetFeed.Entries)
            {
                if (se.Title.Text == title)
                {
                    AtomLink alink =
                    se.Links.FindService("http://schemas.google.com/spreadsheets/2006#worksheetsfeed", null);

                    WorksheetQuery worksheetQuery =
                    new WorksheetQuery(alink.HRef.ToString());

                    WorksheetFeed worksheetFeed =
                    this.service.Query(worksheetQuery);


                    foreach (WorksheetEntry we in worksheetFeed.Entries)
                    {
                        allWorksheets.Add(we);
                    }
                }
            }
         }

       /// <summary>
       /// Throws when no title matches.
       /// </summary>
       public void SetTargetWorksheet(string title)
       {
           for (int i=0; i<allWorksheets.Count ; i++)
           {
               WorksheetEntry we = allWorksheets[i] as WorksheetEntry;
               if (we.Title.Text == title)
               {
                   targetWorksheet = we;
                   break;
               }
           }
           if (targetWorksheet == null)
           {
               throw new InvalidOperationException("No worksheet " + title);
           }
       }

        /// <summary>
        /// Column names come from the first existing list row, so the worksheet needs at least one
        /// row and at least 43 columns, since index 42 is read.
        /// </summary>
        public void InsertRow(string[] values)
        {
            AtomLink alink =
                targetWorksheet.Links.FindService("http://schemas.google.com/spreadsheets/2006#listfeed", null);

            ListQuery listQuery =
            new ListQuery(alink.HRef.ToString());

            ListFeed listFeed =
            this.service.Query(listQuery);

            ListEntry firstRow =
            listFeed.Entries[0] as ListEntry;

            ListEntry newEntry = new ListEntry();
            // At most 42 lines go into columns 0–41. For example, 50 lines fill columns 0–41 and
            // the remaining 8 are only counted. 3 lines fill columns 0–2.
            for (int i = 0; i < values.Length && i < 42; i++)
            {
                ListEntry.Custom value = new ListEntry.Custom();
                value.LocalName = firstRow.Elements[i].LocalName;
                value.Value = values[i];

                newEntry.Elements.Add(value);
            }


            // Column 42 holds the full line count, which is 50 or 3 in the examples above, even
            // when lines were cut off.
            ListEntry.Custom lineCount = new ListEntry.Custom();
            lineCount.LocalName = firstRow.Elements[42].LocalName;
            lineCount.Value = values.Length.ToString();
            newEntry.Elements.Add(lineCount);

            listFeed.Insert(newEntry);
        }
    }

    class Program
    {


        static void Main(string[] args)
        {
            if (IsAlreadyRunning())
            {
                return;
            }

            GDataReporter reporter = new GDataReporter();

            if (!File.Exists("ErrorLog.txt"))
            {
                return;
            }

            StreamReader sr = new StreamReader("ErrorLog.txt");

            if (sr != null)
            {
                List<string> values = new List<string>();
                // Login only stores credentials. Any authentication failure surfaces in the try
                // block below.
                reporter.Login("reporter@mail.example", "PASSWORD_PLACEHOLDER");
                try 
                {
                    reporter.ReadAllSpreadsheets(); 
                    reporter.ReadAllWorksheets("DefenseData");
                    reporter.SetTargetWorksheet("ErrorLog");
                }
                catch
                {

                    // Any lookup failure ends the run without reading or deleting the log, so its
                    // lines remain for the next run.
                    return;
                }

                while (sr.EndOfStream != true)
                {
                    string str = sr.ReadLine();
                    // Blank lines are dropped, so the count stored in column 42 excludes them.
                    if (str.Equals("") == false && str.Equals("\n") == false)
                    {
                        values.Add(str);
                    }
                }
                sr.Close();

                // The log is deleted only once the row is inserted, so an insert failure keeps its
                // lines.
                reporter.InsertRow(values.ToArray());

                File.Delete("ErrorLog.txt");
            }
        }

        /// <summary>
        /// Reports a running copy when more than one process named ErrorSender exists, this one
        /// included.
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (NotImplementedException)
            {
                System.Diagnostics.Process[] ps =
                    System.Diagnostics.Process.GetProcessesByName("ErrorSender");

                if (ps.Length > 1)
                {
                    return true;
                }

                return false;
            }
        }   
    }
}
