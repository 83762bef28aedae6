// Stand-in for LegacyWrapperClient.Client.WrapperProxyFactory: the real client loads the library named by
// [LegacyDllImport] in a helper process of the configured architecture and forwards each interface call
// to the export of the same name; Dispose ends the helper. Here the helper is an application domain of
// its own, the library is looked up beside the application, and its exports are the public static
// methods of its public types (the stand-ins for the product's 32-bit libraries are managed). Dispose
// unloads the domain, so the library's state goes with it.
using LegacyWrapper.Common.Attributes;
using LegacyWrapperClient.Configuration;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace LegacyWrapperClient.Client
{
    public static class WrapperProxyFactory<T> where T : class, IDisposable
    {
        public static T GetInstance(IWrapperConfig config)
        {
            var import = typeof(T).GetCustomAttribute<LegacyDllImportAttribute>();
            if (import == null)
                throw new ArgumentException(typeof(T).Name + " has no LegacyDllImport attribute.");

            return (T)new WrapperProxy(typeof(T), import.DllName, config).GetTransparentProxy();
        }

        private class WrapperProxy : RealProxy
        {
            private AppDomain _helper;
            private readonly LibraryHost _library;

            public WrapperProxy(Type type, string dllName, IWrapperConfig config) : base(type)
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                _helper = AppDomain.CreateDomain(string.Format("LegacyWrapper {0} {1}", config.TargetArchitecture, dllName),
                    null, new AppDomainSetup { ApplicationBase = baseDir });
                _library = (LibraryHost)_helper.CreateInstanceFromAndUnwrap(typeof(LibraryHost).Assembly.Location, typeof(LibraryHost).FullName);
                _library.Load(Path.Combine(baseDir, dllName));
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    if (call.MethodName == nameof(IDisposable.Dispose))
                    {
                        if (_helper != null)
                            AppDomain.Unload(_helper);
                        _helper = null;
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    }
                    if (_helper == null)
                        throw new ObjectDisposedException(call.MethodBase.DeclaringType.Name);

                    object result = _library.Call(call.MethodName, call.InArgs);
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }

    /// <summary>
    /// Lives in the helper domain: holds the loaded library and calls its exports.
    /// </summary>
    public class LibraryHost : MarshalByRefObject
    {
        private Assembly _library;

        public void Load(string path)
        {
            _library = Assembly.LoadFrom(path);
        }

        public object Call(string export, object[] args)
        {
            MethodInfo method = _library.GetExportedTypes()
                .Select(t => t.GetMethod(export, BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m != null);
            if (method == null)
                throw new EntryPointNotFoundException(string.Format("{0} has no export {1}.", Path.GetFileName(_library.Location), export));

            try
            {
                return method.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
