using System;
using Veldabex.BizObjects;

namespace ExternalItemImporter.classes
{
    /// <summary>
    /// The job that FrameworkLogic.Main runs: its arguments, its own usage text and its logic.
    /// </summary>
    public interface IFrameworkLogic
    {
        /// <summary>
        /// Returns the usage text of the job's own arguments.
        /// </summary>
        string ShowUsage();

        IFrameworkArguments Arguments { get; }

        /// <summary>
        /// Runs the job for the mandator as the given user.
        /// </summary>
        FrameworkLogic.ResultCode ExecuteLogic(Guid mandatorId, AppUser user);
    }
}
