using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Security.Sdk.Messages;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Events;

/// <summary>
/// Event Parser service
/// </summary>
public interface IEventParser
{
    /// <summary>
    /// Gets the translated message
    /// </summary>
    /// <param name="message">Message event originator data as string.</param>
    /// <returns>Translated string.</returns>
    string GetMessage(string message);

    /// <summary>
    /// Gets the panel.
    /// </summary>
    /// <param name="context">Panel context.</param>
    /// <param name="ev">Event log message event.</param>
    /// <returns>The entity</returns>
    Entity GetPanel(ControlPanelContext context, EventLogMessageEvent ev);

    /// <summary>
    /// Gets the area.
    /// </summary>
    /// <param name="context">Panel context.</param>
    /// <param name="ev">Event log message event.</param>
    /// <returns>The entity</returns>
    Entity GetArea(ControlPanelContext context, EventLogMessageEvent ev);

    /// <summary>
    /// Gets the user name.
    /// </summary>
    /// <param name="context">Panel context.</param>
    /// <param name="ev">Event log message event.</param>
    /// <returns>The user name</returns>
    string GetUserName(ControlPanelContext context, EventLogMessageEvent ev);
}
