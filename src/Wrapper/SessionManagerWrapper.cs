/*
 * Forwards the ISessionManager calls one to one to the SDK SessionManager, so that code which
 * depends on the interface can be tested without the real SDK. The only change is in
 * ConnectAutomationSession, which always passes a fixed third argument.
 */
using Ixdalin.Security.Sdk;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Ixdalin.Intrusion.Sdk.Integration.Wrapper
{
    /// <summary>
    /// Wrapper around Ixdalin.Security.Sdk.SessionManager to make it testable.
    /// SessionManager doesn't have any interfaces in contrast to MessageBus.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class SessionManagerWrapper : ISessionManager
    {
        private readonly Ixdalin.Security.Sdk.SessionManager _sessionManager;

        public SessionManagerWrapper(Ixdalin.Security.Sdk.SessionManager sessionManager)
        {
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        /// <summary>
        /// Returns the SDK's own bus, so subscribers and publishers through any wrapper share one
        /// bus.
        /// </summary>
        public IMessageBus MessageBus => _sessionManager.MessageBus;

        public Task ConnectAutomationSession(int sessionId, List<RequestedEvent> requestedEvents)
        {
            // The third argument is always true, and callers of the interface cannot change it.
            return _sessionManager.ConnectAutomationSession(sessionId, requestedEvents, true);
        }

        public bool IsSessionConnected(int sessionId)
        {
            return _sessionManager.IsSessionConnected(sessionId);
        }

        public void DisconnectSession(int sessionId)
        {
            _sessionManager.DisconnectSession(sessionId);
        }
    }
}
