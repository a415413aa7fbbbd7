using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;

namespace Ixdalin.Intrusion.Sdk.Integration;

/// <summary>
/// Creates a control panel session for a given credential and session id.
/// </summary>
/// <param name="credential">Panel credential.</param>
/// <param name="sessionId">Session Id.</param>
public delegate IControlPanelSession PanelSessionFactory(PanelCredential credential, int sessionId);
