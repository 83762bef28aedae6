namespace QBFD
{
    /// <summary>The tool's run options (Controller's choice): file check, network test here, network test of a host.</summary>
    public static class ReqTest
    {
        public const int QFD = 1;
        public const int NDT_LOCAL = 2;
        public const int NDT_TEST = 3;
    }
}
