/*
 * Tests the ping program both as a separate process and through its static members stat,
 * getWebsite and log. Every test first calls Folder, which makes a fresh temporary folder, makes
 * it the current directory and writes pingThis.txt there. Because the tests and Program use
 * relative file names, Folder must run before any Program call. Results are read back from text
 * files and from the static fields website and doLog.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace internetStat.Tests
{
    // One class, so xunit runs these one after another: they change the current folder.
    public class ProgramTests
    {
        const string header = "ENTER A PREFERRED URL TO PING BELOW. EXCLUDE 'HTTP://' or 'HTTPS://'";

        static string Folder(string pingThis)
        {
            string dir = Directory.CreateTempSubdirectory("internetStat").FullName;
            // The current directory is shared by the whole test process, so each test's files land
            // in its own folder.
            Directory.SetCurrentDirectory(dir);
            File.WriteAllText("pingThis.txt", pingThis);
            return dir;
        }

        [Fact]
        public void StartMakesItsFilesAndLogsAConnectedCheck()
        {
            string dir = Folder(header + "\r\nlocalhost");
            // Runs the built assembly under dotnet in the prepared folder, with output redirected
            // so it can be read after the kill.
            var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location)
            {
                WorkingDirectory = dir,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                // Polls at most 300 times at 100 ms each, about 30 seconds, until log.txt holds a
                // LOGINFO entry. On timeout it falls through, and the assertions below fail.
                for (int i = 0; i < 300 && !(File.Exists("log.txt") && File.ReadAllText("log.txt").Contains(" LOGINFO: ")); i++)
                {
                    Thread.Sleep(100);
                }
                process.Kill(true);
                Assert.Contains("internetStat: CONNECTED | PING: ", process.StandardOutput.ReadToEnd());
            }
            // The test wrote only pingThis.txt, so doLog.txt and errors.txt here were created by
            // the program.
            Assert.Equal("yes", File.ReadAllText("doLog.txt"));
            Assert.Equal("", File.ReadAllText("errors.txt"));
            Assert.Contains(" LOGINFO: ", File.ReadAllText("log.txt"));
        }

        [Fact]
        public void ConnectedCheckLogsThePing()
        {
            Folder(header + "\r\nlocalhost");
            File.WriteAllText("doLog.txt", "yes");
            Program.stat();
            Assert.Matches(@"^\n LOGINFO: .+ : CONNECTED \| PING: \d+$", File.ReadAllText("log.txt"));
            Assert.False(File.Exists("errors.txt"));
        }

        [Fact]
        public void DisconnectedCheckLogsTheError()
        {
            // An empty pingThis.txt makes the check fail with an ArgumentNullException, recorded
            // in errors.txt.
            Folder("");
            File.WriteAllText("doLog.txt", "yes");
            Program.stat();
            Assert.Matches(@"^\n --LOGINFO: .+ : DISCONNECTED$", File.ReadAllText("log.txt"));
            Assert.StartsWith("\n ERRORINFO: System.ArgumentNullException", File.ReadAllText("errors.txt"));
        }

        [Theory]
        [InlineData(header, "google.com")]
        [InlineData(header + "\r\nlocalhost", "localhost")]
        [InlineData(header + "\nlocalhost\n", "localhost")]
        [InlineData(header + " localhost", "localhost")]
        [InlineData("localhost", "localhost")]
        public void GetWebsiteReadsTheHostAfterTheHeader(string pingThis, string expected)
        {
            Folder(pingThis);
            Program.getWebsite();
            Assert.Equal(expected, Program.website);
        }

        [Theory]
        [InlineData("YES", true)]
        [InlineData("no", false)]
        [InlineData("yes\n", false)]
        public void LogIsOnOnlyForYes(string contents, bool expected)
        {
            Folder(header);
            File.WriteAllText("doLog.txt", contents);
            Program.log();
            Assert.Equal(expected, Program.doLog);
        }
    }
}
