using System;
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling;

using P = System.IO.Path;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// Helper class for determining a module for the source.
    /// </summary>
    public class ModuleHelper
    {
        /// <summary>
        /// Checks the module exits.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static bool CheckModuleExits(State source)
        {
            // This returns true when the module file behind source has the exit kinds that source
            // needs. ErrorHandler with an empty name: true. UserInput without a Confirmation:
            // true. Any other State type, or an empty name: false.
            bool found = false;
            bool exitTypeIsReprompt = false;
            bool exitTypeIsReturn = false;
            string name = "";
            if (source as Module != null)
            {
                name = source.EncodedName;
            }
            else if (source as ErrorHandler != null)
            {
                name = source.EncodedName;
                // Probably this is a generic ErrorHandler, go ahead with Return to Interactive
                if ( name.Length == 0 )
                {
                    return true;
                }
            }
            else if (source as UserInput != null)
            {
                UserInput ui = source as UserInput;
                if (ui.Confirmation != null)
                {
                    name = ui.Confirmation.EncodedName;
                }
                else
                {
                    return true;
                }
            }
            // From here on the name is that of a module file; an empty name means there is nothing
            // to check.
            if (name.Length <= 0)
                return found;
                
            // This is going to get the project stuff for the model.
            DTE dte = source.Store.GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                throw new InvalidOperationException("Failed to retrieve DTE.");
            }
            // The project comes from the editor's active document, so a document must be open and
            // belong to the project holding the Modules folder.
            Project project = dte.ActiveDocument.ProjectItem.ContainingProject;
            if (project == null)
            {
                throw new InvalidOperationException("Failed to retrieve project.");
            }
            // Create module path
            string path = P.Combine(P.GetDirectoryName(project.FullName), "Modules");
            // Example: for a name of main_menu, this reads main_menu.tml from the Modules folder
            // beside the project file. A missing file counts as not found.
            string file = P.Combine(path, name + ".tml");
            if (!File.Exists(file))
                return found;
            // Deserialize it
            Store store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel));
            using (Transaction t = store.TransactionManager.BeginTransaction("Deserialize", true))
            {
                VoiceApplicationModel vam = TmlSerializationHelper.Instance.LoadModel(store, file, null, null);
                foreach (State state in vam.States)
                {
                    if (state is Exit)
                    {
                        Exit exit = state as Exit;
                        // Module and ErrorHandler need one Return exit. UserInput needs both a
                        // Return and a Reprompt exit, which may sit in different Exit states.
                        if (source as Module != null || source as ErrorHandler != null)
                        {
                            if (exit.Type.Equals(ExitTypeEnum.Return))
                            {
                                found = true;
                                break;
                            }
                        }
                        else if (source as UserInput != null)
                        {
                            if (exit.Type.Equals(ExitTypeEnum.Return)) exitTypeIsReturn = true;
                            if (exit.Type.Equals(ExitTypeEnum.Reprompt)) exitTypeIsReprompt = true;
                            if (exitTypeIsReprompt && exitTypeIsReturn)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                }
                t.Commit();
            }
            return found;
        }
    }
    #region NavigationHistory
    /// <summary>
    /// There are a few "stacks" we need to use to track behavior in Modules and Error Handlers.
    /// This class takes care of those stacks.
    /// The return stack to know where we return to.
    /// </summary>
    internal static class NavigationHistory
    {
        /// <summary>
        /// Modules hits.
        /// </summary>
        private static Dictionary<string, Stack<string>> fgModules = new Dictionary<string, Stack<string>>();

        /// <summary>
        /// Pushes the return stack.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        public static void PushReturn(string source, string destination)
        {
            // There is one stack per source key, created on first push. Destinations come back
            // last in, first out.
            Stack<string> returns;
            if (fgModules.TryGetValue(source, out returns))
            {
                returns.Push(destination);
            }
            else
            {
                returns = new Stack<string>();
                returns.Push(destination);
                NavigationHistory.fgModules.Add(source, returns);
            }
        }

        /// <summary>
        /// Pops the return stack.
        /// </summary>
        /// <returns></returns>
        public static string PopReturn(string source)
        {
            // This yields an empty string when the source is unknown or its stack is empty. The
            // dictionary is static and unsynchronized, and it lives for the whole process.
            string ret = "";
            Stack<string> returns;
            if (fgModules.TryGetValue(source, out returns))
            {
                if (returns.Count > 0)
                {
                    ret = returns.Pop();
                }
            }
            return ret;
        }
    }
    #endregion
}
