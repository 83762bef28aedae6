/*
 * Provides two certificate callbacks: one matching ICertificatePolicy and one matching the
 * RemoteCertificateValidationCallback signature. Both rebuild the server certificate's chain under
 * the same fixed policy: online revocation checks for every element except the root, a one-minute
 * timeout for URL retrieval, and no relaxed verification flags. Each callback returns true only
 * when that chain builds. Any exception is traced and yields false. Only the problem code or
 * policy errors decide whether a build is attempted at all.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    public class CertificateValidation : ICertificatePolicy
    {
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            bool isValid = false;
            try
            {
                TraceMessage.Debug("Entering CheckValidationResult()");

                X509Chain objX509Chain = new X509Chain();
                objX509Chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                objX509Chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                // This limits how long the chain build may spend fetching revocation data over the
                // network.
                objX509Chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                objX509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                // Any nonzero problem code reported by the framework rejects the certificate
                // without building a chain.
                if (certificateProblem == 0)
                {
                    // The cast requires an X509Certificate2 instance. A plain X509Certificate
                    // throws InvalidCastException, which the catch turns into a false result.
                    isValid = objX509Chain.Build((X509Certificate2)certificate);
                }
                TraceMessage.Debug(String.Format("Certificate valid: {0}. CertificateProblem: {1}", isValid.ToString(), certificateProblem));
            }
            catch (Exception ex)
            {
                TraceMessage.Debug("CertificateValidation::CheckValidationResult - Exception inside CheckValidationResult" + ex);
            }
            return isValid;
        }

        public bool ValidateCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            bool isValid = false;
            try
            {
                TraceMessage.Debug("Entering ValidateCertificate().");

                X509Chain objX509Chain = new X509Chain();
                objX509Chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                objX509Chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                objX509Chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                objX509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                // A missing certificate or a host name mismatch skips the chain build; other policy errors still get
                // a fresh chain check, whose result alone decides validity.
                if ((sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable | System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch)) == 0)
                {
                    isValid = objX509Chain.Build((X509Certificate2)certificate);
                }
                TraceMessage.Debug(String.Format("Certificate valid: {0}. CertificateProblem: {1}", isValid.ToString(), sslPolicyErrors.ToString()));
            }
            catch (Exception ex)
            {
                // This path logs the exception at error level, while CheckValidationResult logs
                // the same case at debug level.
                TraceMessage.Error("CertificateValidation::ValidateCertificate - Exception inside ValidateCertificate" + ex);
            }
            return isValid;
        }
    }
}
