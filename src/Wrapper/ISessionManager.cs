using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Security.Sdk;
using Ixdalin.Security.Sdk.Dtos;

namespace Ixdalin.Intrusion.Sdk.Integration.Wrapper;

/// <summary>
/// Manages the automation sessions.
/// </summary>
public interface ISessionManager
{
    /// <summary>
    /// Gets the message bus.
    /// </summary>
    IMessageBus MessageBus { get; }

    /// <summary>
    /// Connects an automation session.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    /// <param name="requestedEvents">Requested events.</param>
    Task ConnectAutomationSession(int sessionId, List<RequestedEvent> requestedEvents);

    /// <summary>
    /// Indicates whether the session is connected.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    /// <returns>True if connected otherwise false.</returns>
    bool IsSessionConnected(int sessionId);

    /// <summary>
    /// Disconnects the session.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    void DisconnectSession(int sessionId);
}
