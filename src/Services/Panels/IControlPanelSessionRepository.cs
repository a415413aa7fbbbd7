using System.Collections.Generic;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels;

/// <summary>
/// Repository for control panel sessions.
/// </summary>
public interface IControlPanelSessionRepository
{
    /// <summary>
    /// Gets all sessions.
    /// </summary>
    /// <returns>All of the control panel sessions.</returns>
    IReadOnlyList<IControlPanelSession> GetAllSessions();

    /// <summary>
    /// Gets a control panel session for a given session id.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    /// <returns>Control panel session otherwise null if not found.</returns>
    IControlPanelSession GetSessionById(int sessionId);

    /// <summary>
    /// Gets a control panel session for a given panel id.
    /// </summary>
    /// <param name="panelId">Panel Id.</param>
    /// <returns>Control panel session otherwise null if not found.</returns>
    IControlPanelSession GetSessionByPanelId(string panelId);

    /// <summary>
    /// Adds a new control panel session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <returns>True if panel exists otherwise false.</returns>
    bool AddSession(IControlPanelSession session);

    /// <summary>
    /// Deletes a control panel session for a given session id.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    bool DeleteSession(int sessionId);
}
