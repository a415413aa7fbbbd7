using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.CommandHandlers;

/// <summary>
/// Automation command handler
/// </summary>
public interface ICommandHandler
{
    /// <summary>
    /// Handle command
    /// </summary>
    /// <param name="commandTypeId">Command type id</param>
    /// <param name="deviceId">Device Id</param>
    /// <returns>Handler result</returns>
    Task<CommandHandlerResult> HandleCommandAsync(string commandTypeId, string deviceId);

    /// <summary>
    /// Handle command for several devices
    /// </summary>
    /// <param name="commandTypeId">Command type id</param>
    /// <param name="deviceIds">Device Ids</param>
    /// <returns>Handler results</returns>
    Task<IEnumerable<CommandHandlerResult>> HandleCommandAsync(string commandTypeId, IEnumerable<string> deviceIds);
}
