// The BrareTro classes the features bridge (040) calls and 050 lacks: the pre-MFA screen, the EMV refund window, the
// level-3 consent message, and the SPA migration/eligibility task pieces (models, web request/response helpers, the
// native main-thread communicators, the REST call engines and the migrator). Declarations only so far; what their
// callers imply comes next.
using System.Windows;

namespace BrareTro
{
    public class BrareTroPreMFAScreen
    {
    }

    public class EmvRefund : Window
    {
    }

    public class L3ConsentMsg_Mgr
    {
    }

    public class EligibilityModel
    {
    }

    public class MigrationModel
    {
    }

    public class WebRequestFactory
    {
    }

    public class WebResponseGenerator
    {
    }

    public class EligibilityTaskNativeMainThreadCommunicator
    {
    }

    public class MigrationTaskNativeMainThreadCommunicator
    {
    }

    public class SPAEligbilityRestCallEngine
    {
    }

    public class SPAMigrationRestCallEngine
    {
    }

    public class SPAMigrator
    {
    }

    public class BrareTroOnboardingV2
    {
    }
}
