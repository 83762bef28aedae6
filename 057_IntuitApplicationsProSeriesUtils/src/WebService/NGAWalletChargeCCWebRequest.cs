using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
  /// <summary>
  /// Implementation of NGAWalletChargeCCWebRequest
  /// </summary>
  public class NGAWalletChargeCCWebRequest : NGAChargeCCWebRequest
  {
    /// <summary>
    /// Logger object
    /// </summary>
    private static readonly ILogWrapper _Logger = new LogWrapper(typeof(NGAWalletChargeCCWebRequest).FullName);

    /// <summary>
    /// Constructor
    /// </summary>
    public NGAWalletChargeCCWebRequest()
    {
      // The base request type is used with the NGA adapter assigned here, so every charge from
      // this class goes through NGARequestAdapter.
      _requestAdapter = new NGARequestAdapter();
    }
  }
}
