/*
 * Turns a point command type id and one or more point ids into bypass or unbypass messages
 * published on the session manager's message bus. Each point is looked up through the panel point
 * service for its PanelId and its ExternId, which serves as the point number. The panel's session
 * must exist and be online before anything is sent. The batch overload groups points by panel and
 * sends one message per panel with all of that panel's point numbers. Ids without the point prefix
 * give null.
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
    using Sdk.Integration.Services.PanelPoints;
    using Sdk.Integration.Wrapper;

    /// <summary>
    /// Handler for point commands
    /// </summary>
    internal sealed class PointCommandHandler : ICommandHandler
    {
        #region private fields

        private readonly ILogger<PointCommandHandler> _logger;
        /// <summary>
        /// Resolves a point id to its PanelId and to the ExternId that is used as the point number.
        /// </summary>
        private readonly ISdkPanelPointService _panelPointService;
        private readonly IControlPanelSessionRepository _sessionRepository;
        private readonly ISessionManager _sessionManager;

        #endregion
        #region constructor

        public PointCommandHandler(
            ILogger<PointCommandHandler> logger,
            ISdkPanelPointService panelPointService,
            IControlPanelSessionRepository sessionRepository,
            ISessionManager sessionManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _panelPointService = panelPointService ?? throw new ArgumentNullException(nameof(panelPointService));
            _sessionRepository = sessionRepository ?? throw new ArgumentNullException(nameof(sessionRepository));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        #endregion
        #region public methods

        public async Task<CommandHandlerResult> HandleCommandAsync(string commandTypeId, string deviceId)
        {
            // Null marks a command id outside the point group; a null commandTypeId makes
            // StartsWith throw.
            if (!commandTypeId.StartsWith(CommandTypeConstants.PointPrefix))
            {
                return null;
            }

            var point = await _panelPointService.GetByIdAsync(deviceId);
            var panelid = point?.PanelId;
            // An unknown point and a point with no PanelId both leave panelid null and get the
            // same 400 error.
            if (panelid == null)
            {
                return CommandHandlerResult.Error(
                    $"Can't find a panel for point {deviceId} with command type {commandTypeId}", 400);
            }

            var session = _sessionRepository.GetSessionByPanelId(panelid);
            if (session == null)
            {
                return CommandHandlerResult.Error(
                    $"Can't find a panel session for panel id {panelid}, requested by point id {deviceId} and command type {commandTypeId}", 400);
            }
            if (!session.IsOnline)
            {
                return CommandHandlerResult.Error("Panel is offline!", 400);
            }

            // point cannot be null here, because a null point leaves panelid null and returns
            // above.
            return this.HandlePointCommand(commandTypeId, session.SessionId, point.ExternId);
        }

        public async Task<System.Collections.Generic.IEnumerable<CommandHandlerResult>> HandleCommandAsync(string commandTypeId, System.Collections.Generic.IEnumerable<string> deviceIds)
        {
            if (!commandTypeId.StartsWith(CommandTypeConstants.PointPrefix))
            {
                return null;
            }

            // All lookups start before any is awaited; if one throws, WhenAll rethrows and no
            // command is published.
            var tasks = deviceIds.Select(deviceId => _panelPointService.GetByIdAsync(deviceId)).ToList();
            await Task.WhenAll(tasks);
            // Points that are not found or have no PanelId are dropped and produce no result
            // entry. Example: p1 on P1 with ExternId 4, an unknown p2 and p3 on P1 with 9 give one
            // group, P1 [4, 9], and a single result.
            var groupedByPanelId = tasks
                .Select(x => x.GetAwaiter().GetResult())
                .Where(x => x?.PanelId != null)
                .GroupBy(x => x.PanelId);

            var result = new System.Collections.Generic.List<CommandHandlerResult>();
            foreach (var panelIdAndPointNumbers in groupedByPanelId.Select(x => new
            {
                PanelId = x.Key,
                PointNumbers = x.Select(y => y.ExternId).ToList(),
            }))
            {
                // A missing or offline session fails only this panel's group, and the loop moves
                // on to the next panel.
                var session = _sessionRepository.GetSessionByPanelId(panelIdAndPointNumbers.PanelId);
                if (session == null)
                {
                    string msg = $"Can't find a panel session for panel id: {panelIdAndPointNumbers.PanelId}, requested by command type: {commandTypeId}";
                    result.Add(CommandHandlerResult.Error(msg, 400));
                    continue;
                }

                if (!session.IsOnline)
                {
                    result.Add(CommandHandlerResult.Error("Panel is offline!", 400));
                    continue;
                }

                // One message carries all of this panel's point numbers.
                result.Add(HandlePointCommand(commandTypeId, session.SessionId, panelIdAndPointNumbers.PointNumbers));
            }

            // Holds one entry per panel in order of first appearance; it is empty when no point
            // resolves to a panel.
            return result;
        }

        private CommandHandlerResult HandlePointCommand(string commandTypeId, int sessionId, int pointNumber)
        {
            // Wraps one point number in a list so the single and batch paths share the same
            // builder.
            return HandlePointCommand(commandTypeId, sessionId, new System.Collections.Generic.List<int> { pointNumber });
        }

        /// <summary>
        /// Sends one command for all given points to the panel.
        /// </summary>
        private CommandHandlerResult HandlePointCommand(string commandTypeId, int sessionId, System.Collections.Generic.List<int> pointNumbers)
        {
            PanelMessageBase command;
            // Only bypass and unbypass are mapped; any other point-prefixed id yields NotFound
            // after the session checks have passed.
            switch (commandTypeId)
            {
                case CommandTypeConstants.CommandTypeId_Bypass:
                    command = new BypassPointsCommand(sessionId, pointNumbers);
                    break;
                case CommandTypeConstants.CommandTypeId_UnBypass:
                    command = new UnbypassPointsCommand(sessionId, pointNumbers);
                    break;
                default:
                    command = null;
                    break;
            }

            if (command == null)
            {
                return CommandHandlerResult.NotFound($"Can't find area command type handler for command type {commandTypeId}");
            }

            _logger.LogInformation("Executing point command {0} for panel {1}", commandTypeId, sessionId);
            // Ok follows publishing directly, without waiting for any reply from the panel.
            _sessionManager.MessageBus.Publish(command);
            return CommandHandlerResult.Ok;
        }

        #endregion
    }
}
