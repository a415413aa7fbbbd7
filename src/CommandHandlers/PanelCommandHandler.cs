/*
 * Sends panel-wide commands, of which only time synchronization is mapped, and treats each device
 * id directly as a panel id. The single overload finds the panel's session in the repository and
 * checks that it exists and is online. It then builds the message and publishes it on the session
 * manager's message bus. It does no asynchronous work and wraps each result in a completed task.
 * The batch overload runs the single overload once per device id, so it returns one result per id
 * in input order, errors included.
 */
namespace Ixdalin.Intrusion.Sdk.Integration.CommandHandlers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using Ixdalin.Security.Sdk.Messages;
    using Models;
    using Sdk.Integration.Services.Panels;
    using Sdk.Integration.Wrapper;
    using System.Collections.Generic;

    /// <summary>
    /// Handler for panel commands
    /// </summary>
    internal sealed class PanelCommandHandler : ICommandHandler
    {
        #region private fields

        private readonly ILogger<PanelCommandHandler> _logger;
        private readonly IControlPanelSessionRepository _sessionRepository;
        private readonly ISessionManager _sessionManager;

        #endregion
        #region constructor

        public PanelCommandHandler(
            ILogger<PanelCommandHandler> logger,
            IControlPanelSessionRepository sessionRepository,
            ISessionManager sessionManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _sessionRepository = sessionRepository ?? throw new ArgumentNullException(nameof(sessionRepository));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        #endregion
        #region public methods

        public Task<CommandHandlerResult> HandleCommandAsync(string commandTypeId, string deviceId)
        {
            // A null task result, not an error, marks a command id outside the panel group; a null
            // commandTypeId makes StartsWith throw.
            if (!commandTypeId.StartsWith(CommandTypeConstants.PanelPrefix))
            {
                return Task.FromResult((CommandHandlerResult)null);
            }

            // deviceId is used as the panel id with no lookup step, unlike the area and point
            // handlers.
            var session = _sessionRepository.GetSessionByPanelId(deviceId);
            if (session == null)
            {
                return Task.FromResult(CommandHandlerResult.Error(
                    $"Can't find a panel session for panel id {deviceId}, requested with command type {commandTypeId}", 400));
            }

            if (!session.IsOnline)
            {
                return Task.FromResult(CommandHandlerResult.Error("Panel is offline!", 400));
            }

            // This is reached only for an existing, online session; an unknown id with the panel
            // prefix still gets here and comes back as NotFound.
            return Task.FromResult(this.HandlePanelCommand(commandTypeId, session.SessionId));
        }

        public async Task<IEnumerable<CommandHandlerResult>> HandleCommandAsync(string commandTypeId, IEnumerable<string> deviceIds)
        {
            if (!commandTypeId.StartsWith(CommandTypeConstants.PanelPrefix))
            {
                // The prefix is checked once for the whole batch, so a mismatch returns null
                // instead of a list of nulls.
                return null;
            }

            // Each call completes synchronously, so WhenAll only gathers finished tasks. No
            // grouping happens, so two ids for the same panel publish two messages.
            var tasks = deviceIds.Select(deviceId => HandleCommandAsync(commandTypeId, deviceId)).ToList();
            await Task.WhenAll(tasks);
            return tasks.Select(x => x.GetAwaiter().GetResult()).ToList();
        }

        private CommandHandlerResult HandlePanelCommand(string commandTypeId, int sessionId)
        {
            PanelMessageBase command;
            // SyncTime is the only panel command id mapped to a message.
            switch (commandTypeId)
            {
                case CommandTypeConstants.CommandTypeId_SyncTime:
                    command = new SyncPanelTimeCommand(sessionId);
                    break;
                default:
                    command = null;
                    break;
            }

            if (command == null)
            {
                return CommandHandlerResult.NotFound($"Can't find panel command type handler for command type {commandTypeId}");
            }

            _logger.LogInformation("Executing panel command {0} for panel {1}", commandTypeId, sessionId);
            // Returning Ok means the message was published, not that the panel confirmed it.
            _sessionManager.MessageBus.Publish(command);
            return CommandHandlerResult.Ok;
        }

        #endregion
    }
}
