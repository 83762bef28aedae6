/*
 * Chooses the hydration strategy for a message type and wraps it in a QBDTODHydrationProvider;
 * each provider gets its own strategy, built from the same raw message text and logger.
 */
namespace FenriVex.Browser.ODHydrator
{
    sealed class QBDTODHydrationProviderFactory
    {
        static public IQBDTODHydrationProvider getODHydrationProvider(MessageType messageType, string message, QBBrowserLogger qbBrowserLogger)
        {
           IQBDTODHydrationProvider odHydrationProvider = null;
           switch (messageType)
            {
                case MessageType.HYDRATE_ALL:
                case MessageType.HYDRATE_ONE:
                case MessageType.HYDRATE_ALL_BUT_SENDER:
                case MessageType.HYDRATE_ONE_WITHPROVIDEDURL:
                    {
                        // The four hydrate types share the plain strategy, whose authenticateOD
                        // always returns false.
                        odHydrationProvider = new QBDTODHydrationProvider(messageType, new QBDTODHydratorStrategy(message, messageType, qbBrowserLogger), qbBrowserLogger);
                        break;
                    }
                case MessageType.LOGIN_AND_HYDRATE:
                    {
                        // Only LOGIN_AND_HYDRATE gets the login strategy, which adds OD
                        // authentication.
                        odHydrationProvider = new QBDTODHydrationProvider(messageType, new QBDTODLoginHydratorStrategy(message, messageType, qbBrowserLogger), qbBrowserLogger);
                        break;
                    }
                default:
                    {
                        // Unlisted types yield null, so callers must check before use.
                        odHydrationProvider = null;
                        break;
                    }
            }
            return odHydrationProvider;
        }
    }
}
