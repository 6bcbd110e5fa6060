/*
 * Bundles the paths and files into one value that each setup step passes on.
 */
namespace Core {
    internal struct ProgramStructure {
        internal ProgramPaths ProgramPaths;

        internal ProgramFiles ProgramFiles;
    }
}
