using System.IO;
using System.Reflection;

namespace JalnoRio.MemoCamCE
{
    /// <summary>
    /// General Common functions are to be put here 
    /// </summary>
    public class MCCommon
    {
        /// <summary>
        /// Return the directory containing the currently under execution 
        /// file.
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationDirectory()
        {
            // Get Module path, there's a single module per assembly, so we use module[0]
            string filePath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            
            // Extract file path only
            FileInfo fileInfo = new FileInfo(filePath);

            // The output directory is the current application folder.
            return fileInfo.DirectoryName;
        }


        /// <summary>
        /// Return the main module path
        /// </summary>
        /// <returns></returns>
        public static string GetMainModulePath()
        {
            // Full path including file name, unlike GetApplicationDirectory which returns only its
            // folder.
            return Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
        }
    }
}
