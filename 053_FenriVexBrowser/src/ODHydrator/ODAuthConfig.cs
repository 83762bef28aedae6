using System;
using FenriVex.Browser.AuthUtils;

namespace FenriVex.Browser.ODHydrator
{
    // This class allows defining the AuthType in different ways and compare ODAuth with desired configurations
    internal sealed class ODAuthConfig
    {
        public ODAuthConfig(AuthType authType)
        {
            m_authType = authType;
        }

        /// <summary>
        /// Parsing is case-sensitive; null, empty or unknown text gives AuthType.NONE rather than
        /// an exception.
        /// </summary>
        public ODAuthConfig(string authType)
        {
            if (!Enum.TryParse<AuthType>(authType, out m_authType))
            {
                m_authType = AuthType.NONE;
            }
        }

        public AuthType getAuthType()
        {
            return m_authType;
        }

        /// <summary>
        /// Default HydratorType for the source to target <see cref="ODAuthConfig.m_authType"/>
        /// </summary>

        public HydratorType getDefaultHydratorTypeForAuth()
        {
            // Only QBDT_OII and PAYMENTS_OII map to a FULL hydrator; every other auth type, NONE
            // included, gives HydratorType.NONE.
            switch (m_authType)
            {
                case AuthType.QBDT_OII:
                    return HydratorType.QBDT_OII_FULL;
                case AuthType.PAYMENTS_OII:
                    return HydratorType.PAYMENTS_OII_FULL;
            }
            return HydratorType.NONE;
        }

        public bool isNoneAuth()
        {
            return m_authType == AuthType.NONE;
        }

        /// <summary>
        /// Exact equality only; NONE is compatible only with NONE.
        /// </summary>
        public bool isCompatible(AuthType authype)
        {
            return m_authType == authype;
        }

        // private variables for the class.
        private AuthType m_authType = AuthType.NONE;
    }
}
