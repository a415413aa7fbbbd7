// Stand-in for the panel SDK's session manager (a device link that can't be had here). It makes
// no connection: it numbers sessions, keeps their connected flag and, on connect, publishes the
// SessionConnectedEvent on its bus as a panel that answers would.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Core.Enumerations;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Messages;

namespace Ixdalin.Security.Sdk
{
    /// <summary>
    /// Connection data of one panel.
    /// </summary>
    public class SdkProfile
    {
        public string PanelName { get; set; }

        public string PanelIpAddress { get; set; }

        public int PanelPort { get; set; }

        public string ConnectionPasscode { get; set; }

        public ProductIds ProductId { get; set; }
    }

    /// <summary>
    /// Keeps the automation sessions and the bus their messages travel on.
    /// </summary>
    public class SessionManager
    {
        private readonly ConcurrentDictionary<int, bool> _connected = new ConcurrentDictionary<int, bool>();
        private int _lastSessionId;

        public IMessageBus MessageBus { get; } = new MessageBus();

        /// <summary>
        /// Makes a new, not yet connected session for the profile and returns its id.
        /// </summary>
        public int InitializeSession(SdkProfile profile, object userState)
        {
            var sessionId = Interlocked.Increment(ref _lastSessionId);
            _connected[sessionId] = false;
            return sessionId;
        }

        /// <summary>
        /// Marks the session connected and publishes its SessionConnectedEvent.
        /// </summary>
        public Task ConnectAutomationSession(int sessionId, List<RequestedEvent> requestedEvents, bool autoReconnect)
        {
            _connected[sessionId] = true;
            MessageBus.Publish(new SessionConnectedEvent { SessionId = sessionId });
            return Task.CompletedTask;
        }

        public bool IsSessionConnected(int sessionId)
        {
            return _connected.TryGetValue(sessionId, out var connected) && connected;
        }

        public void DisconnectSession(int sessionId)
        {
            _connected.TryRemove(sessionId, out _);
        }
    }
}
