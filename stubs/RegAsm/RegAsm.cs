// Stand-in for RegAsm.exe, the .NET Framework's COM registration tool, which Mono lacks.
// RegAsm "path" writes HKCR\<full type name>\CLSID = {Type.GUID} for each public, non-abstract
// class with a public parameterless constructor; RegAsm /u "path" deletes those keys. A file that
// is missing or is no assembly gives a message on stderr and a non-zero exit.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

static class RegAsm
{
    static int Main(string[] args)
    {
        bool unregister = args[0] == "/u";
        string path = args[args.Length - 1];
        // The assembly's own references load from its folder.
        AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
        {
            string candidate = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
        };
        try
        {
            foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
            {
                if (!type.IsClass || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                if (unregister)
                {
                    Registry.ClassesRoot.DeleteSubKeyTree(type.FullName, false);
                }
                else
                {
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(type.FullName + @"\CLSID"))
                    {
                        key.SetValue(string.Empty, type.GUID.ToString("B").ToUpperInvariant());
                    }
                }
            }
            Console.WriteLine(unregister ? "Types un-registered successfully" : "Types registered successfully");
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("RegAsm : error RA0000 : " + ex.Message);
            return 100;
        }
    }
}
