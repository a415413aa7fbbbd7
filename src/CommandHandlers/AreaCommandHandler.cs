/*
 * Turns an area command type id and one or more area ids into panel messages published on the
 * session manager's message bus. Each area id is looked up through the panel area service to find
 * its PanelId and its ExternId. The panel's session is then taken from the session repository, and
 * a command is sent only when that session exists and is online. The batch overload groups areas
 * by panel, so each panel receives one message carrying all of its area numbers. Command ids
 * without the area prefix yield null rather than a result.
 */
namespace Ixdalin.Intrusion.Sdk.Integration.CommandHandlers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using Ixdalin.Security.Sdk.Enumerations;
    using Ixdalin.Security.Sdk.Messages;
    using Models;
    using Sdk.Integration.Services.Panels;
    using Sdk.Integration.Services.PanelAreas;
    using Sdk.Integration.Wrapper;

    /// <summary>
    /// Handler for area commands
    /// </summary>
    internal sealed class AreaCommandHandler : ICommandHandler
    {
        #region private fields

        private readonly ILogger<AreaCommandHandler> _logger;
        /// <summary>
        /// Looks up an area by id; the returned record supplies the PanelId and the ExternId that
        /// is passed on as the area number.
        /// </summary>
        private readonly ISdkPanelAreaService _panelAreaService;
        /// <summary>
        /// Maps a panel id to its session, whose IsOnline and SessionId decide whether a command
        /// goes out and where it goes.
        /// </summary>
        private readonly IControlPanelSessionRepository _sessionRepository;
        private readonly ISessionManager _sessionManager;

        #endregion
        #region constructor

        public AreaCommandHandler(
            ILogger<AreaCommandHandler> logger,
            ISdkPanelAreaService panelAreaService,
            IControlPanelSessionRepository sessionRepository,
            ISessionManager sessionManager)
        {
            // All four dependencies are required, so a missing one fails construction instead of a
            // later command.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _panelAreaService = panelAreaService ?? throw new ArgumentNullException(nameof(panelAreaService));
            _sessionRepository = sessionRepository ?? throw new ArgumentNullException(nameof(sessionRepository));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        #endregion
        #region public methods

        public async Task<CommandHandlerResult> HandleCommandAsync(string commandTypeId, string deviceId)
        {
            // A null return, not an error result, marks a command id outside the area group.
            // ArmPrefix ids also start with AreaPrefix, so arm and disarm ids pass here. A null
            // commandTypeId makes StartsWith throw.
            if (!commandTypeId.StartsWith(CommandTypeConstants.AreaPrefix))
            {
                return null;
            }

            var area = await _panelAreaService.GetByIdAsync(deviceId);
            var panelid = area?.PanelId;
            // An unknown area and an area without a PanelId both leave panelid null and get the
            // same 400 error.
            if (panelid == null)
            {
                return CommandHandlerResult.Error(
                    $"Can't find a panel for area {deviceId} with command type {commandTypeId}", 400);
            }

            // The checks run in order: area, then session, then online state. The first failure
            // returns, and nothing is published.
            var session = _sessionRepository.GetSessionByPanelId(panelid);
            if (session == null)
            {
                return CommandHandlerResult.Error(
                    $"Can't find a panel session for panel id {panelid}, requested by area id {deviceId} and command type {commandTypeId}", 400);
            }
            if (!session.IsOnline)
            {
                return CommandHandlerResult.Error("Panel is offline!", 400);
            }

            // area cannot be null here, because a null area leaves panelid null and returns above.
            return HandleAreaCommand(commandTypeId, session.SessionId, area.ExternId);
        }

        public async Task<System.Collections.Generic.IEnumerable<CommandHandlerResult>> HandleCommandAsync(string commandTypeId, System.Collections.Generic.IEnumerable<string> deviceIds)
        {
            // A prefix mismatch returns null for the whole batch, not a list of nulls.
            if (!commandTypeId.StartsWith(CommandTypeConstants.AreaPrefix))
            {
                return null;
            }

            // ToList starts every lookup before any is awaited, so they run concurrently. If any
            // lookup throws, WhenAll rethrows and no command is published.
            var tasks = deviceIds.Select(deviceId => _panelAreaService.GetByIdAsync(deviceId)).ToList();
            await Task.WhenAll(tasks);
            // After WhenAll every task is complete, so GetResult does not block. Areas not found
            // or lacking a PanelId are dropped without a result. Example: a1 on P1 with ExternId
            // 3, a2 on P2 with 5 and a3 on P1 with 7 give the groups P1 [3, 7] and P2 [5], so two
            // results come back in order of first appearance.
            var groupedByPanelId = tasks
                .Select(x => x.GetAwaiter().GetResult())
                .Where(x => x?.PanelId != null)
                .GroupBy(x => x.PanelId);

            var result = new System.Collections.Generic.List<CommandHandlerResult>();
            foreach (var panelIdAndAreaNumbers in groupedByPanelId.Select(x => new
            {
                PanelId = x.Key,
                AreaNumbers = x.Select(y => y.ExternId).ToList(),
            }))
            {
                // A missing or offline session fails only this panel's group; the loop carries on
                // with the other panels.
                var session = _sessionRepository.GetSessionByPanelId(panelIdAndAreaNumbers.PanelId);
                if (session == null)
                {
                    string msg = $"Can't find a panel session for panel id: {panelIdAndAreaNumbers.PanelId}, requested by command type: {commandTypeId}";
                    result.Add(CommandHandlerResult.Error(msg, 400));
                    continue;
                }

                if (!session.IsOnline)
                {
                    result.Add(CommandHandlerResult.Error("Panel is offline!", 400));
                    continue;
                }

                // One message per panel carries all of that panel's area numbers.
                result.Add(HandleAreaCommand(commandTypeId, session.SessionId, panelIdAndAreaNumbers.AreaNumbers));
            }

            // Holds one entry per panel, not per area, so it is empty when deviceIds is empty or
            // no id resolves to a panel.
            return result;
        }

        /// <summary>
        /// Wraps a single area number in a list so the single and batch paths share one message
        /// builder.
        /// </summary>
        private CommandHandlerResult HandleAreaCommand(string commandTypeId, int sessionId, int areaNumber)
        {
            return HandleAreaCommand(commandTypeId, sessionId, new System.Collections.Generic.List<int> { areaNumber });
        }

        /// <summary>
        /// Sends one command for all given areas to the panel.
        /// </summary>
        private CommandHandlerResult HandleAreaCommand(string commandTypeId, int sessionId, System.Collections.Generic.List<int> areaNumbers)
        {
            PanelMessageBase command;
            // The five arm and disarm ids all build ArmAreasCommand and differ only in the
            // AreaCommands value passed.
            switch (commandTypeId)
            {
                case CommandTypeConstants.CommandTypeId_ActivateBell:
                    command = new ActivateBellsCommand(sessionId, areaNumbers);
                    break;
                case CommandTypeConstants.CommandTypeId_SilenceBell:
                    command = new SilenceBellsCommand(sessionId, areaNumbers);
                    break;
                case CommandTypeConstants.CommandTypeId_ResetSensors:
                    command = new ResetSensorsCommand(sessionId, areaNumbers);
                    break;
                case CommandTypeConstants.CommandTypeId_DisarmArea:
                    command = new ArmAreasCommand(sessionId, areaNumbers, AreaCommands.Disarm, true);
                    break;
                case CommandTypeConstants.CommandTypeId_AllOnInstant:
                    command = new ArmAreasCommand(sessionId, areaNumbers, AreaCommands.ArmAllOnInstant, true);
                    break;
                case CommandTypeConstants.CommandTypeId_AllOnDelay:
                    command = new ArmAreasCommand(sessionId, areaNumbers, AreaCommands.ArmAllOnDelay, true);
                    break;
                case CommandTypeConstants.CommandTypeId_PartOnInstant:
                    command = new ArmAreasCommand(sessionId, areaNumbers, AreaCommands.ArmPartlyOnInstant, true);
                    break;
                case CommandTypeConstants.CommandTypeId_PartOnDelay:
                    command = new ArmAreasCommand(sessionId, areaNumbers, AreaCommands.ArmPartlyOnDelay, true);
                    break;
                default:
                    command = null;
                    break;
            }

            // An id with the area prefix but no case above gets NotFound only after the lookups
            // and session checks have already passed.
            if (command == null)
            {
                return CommandHandlerResult.NotFound($"Can't find area command type handler for command type {commandTypeId}");
            }

            _logger.LogInformation("Executing area command {0} for panel {1}", commandTypeId, sessionId);
            // Ok is returned as soon as the message is published; nothing here waits for the panel
            // to answer.
            _sessionManager.MessageBus.Publish(command);
            return CommandHandlerResult.Ok;
        }

        #endregion
    }
}
