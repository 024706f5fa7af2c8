namespace Security.Tests
{
    using System;
    using System.IO;
    using Xunit;

    public class LicenseGeneratorTests
    {
        private static Hosted Start(string commands)
        {
            return new Hosted(Path.Combine(AppContext.BaseDirectory, "LicenseGenerator.dll"), "http://localhost/ClientBin/LicenseGenerator.xap", commands);
        }

        [Fact]
        public void GenerateWithThePlaceholderKeyLeavesTheOutputEmpty()
        {
            // "show txtOutput" prints the box's text and a newline, so an output of only a newline
            // means the click cleared the "before" typed into it.
            Hosted run = Start("type txtAssemblyName TestControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null\n" +
                "type txtAuthorisedApp http://localhost/ClientBin/Shop.xap\ntype txtOutput before\nclick btnGenerate\nshow txtOutput\n");

            Assert.Equal(0, run.ExitCode);
            Assert.Equal(Environment.NewLine, run.Output);
            Assert.Equal(string.Empty, run.Page);
        }

        [Fact]
        public void SaveWritesTheOutputToTheChosenFileAndCancelWritesNothing()
        {
            string saved = Path.GetTempFileName();
            // The line after the first "click btnSave" is the path that the save dialog stub
            // reads; the empty line after the second click cancels that save.
            Hosted run = Start("type txtOutput <License />\nclick btnSave\n" + saved + "\ntype txtOutput other\nclick btnSave\n\n");
            string text = File.ReadAllText(saved);
            File.Delete(saved);

            Assert.Equal(0, run.ExitCode);
            Assert.Equal("<License />", text);
            // Only the dialog's two prompts: no message box from a write after the cancel.
            string prompt = "Save as (License File|*.lic):" + Environment.NewLine;
            // Each prompt shows the dialog's Filter, so the application must set it to "License
            // File|*.lic".
            Assert.Equal(prompt + prompt, run.Output);
        }

        [Fact]
        public void AnUnhandledErrorIsReportedToThePageAndTheApplicationGoesOn()
        {
            Hosted run = Start("click btnMissing\ntype txtOutput still running\nshow txtOutput\n");

            Assert.Equal(0, run.ExitCode);
            // Find throws for the missing button; exit code 0 means the application's
            // UnhandledException handler marked it handled, and this text is its report, written
            // to standard error by Eval.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application No Button named btnMissing", run.Page);
            Assert.Equal("still running" + Environment.NewLine, run.Output);
        }
    }
}
