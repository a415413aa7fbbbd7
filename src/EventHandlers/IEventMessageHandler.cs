using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Security.Sdk.Messages;

namespace Ixdalin.Intrusion.Sdk.Integration.EventHandlers;

/// <summary>
/// Interface <c>EventMessageHandler</c> represents the message handler that can handle Panel Events also known as EventLogMessages.
/// </summary>
public interface IEventMessageHandler
{
    /// <summary>
    /// Indicates whether the specific message is supported.
    /// </summary>
    /// <param name="message">message.</param>
    /// <returns>true if the message can be handled otherwise false.</returns>
    bool CanHandle(PanelMessageBase message);

    /// <summary>
    /// When called the handle asynchronously handles the given message.
    /// </summary>
    /// <param name="context">PanelContext</param>
    /// <param name="message">message.</param>
    Task HandleAsync(ControlPanelContext context, PanelMessageBase message);
}
