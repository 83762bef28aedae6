using System;
using System.Collections.Generic;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Class for handling object creation, helps injection of customized logging
    /// </summary>
    public static class Factory
    {

        /// <summary>
        /// Map from type to it's creator function
        /// </summary>
        private static Dictionary<Type, Delegate> typeToCreator;

        /// <summary>
        /// Default logger
        /// </summary>
        private static ILogger defaultLogger;

        /// <summary>
        /// Default Uploader Config
        /// </summary>
        private static IUploaderConfig defaultUploaderConfig;

        /// <summary>
        /// UploaderDiagnostics Intstance
        /// </summary>
        private static IUploaderDiagnostics defaultUploaderDiagnostics;

        /// <summary>
        /// Default CFDataProvider
        /// </summary>
        private static ICFMetadataProvider defaultCFDataProvider;

        /// <summary>
        /// Initializes the <see cref="Factory"/> class.
        /// </summary>
        static Factory()
        {
            // The dictionary must exist before InitFactory runs, because InitFactory starts by
            // clearing it.
            typeToCreator = new Dictionary<Type, Delegate>();
            InitFactory();
        }

        /// <summary>
        /// Builds fresh default instances and then registers creators that return them. Any creator
        /// set from outside is dropped.
        /// </summary>
        private static void InitFactory()
        {
            // Resetting factory will clear creators registered by outside
            // builders to be initialized later
            typeToCreator.Clear();

            defaultLogger = new DebugLogger();
            defaultUploaderConfig = new UploaderConfig();
            defaultUploaderDiagnostics = new UploaderDiagnostics();
            defaultCFDataProvider = new CFMetadataProvider();

            // These creators read the static fields when they are called, so every GetInstance for
            // the same type returns the same shared object until the next Reset.
            SetCreator<ILogger>(GetLogger);
            SetCreator<IUploaderConfig>(DefaultUploaderConfig);
            SetCreator<IUploaderDiagnostics>(GetDefaultUploaderDiagnostics);
            SetCreator<ICFMetadataProvider>(DefaultCFDataProvider);
        }

        /// <summary>
        /// Resets this instance. Mainly used for test purposes
        /// </summary>
        public static void Reset()
        {
            // Instances obtained before a Reset stay alive, but GetInstance no longer returns
            // them.
            InitFactory();
        }

        /// <summary>
        /// Gets an instance of specific type
        /// </summary>
        /// <typeparam name="T">Type of instance</typeparam>
        /// <returns>Instance of type T</returns>
        public static T GetInstance<T>()
        {
            // A type with no registered creator makes the indexer throw KeyNotFoundException
            // instead of the message below.
            Func<T> createCallback = typeToCreator[typeof(T)] as Func<T>;
            if (createCallback == null)
            {
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof(T)));
            }
            
            T instance = createCallback();
            // A creator that returns null counts as a failure, so callers never receive null.
            if (instance == null)
            {
                throw new Exception(string.Format("Could not get an instance for type:{0}", typeof(T)));
            }

            return instance;
        }

        /// <summary>
        /// Sets the creator.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="creator">The creator.</param>
        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Registering the same type again replaces the earlier creator, so the last call wins.
            typeToCreator[typeof(T)] = creator;
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <returns></returns>
        private static ILogger GetLogger()
        {
            return defaultLogger;
        }

        /// <summary>
        /// Default UploaderCofig class creator 
        /// </summary>
        /// <returns>Default uploader config instance</returns>
        public static IUploaderConfig DefaultUploaderConfig()
        {
            return defaultUploaderConfig;
        }

        /// <summary>
        /// Default IUploaderDiagnostics instance
        /// </summary>
        /// <returns>IUploaderDiagnostics instance</returns>
        public static IUploaderDiagnostics GetDefaultUploaderDiagnostics()
        {
            return defaultUploaderDiagnostics;
        }

        /// <summary>
        /// Default CFDataProvider
        /// </summary>
        /// <returns>Default Company File Data Provider</returns>
        public static ICFMetadataProvider DefaultCFDataProvider()
        {
            return defaultCFDataProvider;
        }

        
    }
}
