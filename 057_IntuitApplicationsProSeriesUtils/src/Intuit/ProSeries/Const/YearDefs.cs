/*
 * Compile-time tax-year constants, each year given as two- and four-digit strings and as unsigned
 * integers: current year 2021, two earlier years and three later ones.
 */
namespace Intuit.ProSeries.Const
{
    /// <summary>
    /// These are const, so their values are copied into calling assemblies when those assemblies
    /// compile; changing a year here means rebuilding every assembly that uses it.
    /// </summary>
    public class YearDefs
    {
        public const string ksCY_YY = "21";
        public const string ksCY_YYYY = "2021";
        public const uint kuiCY_YY = 21;
        public const uint kuiCY_YYYY = 2021;

        public const string ksPPY_YY = "19";
        public const string ksPPY_YYYY = "2019";
        public const uint kuiPPY_YY = 19;
        public const uint kuiPPY_YYYY = 2019;

        public const string ksPY_YY = "20";
        public const string ksPY_YYYY = "2020";
        public const uint kuiPY_YY = 20;
        public const uint kuiPY_YYYY = 2020;

        public const string ksNY_YY = "22";
        public const string ksNY_YYYY = "2022";
        public const uint kuiNY_YY = 22;
        public const uint kuiNY_YYYY = 2022;

        public const string ksNNY_YY = "23";
        public const string ksNNY_YYYY = "2023";
        public const uint kuiNNY_YY = 23;
        public const uint kuiNNY_YYYY = 2023;

        public const string ksNNNY_YY = "24";
        public const string ksNNNY_YYYY = "2024";
        public const uint kuiNNNY_YY = 24;
        public const uint kuiNNNY_YYYY = 2024;
    }
}
