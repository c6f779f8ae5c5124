using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// One class, so that no two ErrorSenders run at once
public class ErrorSenderTests
{
    static int exitCode;

    // Starts ErrorSender as users do, in a new folder holding the log, on a copy of the sample sheet,
    // which change may alter first
    static string Run(string log, string spreadsheets = "spreadsheets", Action<string> change = null)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string sheet = Path.Combine(folder, "spreadsheets/DefenseData/ErrorLog.tsv");
        Directory.CreateDirectory(Path.GetDirectoryName(sheet));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "ErrorLog.tsv"), sheet);
        File.WriteAllText(Path.Combine(folder, "ErrorLog.txt"), log);
        change?.Invoke(sheet);
        ProcessStartInfo start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "ErrorSender")) { WorkingDirectory = folder };
        start.Environment["GDATA_SPREADSHEETS"] = Path.Combine(folder, spreadsheets);
        Process process = Process.Start(start);
        process.WaitForExit();
        exitCode = process.ExitCode;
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

    [Fact]
    public void KeepsLogWhenRowCannotBeWritten()
    {
        // A renamed worksheet ends the run as any failure locating the sheet does
        string folder = Run("first\n", change: sheet => File.Move(sheet, sheet.Replace("ErrorLog.tsv", "Errors.tsv")));
        Assert.Equal(0, exitCode);
        Assert.True(File.Exists(Path.Combine(folder, "ErrorLog.txt")));

        // A sheet with no row to take the column names from fails the insert
        folder = Run("first\n", change: sheet => File.WriteAllLines(sheet, File.ReadAllLines(sheet).Take(1)));
        Assert.True(File.Exists(Path.Combine(folder, "ErrorLog.txt")));
    }
}
