/*
 * Runs a console menu that edits a nullable integer, keeps a short on-screen log, and writes to a
 * text file in a folder next to the executable. Main calls ForgeProgramStructure, which passes a
 * ProgramStructure value through FindPaths, CreateFiles and ShowMenu in that order. Each step
 * returns an updated copy, and the later steps read the paths the first step stored. The static
 * Value and Builder fields hold the number and the log across menu passes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Core {
    internal class Program {
        /// <summary>
        /// Starts as null, which the menu line prints as an empty value; every arithmetic key
        /// treats null as zero.
        /// </summary>
        internal static int? Value = default(int?);

        /// <summary>
        /// Action log with the newest entry first; ShowMenu creates it and trims it so it holds at
        /// most ten entries.
        /// </summary>
        internal static StringBuilder Builder = default(StringBuilder);

        internal static string[] ArgumentArray = default(string[]);

        internal static ProgramStructure ForgeProgramStructure() {
            ProgramStructure programStructure = default(ProgramStructure);
            // Because ProgramStructure is a struct, each step's result must be reassigned, or the
            // paths and files set by a step would be lost before the next step reads them.
            programStructure = FindPaths(programStructure);
            programStructure = CreateFiles(programStructure);
            programStructure = ShowMenu(programStructure);
            return programStructure;
        }

        /// <summary>
        /// Derives the folder and file from the running executable. For a program at dir/App.exe,
        /// the folder is dir/App and the file is dir/App/App.txt.
        /// </summary>
        internal static ProgramStructure FindPaths(ProgramStructure programStructure) {
            string mainModuleFilename = Process.GetCurrentProcess().MainModule.FileName;
            string parentDirectory = Directory.GetParent(mainModuleFilename).FullName;
            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(mainModuleFilename);
            string currentDirectory = Path.Combine(parentDirectory, filenameWithoutExtension);
            string currentFilename = Path.Combine(currentDirectory, filenameWithoutExtension);
            currentFilename = Path.ChangeExtension(currentFilename, "txt");
            programStructure.ProgramPaths = new ProgramPaths(currentDirectory, currentFilename);
            return programStructure;
        }

        internal static ProgramStructure CreateFiles(ProgramStructure programStructure) {
            string currentDirectory = programStructure.ProgramPaths.CurrentDirectory;
            string currentFilename = programStructure.ProgramPaths.CurrentFilename;
            DirectoryInfo directoryInfo = default(DirectoryInfo);
            // Makes sure the folder and the file both exist, so the 'u' and 'o' keys can open the
            // file later; an existing file is only opened, so its contents are kept.
            if (!Directory.Exists(currentDirectory)) {
                directoryInfo = Directory.CreateDirectory(currentDirectory);
            } else {
                directoryInfo = new DirectoryInfo(currentDirectory);
            }
            FileStream fileStream = default(FileStream);
            if (!File.Exists(currentFilename)) {
                fileStream = File.Create(currentFilename);
            } else {
                fileStream = File.Open(currentFilename, FileMode.Open);
            }
            // The stream is closed here, before ProgramFiles receives it; the menu opens the file
            // again for each file action.
            fileStream.Close();
            fileStream.Dispose();
            programStructure.ProgramFiles = new ProgramFiles(directoryInfo, fileStream);
            return programStructure;
        }

        internal static ProgramStructure ShowMenu(ProgramStructure programStructure) {
            Console.BackgroundColor = ConsoleColor.Blue;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.CursorVisible = false;
            // The log starts empty on each call; Q is the only key that leaves the loop.
            Builder = new StringBuilder();
            while (true) {
                Console.Clear();
                string stringToWrite = string.Join("\n", new string[]{
                    string.Empty,
                    string.Empty + '\t' + string.Format("Hello, you value is: {0}", Value),
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'e' to play .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'r' to add one .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 't' to multiply by two .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'y' to power by self .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'u' to append to file .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'i' to open explorer .",
                    string.Empty,
                    string.Empty + '\t'+ "o: Press 'o' to flush the file .",
                    string.Empty,
                    string.Empty + '\t' +"Log: ",
                    string.Empty,
                    string.Empty + Builder?.ToString()
                });
                Console.Out.Write(stringToWrite);
                // Passing true keeps the pressed key from being echoed into the redrawn screen.
                ConsoleKeyInfo consoleKeyInfo = Console.ReadKey(true);
                if (consoleKeyInfo.Key == ConsoleKey.Q) {
                    break;
                }

                if (consoleKeyInfo.Key == ConsoleKey.E) {
                    Value = 0;
                    Builder.Insert(0, '\t' + "value was set to zero" + Console.Out.NewLine);
                }

                if (consoleKeyInfo.Key == ConsoleKey.R) {
                    // Null counts as zero here and in the next two branches, so 'r' on a fresh
                    // start gives 1.
                    Value = (Value ?? 0) + 1;
                    Builder.Insert(0, '\t' + "value was incremented by one" + Console.Out.NewLine);
                }
                if (consoleKeyInfo.Key == ConsoleKey.T) {
                    Value = (Value ?? 0) * 2;
                    Builder.Insert(0, '\t' + "value was multiplied by two" + Console.Out.NewLine);
                }
                if (consoleKeyInfo.Key == ConsoleKey.Y) {
                    // Squares the value: 3 becomes 9, and 't' would then give 18.
                    Value = (Value ?? 0) * (Value ?? 0);
                    Builder.Insert(0, '\t' + "value was powered by self" + Console.Out.NewLine);
                }
                if (consoleKeyInfo.Key == ConsoleKey.U) {
                    string currentFilename = programStructure.ProgramPaths.CurrentFilename;
                    // OpenWrite does not truncate the file, so seeking to the end makes each press
                    // append after earlier writes.
                    using (FileStream fileStream = File.OpenWrite(currentFilename)) {
                        fileStream.Seek(0, SeekOrigin.End);
                        using (MemoryStream memoryStream = new MemoryStream(4)) {
                            byte[] bytes;
                            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream)) {
                                // BinaryWriter writes an int as four little-endian bytes, so each
                                // press adds four raw bytes rather than text, and null is written
                                // as 0.
                                binaryWriter.Write(Value ?? 0);
                                binaryWriter.Close();
                                binaryWriter.Dispose();
                            }
                            bytes = memoryStream.ToArray();
                            fileStream.Write(bytes, 0, bytes.Length);
                            fileStream.Flush();
                            memoryStream.Close();
                            memoryStream.Dispose();
                        }
                        fileStream.Close();
                        fileStream.Dispose();
                    }

                    Builder.Insert(0, '\t' + "value was written to file" + Console.Out.NewLine);
                }
                if (consoleKeyInfo.Key == ConsoleKey.I) {
                    string currentDirectory = programStructure.ProgramPaths.CurrentDirectory;
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(arguments: currentDirectory, fileName: "explorer");
                    Process processStart = new Process();
                    processStart.StartInfo = processStartInfo;
                    using (processStart) {
                        // Calls Start again until it reports that a process was started; the
                        // explorer process is then released without waiting for it.
                        while (!processStart.Start()) {

                        }
                        processStart.Close();
                        processStart.Dispose();
                    }
                    Builder.Insert(0, '\t' + "explorer was requested" + Console.Out.NewLine);
                }
                if (consoleKeyInfo.Key == ConsoleKey.O) {
                    string currentFilename = programStructure.ProgramPaths.CurrentFilename;
                    // FileMode.Open needs the file to exist, which CreateFiles ensured;
                    // SetLength(0) then empties it.
                    using (FileStream fileStream = File.Open(currentFilename, FileMode.Open)) {
                        fileStream.SetLength(0);
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                    Builder.Insert(0, '\t' + "file was flushed" + Console.Out.NewLine);
                }
                // Limits the log to ten entries. Each entry ends with a newline, so ten entries
                // split into eleven parts with an empty last part. The first trim drops only that
                // empty tail; after that, each new entry makes eleven parts again, and the oldest
                // entry is dropped. With "\r\n" newlines, the "\r" stays in the parts and is
                // rejoined unchanged.
                string[] logArray = Builder.ToString().Split(new string[] { "\n" }, StringSplitOptions.None);
                if (logArray.Length == 11) {
                    int lastIndex = logArray.Length - 1;
                    string[] logShort = new string[lastIndex];
                    Array.Copy(logArray, logShort, lastIndex);
                    string logFixed = string.Join("\n", logShort);
                    Builder = new StringBuilder(logFixed);
                }
            }
            return programStructure;
        }

        internal static void Main(params string[] args) {
            // Stores the arguments, then builds the program and runs it; returning from the menu
            // ends the program.
            ArgumentArray = args;
            ForgeProgramStructure();
        }
    }
}
