using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels;

/// <summary>
/// Control panel service to used by most of the services to interact with control panel
/// </summary>
public interface IControlPanelService
{
    /// <summary>
    /// Connects to the panel.
    /// </summary>
    /// <param name="credential">Panel credential</param>
    /// <returns>Control panel session</returns>
    Task<IControlPanelSession> ConnectToPanelAsync(PanelCredential credential);

    /// <summary>
    /// Disconnect session
    /// </summary>
    /// <param name="sessionId">session Id</param>
    void DisconnectSession(int sessionId);
}
