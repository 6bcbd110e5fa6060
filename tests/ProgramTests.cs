/*
 * Runs the built console program end to end and checks what it prints, what it leaves in its data
 * file and its exit code. The constructor clears the data folder before each test, and Run starts
 * the executable under the script utility so that it sees a terminal. Run then types the keys one
 * at a time and returns all output once the program exits. The stubs folder is put first on PATH,
 * so commands the program launches are looked up there before anywhere else.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using Xunit;

namespace Core {
    public class ProgramTests {
        internal static string Executable = Path.Combine(AppContext.BaseDirectory, "Program.exe");

        internal static string CurrentDirectory = Path.Combine(AppContext.BaseDirectory, "Program");

        internal static string CurrentFilename = Path.Combine(CurrentDirectory, "Program.txt");

        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts without the data
        /// folder.
        /// </summary>
        public ProgramTests() {
            if (Directory.Exists(CurrentDirectory)) {
                Directory.Delete(CurrentDirectory, true);
            }
        }

        // Starts Program.exe in a pseudo-terminal, as a user does, types the keys one by one and returns what it printed.
        internal static string Run(string keys, out int exitCode) {
            // script runs the program in a pseudo-terminal: -q suppresses its own messages, -e
            // passes on the child's exit code, and the typescript goes to /dev/null.
            ProcessStartInfo processStartInfo = new ProcessStartInfo("script", new string[] { "-qec", Executable, "/dev/null" });
            processStartInfo.RedirectStandardInput = true;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.Environment["TERM"] = "xterm";
            // This resolves to the stubs folder four levels above the test binaries.
            string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
            processStartInfo.Environment["PATH"] = stubs + Path.PathSeparator + processStartInfo.Environment["PATH"];
            using (Process process = Process.Start(processStartInfo)) {
                foreach (char key in keys) {
                    // Each key waits 200 ms, so the 13 keys of "errrrrrrrrrtq" take at least 2.6
                    // s.
                    Thread.Sleep(200);
                    process.StandardInput.Write(key);
                    process.StandardInput.Flush();
                }
                // Reading to the end before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                return output;
            }
        }

        internal static string Run(string keys) {
            int exitCode = default(int);
            return Run(keys, out exitCode);
        }

        [Fact]
        public void StartMakesTheDataFileAndDrawsTheMenuInYellowOnBlueAndKeepsAnExistingFile() {
            string output = Run("q");
            Assert.True(File.Exists(CurrentFilename));
            Assert.Contains("\u001b[44m", output);
            Assert.Contains("\u001b[33m", output);
            Assert.Contains("o: Press 'e' to play .", output);
            // The second run must leave these three bytes unchanged.
            File.WriteAllBytes(CurrentFilename, new byte[] { 1, 2, 3 });
            Run("q");
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(CurrentFilename));
        }

        [Fact]
        public void ValueKeysPlayAddOneMultiplyByTwoAndPowerBySelf() {
            Assert.Contains("Hello, you value is: 16", Run("errtyq"));
            Assert.Contains("Hello, you value is: 4", Run("rtyq"));
        }

        [Fact]
        public void AppendWritesTheValueAsFourBytes() {
            Run("ueruruq");
            // Trace: u appends 0, r makes 1, u appends 1, r makes 2, u appends 2. Each value is
            // four bytes, low byte first.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0 }, File.ReadAllBytes(CurrentFilename));
        }

        [Fact]
        public void FlushEmptiesTheFile() {
            Run("euuoq");
            Assert.Empty(File.ReadAllBytes(CurrentFilename));
        }

        [Fact]
        public void QuitEndsWithExitCodeZero() {
            int exitCode = default(int);
            Run("q", out exitCode);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void LogShowsTheNewestTenActionsNewestFirst() {
            string output = Run("errrrrrrrrrtq");
            // The output holds every redraw, so only the text after the last "Log: " is checked.
            string screen = output.Substring(output.LastIndexOf("Log: "));
            // The header line and blank lines are dropped. The run produces more than ten actions,
            // so the oldest ones fall out of the log.
            string[] log = screen.Split('\n').Skip(1).Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
            Assert.Equal(10, log.Length);
            Assert.Equal("value was multiplied by two", log[0]);
            Assert.Equal("value was incremented by one", log[9]);
        }

        [Fact]
        public void OpenExplorerListsTheDataFolder() {
            string output = Run("euiq");
            Assert.Contains("explorer was requested", output);
            Assert.Contains("Program.txt", output);
        }
    }
}
