/*
 * Holds a fixed catalogue of event types: one generic type, state types for the panel, its areas
 * and its points, and alarm types for areas. Every entry goes through Create, which stamps the
 * intrusion domain id and stores the readable name under the format property. Create also attaches
 * a single category, state or alarm, or none for the generic type. The static list is built once
 * when the class is first used and is shared by all instances. GetEventTypes hands it out as is,
 * and GetEventType searches it by id.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;

/// <summary>
/// Provides the event types that the panel, area and point handlers publish. The list is built
/// once; each type carries its readable name as the message format.
/// </summary>
internal sealed class EventTypeProvider : IEventTypeProvider
{
    /// <summary>
    /// Order matters for lookups: GetEventType returns the first entry with a matching id, so if an
    /// id were listed twice the later entry would never be found.
    /// </summary>
    private static readonly IReadOnlyList<EventType> EventTypes = new List<EventType>
    {
        Create(EventTypeConstants.GenericEvent, "Generic event", null),

        State(EventTypeConstants.EventTypeId_PanelOnline, "Panel online"),
        State(EventTypeConstants.EventTypeId_PanelOffline, "Panel offline"),
        State(EventTypeConstants.EventTypeId_PanelBatteryOK, "Panel battery ok"),
        State(EventTypeConstants.EventTypeId_PanelBatteryMissing, "Panel battery missing"),
        State(EventTypeConstants.EventTypeId_PanelBatteryAlert, "Panel battery alert"),
        State(EventTypeConstants.EventTypeId_PanelBatteryUnknown, "Panel battery unknown"),
        State(EventTypeConstants.EventTypeId_PanelPowerOk, "Panel power ok"),
        State(EventTypeConstants.EventTypeId_PanelPowerAlert, "Panel power alert"),
        State(EventTypeConstants.EventTypeId_PanelPowerUnknown, "Panel power unknown"),
        State(EventTypeConstants.EventTypeId_PanelEventLogOk, "Panel event log ok"),
        State(EventTypeConstants.EventTypeId_PanelEventLogOverflow, "Panel event log overflow"),
        State(EventTypeConstants.EventTypeId_PanelEventLogAlert, "Panel event log alert"),
        State(EventTypeConstants.EventTypeId_PanelEventLogUnknown, "Panel event log unknown"),

        State(EventTypeConstants.EventTypeId_AreaState_AreaReadyToArm, "Area ready to arm"),
        State(EventTypeConstants.EventTypeId_AreaState_AreaNotReadyToArm, "Area not ready to arm"),
        State(EventTypeConstants.EventTypeId_AreaState_AllOnEntryDelay, "All on entry delay"),
        State(EventTypeConstants.EventTypeId_AreaState_AllOnExitDelay, "All on exit delay"),
        State(EventTypeConstants.EventTypeId_AreaState_AllOnInstantArmed, "All on instant armed"),
        State(EventTypeConstants.EventTypeId_AreaState_Disabled, "The area is disabled"),
        State(EventTypeConstants.EventTypeId_AreaState_AreaOn, "The area is on"),
        State(EventTypeConstants.EventTypeId_AreaState_Disarmed, "The area is disarmed"),
        State(EventTypeConstants.EventTypeId_AreaState_PartOnDelay, "The area is in part on delay"),
        State(EventTypeConstants.EventTypeId_AreaState_PartOnEntryDelay, "The area is in part on entry delay"),
        State(EventTypeConstants.EventTypeId_AreaState_PartOnExitDelay, "The area is in part on exit delay"),
        State(EventTypeConstants.EventTypeId_AreaState_PartOnInstant, "The area is in part on instant"),
        State(EventTypeConstants.EventTypeId_AreaState_NotSet, "Area not set"),
        State(EventTypeConstants.EventTypeId_AreaState_Unknown, "Unknown area state"),

        State(EventTypeConstants.EventTypeId_PointState_Open, "Point open"),
        State(EventTypeConstants.EventTypeId_PointState_Normal, "Point normal"),
        State(EventTypeConstants.EventTypeId_PointState_Missing, "Point missing"),
        State(EventTypeConstants.EventTypeId_PointState_Short, "Point short"),
        State(EventTypeConstants.EventTypeId_PointState_Unknown, "Point unknown"),
        State(EventTypeConstants.EventTypeId_PointFaultedState_Normal, "The point is normal"),
        State(EventTypeConstants.EventTypeId_PointFaultedState_Bypassed, "The point is bypassed"),
        State(EventTypeConstants.EventTypeId_PointFaultedState_Faulted, "The point is faulted"),
        State(EventTypeConstants.EventTypeId_PointFaultedState_Unknown, "The point is unknown"),

        Alarm(EventTypeConstants.AreaAlarmUnknown, "Area alarm unknown"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_BurglaryTrouble, "Area alarm burglary trouble"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_BurglarySupervisory, "Area alarm burglary supervisory"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_GasTrouble, "Area alarm gas trouble"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_GasSupervisory, "Area alarm gas supervisory"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_FireTrouble, "Area alarm fire trouble"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_FireSupervisory, "Area alarm fire supervisory"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_BurglaryAlarm, "Area alarm burglary alarm"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_PersonalEmergency, "Area alarm personal emergency"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_GasAlarm, "Area alarm gas alarm"),
        Alarm(EventTypeConstants.EventTypeId_AreaAlarm_FireAlarm, "Area alarm fire alarm"),
    };

    /// <summary>
    /// Returns the same shared list on every call; nothing is copied.
    /// </summary>
    public IReadOnlyList<EventType> GetEventTypes() => EventTypes;

    /// <summary>
    /// Linear search with ordinal string equality, so the id must also match in case. An id not in
    /// the list gives null rather than the generic type.
    /// </summary>
    public EventType GetEventType(string eventTypeId)
        => EventTypes.FirstOrDefault(x => x.Id == eventTypeId);

    /// <summary>
    /// Shorthand for a type in the state category. For example, State(EventTypeId_PanelOnline,
    /// "Panel online") yields an event type whose format property is "Panel online" and whose
    /// categories hold StateCategory alone.
    /// </summary>
    private static EventType State(string id, string name) => Create(id, name, EventTypeConstants.StateCategory);

    /// <summary>
    /// Same as State but with the alarm category, used for the area alarm types.
    /// </summary>
    private static EventType Alarm(string id, string name) => Create(id, name, EventTypeConstants.AlarmCategory);

    /// <summary>
    /// A null category gives null categories instead of an empty array, and only the generic event
    /// passes one. Each call makes its own properties dictionary, so no two types share one.
    /// </summary>
    private static EventType Create(string id, string name, string category)
        => new EventType(
            id,
            Constants.IntrusionDomainId,
            name,
            properties: new Dictionary<string, string> { { EventTypeConstants.EventProperty_Format, name } },
            categories: category == null ? null : new[] { category });
}
