using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Ixdalin.Intrusion.Sdk.Integration.Wrapper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels
{
    /// <summary>
    /// The repository for control panel sessions.
    /// </summary>
    internal sealed class ControlPanelSessionRepository : IControlPanelSessionRepository
    {
        /// <summary>
        /// Keyed by panel id, so each panel has at most one session; lookups by session id scan all
        /// values.
        /// </summary>
        private readonly ConcurrentDictionary<string, IControlPanelSession> _repository;

        public ControlPanelSessionRepository()
        {
            _repository = new ConcurrentDictionary<string, IControlPanelSession>();
        }

        public IReadOnlyList<IControlPanelSession> GetAllSessions()
        {
            // Returns a snapshot copy, safe to enumerate while sessions are added or removed.
            return _repository.Values.ToList().AsReadOnly();
        }

        public IControlPanelSession GetSessionById(int sessionId)
        {
            return _repository.Values.FirstOrDefault(x => x.SessionId == sessionId);
        }

        /// <summary>
        /// Get a control panel session by panel id.
        /// </summary>
        /// <param name="panelId">The MAC address of the control panel</param>
        /// <returns>The control panel or null if not found.</returns>
        public IControlPanelSession GetSessionByPanelId(string panelId)
        {
            return _repository.TryGetValue(panelId, out var session) ? session : null;
        }

        /// <summary>
        /// Add a control panel session.
        /// </summary>
        /// <param name="session">Session object.</param>
        /// <returns>True if successful, false if session already exists.</returns>
        public bool AddSession(IControlPanelSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // Returns false without replacing anything when the panel already has a session.
            return _repository.TryAdd(session.Credential.PanelId, session);
        }

        /// <summary>
        /// Delete a control panel session.
        /// </summary>
        /// <param name="sessionId">The sessionId of the session to delete.</param>
        /// <returns>True if the session was removed.</returns>
        public bool DeleteSession(int sessionId)
        {
            var session = GetSessionById(sessionId);
            // Removes by the found session's panel id; false if no session has this id.
            return session != null && _repository.TryRemove(session.Credential.PanelId, out _);
        }
    }
}
