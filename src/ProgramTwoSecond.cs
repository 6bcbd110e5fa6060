using System.IO;

namespace Core {
    internal class ProgramTwoSecond {
        internal DirectoryInfo DirectoryInfo = default(DirectoryInfo);

        internal FileStream FileStream = default(FileStream);

        internal ProgramTwoSecond(DirectoryInfo directoryInfo, FileStream fileStream) {
            DirectoryInfo = directoryInfo;
            FileStream = fileStream;
        }

        ~ProgramTwoSecond() {
        }
    }
}
