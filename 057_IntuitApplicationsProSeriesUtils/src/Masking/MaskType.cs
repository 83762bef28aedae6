/*
 * Lists masking categories; eMaskAll comes first, so it is the enum's default zero value.
 */
namespace Intuit.Applications.ProSeries.Utils.Masking
{
    public enum MaskType
    {
        eMaskAll,
        eEFIN,
        eSSN,
        eEIN,
        eBankAcc,
        ePIN,
        ePTIN,
        eDriversLicense,
        eDateOfBirth,
        eStateID
    }
}
