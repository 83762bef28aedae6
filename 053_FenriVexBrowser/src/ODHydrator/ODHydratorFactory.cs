/*
 * Declares the hydrator kinds (full, partial and notify, for desktop and payments sign-in) and the
 * internal strategy interface whose implementations prepare a control's configuration, hydrate a
 * target from a sender and authenticate a target.
 */
using FenriVex.Browser.AuthUtils;

namespace FenriVex.Browser.ODHydrator
{
    public enum HydratorType
    {
        NotSet,
        NONE,
        QBDT_OII_FULL,
        PAYMENTS_OII_FULL,
        QBDT_OII_PARTIAL,
        PAYMENTS_OII_PARTIAL,
        QBDT_OII_NOTIFY,
        PAYMENTS_OII_NOFIFY
    };

    internal interface IQBDTODHydratorStrategy
    {
        bool initializeHydratorConfigForControl(ref ODControlConfig controlConfig);
        bool doHydration(ODControlConfig senderControlConfig, ODControlConfig targetControlConfig);
        bool authenticateOD(ODControlConfig targetControlConfig);
    }

}
