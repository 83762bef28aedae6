/*
 * String constants naming the authenticate and add-record API calls.
 */
namespace HomePageInsights.Model
{
    public static class Apis
    {
        // Authenticate
        public const string Authenticate = "API_Authenticate";

        public const string AddRecord = "API_AddRecord";
    }
}
