/*
 * Carries the working folder and the text file path that FindPaths derives from the executable's
 * location.
 */
namespace Core {
    internal class ProgramPaths {
        internal string CurrentDirectory = default(string);

        internal string CurrentFilename = default(string);

        internal ProgramPaths(string currentDirectory, string currentFilename) {
            CurrentDirectory = currentDirectory;
            CurrentFilename = currentFilename;
        }

        ~ProgramPaths() {
        }
    }
}
