/*
 * Carries the inputs for a self-help host: a questions URL, a search text, a screen name and an
 * identifier that Context reads and writes under a second name. All four start as empty strings.
 */
namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    public class SelfHelpHostInitInfo
    {
        public SelfHelpHostInitInfo()
        {
            QuestionsUrl = "";
            HapId = "";
            SearchText = "";
            ScreenName = "";
        }

        public string QuestionsUrl { get; set; }

        public string HapId { get; set; }

        public string Context
        {
            get { return this.HapId;  }
            set { this.HapId = value; }
        }

        public string SearchText { get; set; } 

        public string ScreenName { get; set; }
    }
}
