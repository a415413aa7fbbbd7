using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Core.Enumerations;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;
using Ixdalin.Security.Sdk;
using Ixdalin.Security.Sdk.Dtos;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels
{
    /// <summary>
    /// A service for handling control panel connections.
    /// </summary>
    internal sealed class ControlPanelSessionService : IControlPanelService
    {
        private readonly ILogger<ControlPanelSessionService> _logger;
        private readonly IControlPanelSessionRepository _sessionRepository;
        private readonly SessionManager _sessionManager;
        private readonly PanelSessionFactory _panelSessionFactory;
        private readonly ISdkStatePublisher _statePublisher;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlPanelSessionService"/> class.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="sessionRepository">A repository containing created control panel sessions.</param>
        /// <param name="sessionManager">The for the Intrusion SDK to use for communicating with the panel.</param>
        /// <param name="panelSessionFactory">Factory to create a new panel session.</param>
        /// <param name="statePublisher">Publisher for panel state events.</param>
        public ControlPanelSessionService(
            ILogger<ControlPanelSessionService> logger,
            IControlPanelSessionRepository sessionRepository,
            SessionManager sessionManager,
            PanelSessionFactory panelSessionFactory,
            ISdkStatePublisher statePublisher
        ) {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _sessionRepository = sessionRepository ?? throw new ArgumentNullException(nameof(sessionRepository));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
            _panelSessionFactory = panelSessionFactory ?? throw new ArgumentNullException(nameof(panelSessionFactory));
            _statePublisher = statePublisher ?? throw new ArgumentNullException(nameof(statePublisher));
        }

        /// <summary>
        /// Creates a control panel session of and add it to a session repository.
        /// </summary>
        /// <param name="credential">The PanelCredential of the control panel.</param>
        public async Task<IControlPanelSession> ConnectToPanelAsync(PanelCredential credential)
        {
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            // The product id is parsed case-insensitively; unknown names are rejected before any
            // SDK session is made.
            if (!Enum.TryParse(credential.ProductId, true, out ProductIds productId))
            {
                throw new ArgumentOutOfRangeException("ProductId");
            }

            _logger.LogInformation("Initializing control panel {id} ({ip}:{port})", credential.PanelId, credential.IpAddress, credential.Port);

            var profile = new SdkProfile
            {
                //GID will be equal to the MAC address
                PanelName = credential.PanelId,
                PanelIpAddress = credential.IpAddress,
                PanelPort = credential.Port,
                ConnectionPasscode = credential.PassCode,
                ProductId = productId
            };

            // The SDK assigns the session id that later matches the bus messages.
            var sessionId = _sessionManager.InitializeSession(profile, null);
            var session = _panelSessionFactory(credential, sessionId);
            // A panel keeps its stored session: a second connect ends the new SDK session and
            // returns the stored one.
            if (!_sessionRepository.AddSession(session))
            {
                session.Dispose();
                return _sessionRepository.GetSessionByPanelId(credential.PanelId);
            }

            // Offline is published before connecting, so consumers start from a known state until
            // the panel reports a connection.
            await SendConnectionOfflineStateAsync(credential.PanelId, credential.PanelDivision);

            // Connect to panel
            await session.ConnectAsync();

            return session;
        }

        /// <summary>
        /// Destroy/disconnect a session with a control panel.
        /// </summary>
        /// <param name="sessionId">The session id of the session to disconnect.</param>
        public void DisconnectSession(int sessionId)
        {
            var session = _sessionRepository.GetSessionById(sessionId);
            if (session == null)
            {
                throw new KeyNotFoundException($"No session found for id: {sessionId}");
            }

            _logger.LogInformation("Deleting session for panel {0} ({1}:{2})", session.Credential.PanelId, session.Credential.IpAddress, session.Credential.Port);
            // Not awaited; the publish may still be running when the session is disposed.
            SendConnectionOfflineStateAsync(session.Credential.PanelId, session.Credential.PanelDivision);

            // The session is disposed before it is removed, so lookups can briefly return a
            // disposed session.
            session.Dispose();
            _sessionRepository.DeleteSession(sessionId);
        }

        private async Task SendConnectionOfflineStateAsync(string panelId, string panelDivision)
        {
            var states = new Dictionary<string, string> { { "CONNECTION", "OFFLINE" } };
            var evt = new StateChangedEvent(panelId, panelDivision, states);
            // Publish errors are logged and swallowed so connecting and disconnecting go on.
            try
            {
                await _statePublisher.PublishAsync(evt);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while publishing state change!");
            }
        }
    }
}
