using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels;

/// <summary>
/// Factory for <c>ControlPanelContext</c>
/// </summary>
public interface IControlPanelContextFactory
{
    /// <summary>
    /// Creates a new instance of <c>ControlPanelContext</c> for a given sessionId.
    /// </summary>
    /// <param name="sessionId">Session Id.</param>
    /// <param name="credential">Panel credential.</param>
    /// <returns>ControlPanelContext</returns>
    Task<ControlPanelContext> CreateAsync(int sessionId, PanelCredential credential);
}
