// Stands in for the data transfer migration awareness screens (DTMAwareness) (namespace DTMAwareness): a plain stand-in
// for the product's screen/service assembly that the features bridge (040) drives. The awareness prompts are not
// here: each call is recorded in ScreenCalls.log; actions are passed on only between InitDTM and DestroyDTM and while
// the awareness is not switched off.
namespace DTMAwareness
{
    public class DTMInterface
    {
        private static readonly DTMInterface instance = new DTMInterface();

        private bool initialized;
        private bool switchedOff;

        public static DTMInterface Instance
        {
            get { return instance; }
        }

        public void InitDTM()
        {
            initialized = true;
            ScreenCalls.Record("DTMInterface.InitDTM");
        }

        public void DestroyDTM()
        {
            initialized = false;
            ScreenCalls.Record("DTMInterface.DestroyDTM");
        }

        /// <summary>A user action (form, action) the awareness may answer with a prompt.</summary>
        public void NotifyAction(int formId, int actionId)
        {
            if (initialized && !switchedOff)
            {
                ScreenCalls.Record("DTMInterface.NotifyAction", formId, actionId);
            }
        }

        public void SwitchOffDTM(bool state)
        {
            switchedOff = state;
            ScreenCalls.Record("DTMInterface.SwitchOffDTM", state);
        }
    }
}
