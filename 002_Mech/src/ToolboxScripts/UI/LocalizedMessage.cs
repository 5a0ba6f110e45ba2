using System;

namespace ToolboxScripts.UI
{
    /// <summary>
    /// Container class for local lized messages. CALLERS MUST NOT ASSUME ANY FORMATTING OF THE INCOMING STRING,
    /// THIS CALLED UP TO THE CURRENTLY USED LOCALIZATION PLUGIN.
    /// </summary>
    public class LocalizedMessage
    {
        /// <summary>
        /// The key for looking up the entry in which ever localization framework is being used.
        /// </summary>
        public readonly Enum LocalizedString;

        /// <summary>
        /// The parameters which are taken to fully localize the string. Mostly for things like pilot names with their
        /// titles
        /// </summary>
        public readonly object[] Parameters;

        /// <summary>
        /// Constructor. Generally paramless for normal BattleTech words with no modifiers but can be parameterized
        /// for complex messages too.
        /// </summary>
        /// <param name="localizedString">The entry in the localization file you are looking for</param>
        /// <param name="parameters">An array of parameters to populate into the string if need be</param>
        public LocalizedMessage(Enum localizedString, params object[] parameters)
        {
            // Parameters is never null here, because params gives an empty array when no arguments
            // are passed.
            LocalizedString = localizedString;
            Parameters = parameters;
        }
    }
}
