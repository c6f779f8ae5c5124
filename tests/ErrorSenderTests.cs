using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// One class, so that no two ErrorSenders run at once
public class ErrorSenderTests
{
    // Starts ErrorSender as users do, in a new folder holding the log, on a copy of the sample sheet
    static string Run(string log, string spreadsheets = "spreadsheets")
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, "spreadsheets/DefenseData"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "ErrorLog.tsv"), Path.Combine(folder, "spreadsheets/DefenseData/ErrorLog.tsv"));
        File.WriteAllText(Path.Combine(folder, "ErrorLog.txt"), log);
        ProcessStartInfo start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "ErrorSender")) { WorkingDirectory = folder };
        start.Environment["GDATA_SPREADSHEETS"] = Path.Combine(folder, spreadsheets);
        Process.Start(start).WaitForExit();
        return folder;
    }

    static string[][] Rows(string folder)
    {
        return File.ReadAllLines(Path.Combine(folder, "spreadsheets/DefenseData/ErrorLog.tsv")).Select(line => line.Split('\t')).ToArray();
    }

    [Fact]
    public void AppendsNonBlankLinesAndCountThenDeletesLog()
    {
        string folder = Run("first\n\nsecond\nthird\n");

        string[][] rows = Rows(folder);
        Assert.Equal(3, rows.Length);
        Assert.Equal(new[] { "first", "second", "third" }, rows[2].Take(3));
        Assert.All(rows[2].Skip(3).Take(39), cell => Assert.Equal("", cell));
        Assert.Equal("3", rows[2][42]);
        Assert.False(File.Exists(Path.Combine(folder, "ErrorLog.txt")));
    }

    [Fact]
    public void WritesFirst42LinesAndFullCount()
    {
        string[] lines = Enumerable.Range(1, 45).Select(i => "line " + i).ToArray();

        string[] row = Rows(Run(string.Join("\n", lines)))[2];

        Assert.Equal(lines.Take(42), row.Take(42));
        Assert.Equal("45", row[42]);
    }

    [Fact]
    public void KeepsLogWhenSpreadsheetsCannotBeRead()
    {
        string folder = Run("first\n", "missing");

        Assert.True(File.Exists(Path.Combine(folder, "ErrorLog.txt")));
        Assert.Equal(2, Rows(folder).Length);
    }
}
