// Stand-in for the framework's System.EnterpriseServices, of which the installer calls only
// Internal.Publish.GacInstall and GacRemove; Mono leaves both unimplemented. The GAC is the folder
// %SystemRoot%\assembly\GAC_MSIL\<name>\<version>__<token>.
using System.IO;
using System.Reflection;

namespace System.EnterpriseServices.Internal
{
    public class Publish
    {
        public void GacInstall(string AssemblyPath)
        {
            string folder = GacFolder(AssemblyPath);
            Directory.CreateDirectory(folder);
            File.Copy(AssemblyPath, Path.Combine(folder, Path.GetFileName(AssemblyPath)), true);
        }

        /// <summary>Throws TargetInvocationException when the assembly is not in the GAC.</summary>
        public void GacRemove(string AssemblyPath)
        {
            string folder = GacFolder(AssemblyPath);
            if (!Directory.Exists(folder))
            {
                throw new TargetInvocationException(new FileNotFoundException("Not in the GAC", AssemblyPath));
            }
            Directory.Delete(folder, true);
            string nameFolder = Path.GetDirectoryName(folder);
            if (Directory.GetFileSystemEntries(nameFolder).Length == 0)
            {
                Directory.Delete(nameFolder);
            }
        }

        private static string GacFolder(string assemblyPath)
        {
            AssemblyName name = AssemblyName.GetAssemblyName(assemblyPath);
            string token = BitConverter.ToString(name.GetPublicKeyToken() ?? new byte[0]).Replace("-", string.Empty).ToLowerInvariant();
            return Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "assembly", "GAC_MSIL", name.Name, name.Version + "__" + token);
        }
    }
}
