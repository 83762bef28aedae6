namespace QfmExternalCommunication.Properties
{
    /// <summary>
    /// The company file extensions and the status texts the host's answers are told apart by.
    /// </summary>
    public static class QBResource
    {
        public static string QbaExt { get { return ".QBA"; } }
        public static string QbbExt { get { return ".QBB"; } }
        public static string QbmExt { get { return ".QBM"; } }
        public static string QbwExt { get { return ".QBW"; } }
        public static string QbxExt { get { return ".QBX"; } }
        public static string QbyExt { get { return ".QBY"; } }
        public static string UpgradeSuccess { get { return "Success"; } }
    }
}
