using System;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels;

/// <summary>
/// Interface <c>ControlPanelSession</c> represents the panel.
/// </summary>
public interface IControlPanelSession : IDisposable
{
    /// <summary>
    /// Returns instance of <see cref="PanelCredential"/>
    /// </summary>
    PanelCredential Credential { get; }

    /// <summary>
    /// Gets the session Id for the current panel session.
    /// </summary>
    int SessionId { get; }

    /// <summary>
    /// Gets a indication for online status.
    /// </summary>
    bool IsOnline { get; }

    /// <summary>
    /// Connects the panel.
    /// </summary>
    Task ConnectAsync();
}
