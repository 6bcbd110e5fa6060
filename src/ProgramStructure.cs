namespace Core {
    internal struct ProgramStructure {
        internal ProgramOneFirst ProgramOneFirst;

        internal ProgramTwoSecond ProgramTwoSecond;
    }
}
