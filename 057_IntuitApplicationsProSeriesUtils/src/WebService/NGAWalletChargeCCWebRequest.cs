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
      // Wallet charges are converted by the charge adapter, like card charges.
      _requestAdapter = new NGAChargeCCRequestAdapter();
    }
  }
}
