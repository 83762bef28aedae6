namespace Utilities
{
    /// <summary>
    /// The product's registration and support entitlement. Entitlement is confirmed by the product's registration
    /// service, which is not here: validation always answers not entitled (no key, no bypass).
    /// </summary>
    public class QBRegInfo
    {
        private readonly string m_exePath;

        public QBRegInfo(string exePath)
        {
            m_exePath = exePath;
        }

        public ValidationResult ValidateRegistration()
        {
            return new ValidationResult { IsValid = false, LicenseNo = "", Message = "" };
        }

        public class ValidationResult
        {
            public bool IsValid { get; set; }
            public string LicenseNo { get; set; } = "";
            public string Message { get; set; } = "";
        }
    }
}
