/*
 * Two string helpers. One checks an email address with an IEmailValidator taken from the service
 * container. The other reads a text file embedded as a resource in the assembly that holds App.
 */
using System.IO;
using Jalralio.Common;
using System.Reflection;

namespace EvteVan
{
    public static class StringExtensions
    {
        public static bool IsValidEmail(this string potentialEmail)
        {
            var validator = ServiceContainer.Resolve<IEmailValidator>();
            return validator.IsEmailValid(potentialEmail);
        }

        public static string GetFileContents(this string fileName)
        {
            Assembly assembly = typeof(App).GetTypeInfo().Assembly;
            // Builds the resource name from the module name without ".dll". For example, module
            // "Foo.dll" and file "a.txt" give "Foo.Resources.a.txt".
            var assemblyName = assembly.ManifestModule.Name.Replace(".dll", string.Empty);
            var stream = assembly.GetManifestResourceStream(assemblyName + ".Resources." + fileName);
            // A name with no matching resource returns null instead of throwing.
            if (stream == null)
                return null;

            string fContents;

            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(stream))
            {
                fContents = reader.ReadToEnd();
            }

            return fContents;
        }
    }
}
