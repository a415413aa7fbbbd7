using System.Collections.Generic;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;

/// <summary>
/// Provides EventTypes for Panels.
/// </summary>
public interface IEventTypeProvider
{
    /// <summary>
    /// Retrieves a list of <see cref="EventType"/>
    /// </summary>
    /// <returns>Event Type</returns>
    IReadOnlyList<EventType> GetEventTypes();

    /// <summary>
    /// Gets the <see cref="EventType"/> for a given event type id.
    /// </summary>
    /// <param name="eventTypeId">event type id.</param>
    /// <returns>EventType</returns>
    EventType GetEventType(string eventTypeId);
}
