/*
 * Acts as a type-keyed service locator for the proxy. Each type maps to a Func that builds or
 * returns an instance, and GetInstance<T> looks up that Func and runs it. Some creators build a
 * new object on every call. The proxy service, the instance-state manager, the writeback store and
 * the message handler are created lazily once, then cached in static fields behind one shared
 * mutex. Tests change behaviour by calling SetCreator before the code under test resolves a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.CynoRen.SyncManagerProxy.ProxyService;
using Intuit.CynoRen.SyncManagerProxy.Common.Interfaces;
using Intuit.CynoRen.SyncManagerProxy.AuthManagement;
using Intuit.CynoRen.SyncManagerProxy.RequestProcessor;
using Intuit.CynoRen.SyncManagerProxy.ServiceClient;
using Intuit.CynoRen.QBBridge;
using Intuit.CynoRen.SyncManagerProxy.Common;
using Intuit.CynoRen.SyncManagerProxy.NotifyQB;
using System.Threading;

namespace Intuit.CynoRen.SyncManagerProxy
{
    internal static class Factory
    {
        /// <summary>
        /// One mutex guards every lazy singleton below. A Mutex is owned by the thread that took
        /// it, so each WaitOne is paired with a ReleaseMutex in a finally, and the same thread may
        /// take it again without blocking.
        /// </summary>
        static Mutex createMutex = new Mutex();
        /// <summary>
        /// Cached singletons, null until their creator first runs.
        /// </summary>
        static MessageHandler messageHandler = null;
        static SyncManagerProxyService smProxyServiceControl = null;
        static QBInstanceStateManager instanceStateManager = null;
        private static IWritebackPayloadStore writebackPayloadStore = null;

        /// <summary>
        /// Static field initializers run before this body, including typeToCreator and all the
        /// creator delegates. That is why InitFactory can register them even though the dictionary
        /// is declared further down.
        /// </summary>
        static Factory()
        {
            InitFactory();
        }

        private static void InitFactory()
        {
            messageHandler = null;
            smProxyServiceControl = null;
            instanceStateManager = null;

            // Each registration overwrites any creator a test set earlier, so Reset restores the
            // default wiring.
            SetCreator<IQBCredentialProvider>(CreateQBCredentialProvider);
            SetCreator<IQBSDKRequestProcessor>(GetRequestProcessor);
            SetCreator<IQBInstanceState>(CreateQBInstanceState);
            SetCreator<QBInstanceStateManager>(CreateQBInstanceStateManager);
            SetCreator<ISMServiceMessageSink>(CreateSMServiceMessageSink);
            SetCreator<SyncManagerStateMonitor>(CreateSyncManagerStateMonitor);
            SetCreator<ISyncManagerProxyControl>(CreateSyncManagerProxyControl);
            SetCreator<ILogger>(CreateLogger);
            SetCreator<ISyncInteractionNativeMethods>(CreateQBNativeMethodsCalled);
            SetCreator<IWritebackPayloadStore>(GetWritebackPayloadStore);
            SetCreator<ICredentialStore>(CreateCredentialStore);
        }

        /// <summary>
        /// For Testing only!
        /// </summary>
        internal static void Reset()
        {
            InitFactory();
        }

        static Func<ISyncManagerProxyControl> CreateSyncManagerProxyControl = () =>
        {
            // Double-checked lock, repeated for each cached singleton. The unlocked test skips the
            // mutex once the object exists. The second test, inside the lock, stops two threads
            // that both saw null from each building an object.
            if (smProxyServiceControl == null)
            {
                try
                {
                    createMutex.WaitOne();
                    if (smProxyServiceControl == null)
                    {
                        smProxyServiceControl = new SyncManagerProxyService();
                    }
                }
                finally
                {
                    createMutex.ReleaseMutex();
                }
            }
            return smProxyServiceControl;
        };

        static Func<SyncManagerStateMonitor> CreateSyncManagerStateMonitor = () =>
            {
                return new SyncManagerStateMonitor();
            };
        static Func<ISMServiceMessageSink> CreateSMServiceMessageSink = () =>
            {
                return new SMServiceMessageSink();
            };
        static Func<ISyncInteractionNativeMethods> CreateQBNativeMethodsCalled = () =>
            {
                return new SMQBInteractionNativeMethods();
            };
        static Func<IQBInstanceState> CreateQBInstanceState = () =>
            {
                // Resolving IQBInstanceState returns the same cached QBInstanceStateManager, so
                // both types share one object.
                return CreateQBInstanceStateManager();
            };

        static Func<QBInstanceStateManager> CreateQBInstanceStateManager = () =>
            {
                if (instanceStateManager == null)
                {
                    try
                    {
                        createMutex.WaitOne();
                        if (instanceStateManager == null)
                        {
                            // The manager gets a freshly built state monitor, but only the creator
                            // delegates for the proxy control and the message sink. These are the
                            // delegates registered at this moment, so a later SetCreator does not
                            // reach a manager that is already built.
                            instanceStateManager = new QBInstanceStateManager(GetInstance<SyncManagerStateMonitor>(),
                                GetCreator<ISyncManagerProxyControl>(), GetCreator<ISMServiceMessageSink>());
                        }
                    }
                    finally
                    {
                        createMutex.ReleaseMutex();
                    }
                }
                return instanceStateManager;
            };

        static Func<IQBCredentialProvider> CreateQBCredentialProvider = () =>
        {
            return new QBCredentialProvider();
        };

        static Func<ICredentialStore> CreateCredentialStore = () =>
        {
            return new CredentialStore();
        };

        static Func<IQBSDKRequestProcessor> GetRequestProcessor = () =>
        {
            return new QBSDK();
        };

        static Func<ILogger> CreateLogger = () =>
            {
                return QBBridgeSharedFactory.GetLogger();
            };

        static Func<IWritebackPayloadStore> GetWritebackPayloadStore = () =>
            {
                if(writebackPayloadStore == null)
                {
                    try
                    {
                        createMutex.WaitOne();
                        if (writebackPayloadStore == null)
                        {
                            writebackPayloadStore = new WritebackPayloadStore();
                        }
                    }
                    finally
                    {
                        createMutex.ReleaseMutex();
                    }
                }
                return writebackPayloadStore;
            };

        /// <summary>
        /// Map from Type to Delegate of Function that Returns Instance of the Type
        /// </summary>
        private static Dictionary<Type, Delegate> typeToCreator = new Dictionary<Type, Delegate>();
        
        /// <summary>
        /// Dynamically Creates an Instance of the Type Parameter
        /// </summary>
        public static T GetInstance<T>()
        {
            // For an unregistered type, the dictionary indexer throws KeyNotFoundException before
            // the checks below. The as-cast gives null only when the stored delegate is not a
            // Func<T>, which SetCreator<T> cannot store.
            object o = typeToCreator[typeof(T)];
            Func<T> f = o as Func<T>;
            if (f == null)
            {
                throw new Exception(String.Format("Could not get a creator for type:{0}", typeof(T)));
            }
            // A creator that returns null is reported as an error instead of being passed back, so
            // callers never receive null.
            T retVal = f();
            if (retVal == null)
            {
                throw new Exception(String.Format("Could not get an instance for type:{0}", typeof(T)));
            }
            return retVal;
        }

        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }
            // Indexer assignment replaces any existing creator for T instead of throwing on a
            // duplicate key.
            typeToCreator[typeof(T)] = creator;
        }

        /// <summary>
        /// MessageHandler is cached like the other singletons but has no entry in typeToCreator. It
        /// is reachable only through this method, and Reset clears it.
        /// </summary>
        public static MessageHandler GetMessageHandler()
        {
            if (messageHandler == null)
            {
                try
                {
                    createMutex.WaitOne();
                    if (messageHandler == null)
                    {
                        messageHandler = new MessageHandler();
                    }
                }
                finally
                {
                    createMutex.ReleaseMutex();
                }
            }
            return messageHandler;
        }

        private static Func<T> GetCreator<T>()
        {
            // Returns the delegate without running it, so the caller can create instances later.
            // The indexer throws for an unregistered type.
            return typeToCreator[typeof(T)] as Func<T>;
        }
    }
}
