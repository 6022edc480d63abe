/*
 * Creates IExtensibleVeeObject add-in instances from a class name and assembly, keeping discovered
 * tokens so repeat requests skip the store search. CreateEvo scans the kept tokens first; on a
 * miss it searches the pipeline under the application base directory, keeps the first match and
 * activates it in the current domain.
 */
namespace Agilent.Vee.AddIn.Utilities
{
    using Agilent.Vee.ObjectModel;
    using System;
    using System.AddIn.Hosting;
    using System.Collections.Generic;

    public class EvoLoader
    {
        private IList<AddInToken> m_tokens;

        public EvoLoader()
        {
            m_tokens = new List<AddInToken>();
        }

        public IExtensibleVeeObject CreateEvo(string fullClassName, string assemblyName)
        {
            if (m_tokens != null)
            {
                foreach (AddInToken token in m_tokens)
                {
                    // A kept token is reused only when both its full class name and its assembly
                    // code base equal the arguments exactly.
                    if (token.AddInFullName == fullClassName &&
                        token.AssemblyName.CodeBase == assemblyName)
                    {
                        // Runs in the current application domain, like the first activation.
                        return token.Activate<IExtensibleVeeObject>(AppDomain.CurrentDomain);
                    }
                }
            }

            IList<AddInToken> tokens = AddInStore.FindAddIn(typeof(IExtensibleVeeObject), AppDomain.CurrentDomain.BaseDirectory, assemblyName, fullClassName);
            if (tokens != null && tokens.Count > 0)
            {
                if (m_tokens != null)
                {
                    // Only the first match is kept, even when the search returns several.
                    m_tokens.Add(tokens[0]);
                }
                else
                {
                    m_tokens = tokens;
                }
                return tokens[0].Activate<IExtensibleVeeObject>(AppDomain.CurrentDomain);
            }
            // Nothing was found, so nothing is kept and the caller gets null.
            return null;
        }
    }
}
