/*
 * Finds IVeeExtensibility add-ins through the System.AddIn pipeline rooted at the application base
 * directory and activates them in the current domain. The constructor rebuilds the pipeline store
 * once; each load refreshes it before searching, and unloading shuts the add-in down through its
 * controller.
 */
namespace Agilent.Vee.AddIn.Utilities
{
    using Agilent.Vee.ObjectModel;
    using System;
    using System.AddIn.Hosting;
    using System.Collections.Generic;

    public class AddInLoader
    {
        private string m_pipelineRootFolderPath;

        public AddInLoader()
        {
            m_pipelineRootFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            // Rebuild rescans the pipeline folder up front so later Update and FindAddIn calls
            // have a store to query.
            AddInStore.Rebuild(m_pipelineRootFolderPath);
        }

        /// <summary>
        /// Load Add-In with IVeeExtensibility interface.
        /// If need to reloading, should call UnloadAddin first.
        /// </summary>
        public IVeeExtensibility LoadAddin(string addinFilePath, string addinFullClassName)
        {

            AddInStore.Update(m_pipelineRootFolderPath);
            IList<AddInToken> tokens = AddInStore.FindAddIn(typeof(IVeeExtensibility), m_pipelineRootFolderPath, addinFilePath, addinFullClassName);
            
            // 1 token is correct
            if (tokens.Count != 1)
            {
                // Zero matches and several matches both give null rather than picking one.
                return null;
            }

            return tokens[0].Activate<IVeeExtensibility>(AppDomain.CurrentDomain);
        }

        public static void UnloadAddin(IVeeExtensibility extensibility)
        {
            AddInController.GetAddInController(extensibility).Shutdown();
        }
    }
}
