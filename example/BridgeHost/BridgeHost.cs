// The native host's part for the C++/CLI bridges (006, 040, 066), which it calls through their exports:
//   mono BridgeHost.exe <assembly> <function> [args...]
// loads the bridge (a path, or a name beside this program), finds the internal static function of its Module1 with
// that many parameters and calls it, each argument turned into its parameter's type:
//   C string (sbyte*) -> the text from Marshal.StringToHGlobalAnsi, a wide one (char*) from StringToHGlobalUni;
//   HWND__*           -> the window handle given as a number;
//   any pointer       -> none for a null pointer (also 0 for a native object the function does not use);
//   number, bool, IntPtr, enum, string -> the value.
// It prints what comes back (a returned C string as its text, a handle or pointer as its number, none for null) and
// then the value of each ref parameter as name=value.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

static class BridgeHost
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: mono BridgeHost.exe <assembly> <function> [args...]");
            return 2;
        }
        Assembly bridge = File.Exists(args[0]) ? Assembly.LoadFrom(Path.GetFullPath(args[0])) : Assembly.Load(args[0]);
        Type module = bridge.GetType("Module1") ?? LoadableTypes(bridge).First(t => t.Name == "Module1");
        string[] given = args.Skip(2).ToArray();
        MethodInfo[] named = module.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.Name == args[1]).ToArray();
        MethodInfo function = named.FirstOrDefault(m => m.GetParameters().Length == given.Length);
        if (function == null)
        {
            Console.Error.WriteLine(named.Length == 0 ? "Module1 has no function " + args[1] : "arguments: "
                + string.Join(" | ", named.Select(m => string.Join(", ", m.GetParameters().Select(p => p.ParameterType + " " + p.Name)))));
            return 2;
        }
        ParameterInfo[] parameters = function.GetParameters();
        object[] values = new object[given.Length];
        for (int i = 0; i < given.Length; i++)
        {
            values[i] = ToParameter(given[i], parameters[i].ParameterType);
        }
        object result;
        try
        {
            result = function.Invoke(null, values);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
            return 1;
        }
        if (function.ReturnType != typeof(void))
        {
            Console.WriteLine(FromResult(result, function.ReturnType));
        }
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].ParameterType.IsByRef)
            {
                Console.WriteLine(parameters[i].Name + "=" + FromResult(values[i], parameters[i].ParameterType.GetElementType()));
            }
        }
        return 0;
    }

    static object ToParameter(string text, Type type)
    {
        if (type.IsByRef)
        {
            type = type.GetElementType();
        }
        if (type.IsPointer)
        {
            Type target = type.GetElementType();
            if (text == "none")
            {
                return IntPtr.Zero;
            }
            if (target == typeof(sbyte))
            {
                return Marshal.StringToHGlobalAnsi(text);
            }
            if (target == typeof(char))
            {
                return Marshal.StringToHGlobalUni(text);
            }
            long address = long.Parse(text, CultureInfo.InvariantCulture);
            if (address != 0 && target.Name != "HWND__")
            {
                throw new ArgumentException("a " + type + " can only be none or 0 here, not " + text);
            }
            return new IntPtr(address);
        }
        if (type == typeof(IntPtr))
        {
            return new IntPtr(long.Parse(text, CultureInfo.InvariantCulture));
        }
        if (type == typeof(bool))
        {
            return text == "1" || (text != "0" && bool.Parse(text));
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static unsafe string FromResult(object result, Type type)
    {
        if (!type.IsPointer)
        {
            return Convert.ToString(result, CultureInfo.InvariantCulture);
        }
        void* p = result is Pointer ? Pointer.Unbox(result) : ((IntPtr)result).ToPointer();
        if (p == null)
        {
            return "none";
        }
        if (type.GetElementType() == typeof(sbyte))
        {
            return new string((sbyte*)p);
        }
        if (type.GetElementType() == typeof(char))
        {
            return new string((char*)p);
        }
        return ((long)p).ToString(CultureInfo.InvariantCulture);
    }

    static Type[] LoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(t => t != null).ToArray();
        }
    }
}
