using System;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

using P = System.IO.Path;
using D = System.IO.Directory;
using F = System.IO.File;
namespace Caldetix.Studio.Tml
{
    #region NavigationHelper
    /// <summary>
    /// Helper class for some common code for Pages and Modules.
    /// </summary>
    public class NavigationHelper
    {
        /// <summary>
        /// Encodes the name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string EncodeName(string name)
        {
            // Replace any illegal file name characters from the name with a blank
            string invalids = new string(P.GetInvalidFileNameChars());
            // Example: "Main Menu" becomes "main_menu". Lowercasing and the space swap happen
            // before control and invalid file-name characters are stripped.
            name = name.ToLower().Replace(" ", "_");
            string pattern = string.Format("[\\x00-\\x1F{0}]", invalids);
            name = Regex.Replace(name, pattern, "");

            // Characters that cannot form an XML name are escaped, e.g. "1st" becomes "_x0031_st".
            return XmlConvert.EncodeName(name);
        }

        /// <summary>
        /// Opens or creates the file in the editor.
        /// </summary>
        /// <param name="isp">The service provider.</param>
        /// <param name="project">The project.</param>
        /// <param name="path">The path.</param>
        /// <param name="file">The file.</param>
        public static void GotoFile(IServiceProvider isp, Project project, string path, string file)
        {
            // see if we can find it, if not create it
            if (!D.Exists(path))
            {
                D.CreateDirectory(path);
            }

            string spath = P.Combine(path, file);
            if (!F.Exists(spath))
            {
                // An empty file is created so the editor has something to open.
                using (StreamWriter sw = F.CreateText(spath))
                {
                    sw.Close();
                }
                // Failing to add the file to the project is ignored; the file is still opened.
                try
                {
                    project.ProjectItems.AddFromFile(spath);
                }
                catch
                {
                    // don't care
                }
            }
            // Open it
            VsShellUtilities.OpenDocument(isp, spath);
        }
    }
    #endregion
}
