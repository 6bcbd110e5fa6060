namespace Core {
    internal class ProgramOneFirst {
        internal string CurrentDirectory = default(string);

        internal string CurrentFilename = default(string);

        internal ProgramOneFirst(string currentDirectory, string currentFilename) {
            CurrentDirectory = currentDirectory;
            CurrentFilename = currentFilename;
        }

        ~ProgramOneFirst() {
        }
    }
}
