/*
 * Holds the folder and the file stream that CreateFiles produced; the stream is already closed
 * when it is stored here.
 */
using System.IO;

namespace Core {
    internal class ProgramFiles {
        internal DirectoryInfo DirectoryInfo = default(DirectoryInfo);

        internal FileStream FileStream = default(FileStream);

        internal ProgramFiles(DirectoryInfo directoryInfo, FileStream fileStream) {
            DirectoryInfo = directoryInfo;
            FileStream = fileStream;
        }

        ~ProgramFiles() {
        }
    }
}
