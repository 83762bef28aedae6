/*
 * Abstracts the creation of an IHttpWebRequest from a URI string.
 */
namespace Intuit.Applications.ProSeries.Utils.HttpWeb.Interfaces
{
    public interface IHttpWebRequestFactory
    {
        IHttpWebRequest Create(string uri);
    }
}
