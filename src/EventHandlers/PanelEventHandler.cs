using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;
using Ixdalin.Intrusion.Sdk.Integration.Services.Events;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;

using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.EventHandlers;

/// <summary>
/// Handler for <see cref="PanelMessageBase" /> messages
/// of the panel
/// </summary>
internal sealed class PanelEventHandler : IEventMessageHandler
{
    private readonly ILogger<PanelEventHandler> _logger;
    private readonly ISdkStatePublisher _statePublisher;
    private readonly ISdkEventPublisher _eventPublisher;
    private readonly IEventParser _parser;
    private readonly IEventTypeProvider _eventTypeProvider;

    public PanelEventHandler(
        ILogger<PanelEventHandler> logger,
        ISdkStatePublisher statePublisher,
        ISdkEventPublisher eventPublisher,
        IEventParser parser,
        IEventTypeProvider eventTypeProvider)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _statePublisher = statePublisher ?? throw new ArgumentNullException(nameof(statePublisher));
        _eventPublisher = eventPublisher ?? throw new ArgumentNullException(nameof(eventPublisher));
        _parser = parser ?? throw new ArgumentNullException(nameof(parser));
        _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
    }

    /// <summary>
    /// Returns if the <see cref="PanelMessageBase"/> can be handled by
    /// the concrete implementation
    /// </summary>
    /// <param name="message">Message which will be handled</param>
    /// <returns>Returns true if the implementation can handle the event, false if not</returns>
    public bool CanHandle(PanelMessageBase message)
    {
        if (message is null)
        {
            throw new ArgumentNullException(nameof(message));
        }

        // Only these six message types are claimed; any other PanelMessageBase is left for another
        // handler, and HandleAsync must list the same six so a claimed message is never silently
        // dropped.
        return message switch
        {
            SessionConnectedEvent => true,
            SessionClosedEvent => true,
            BatteryStateChangedEvent => true,
            PowerStateChangedEvent => true,
            EventLogStateChangedEvent => true,
            EventLogMessageEvent => true,
            _ => false,
        };
    }

    /// <summary>
    /// Handles the <see cref="PanelMessageBase"/>
    /// </summary>
    /// <param name="context">Panel context to process</param>
    /// <param name="message">Message which will be handled</param>
    /// <returns>Returns a <see cref="Task" /></returns>
    public Task HandleAsync(ControlPanelContext context, PanelMessageBase message)
    {
        if (context is null)
        {
            throw new ArgumentNullException(nameof(context));
        }

        if (message is null)
        {
            throw new ArgumentNullException(nameof(message));
        }

        // Each case must stay in step with CanHandle; the default returns a completed task, so a
        // claimed but unlisted type would do nothing and log nothing.
        return message switch
        {
            SessionConnectedEvent => HandleSessionConnectedEventAsync(context),
            SessionClosedEvent => HandleSessionClosedEventAsync(context),
            BatteryStateChangedEvent batteryStateChangedEvent => HandleBatteryStateChangedEventAsync(context, batteryStateChangedEvent),
            PowerStateChangedEvent powerStateChangedEvent => HandlePowerStateChangedEventAsync(context, powerStateChangedEvent),
            EventLogStateChangedEvent eventLogStateChangedEvent => HandleEventLogStateChangedEventAsync(context, eventLogStateChangedEvent),
            EventLogMessageEvent eventLogMessageEvent => HandleEventLogMessageEventAsync(context, eventLogMessageEvent),
            _ => Task.CompletedTask,
        };
    }

    /// <summary>
    /// Handles state and events update when the connection to the
    /// control panel is established and online.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    private async Task HandleSessionConnectedEventAsync(ControlPanelContext context)
    {
        // The event is published before the state, so consumers see the ONLINE event even if the
        // state publish fails afterwards.
        var eventTypeId = "IPANEL.ST.CON.ONLINE";
        // If the provider does not know this event type, only a warning is logged and the
        // CONNECTION state below is still written.
        await ProcessEventAsync(context, eventTypeId);

        var states = new Dictionary<string, string>
        {
            { "CONNECTION", "ONLINE" },
        };
        await ProcessStatesAsync(context, states);
    }

    /// <summary>
    /// Handles state and events update when the connection to the
    /// control panel is offline.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    private async Task HandleSessionClosedEventAsync(ControlPanelContext context)
    {
        // Same order as for connect: event first, then the CONNECTION state; an unknown event type
        // does not stop the OFFLINE state.
        var eventTypeId = "IPANEL.ST.CON.OFFLINE";
        await ProcessEventAsync(context, eventTypeId);

        var states = new Dictionary<string, string>
        {
            { "CONNECTION", "OFFLINE" },
        };
        await ProcessStatesAsync(context, states);
    }

    /// <summary>
    /// Handles state and events update when the battery state is changed.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    /// <param name="message">The notification containing the data.</param>
    private async Task HandleBatteryStateChangedEventAsync(ControlPanelContext context, BatteryStateChangedEvent message)
    {
        // Any battery value outside Ok, Alert and Missing maps to the UNKNOWN event type rather
        // than throwing, so new enum members degrade to UNKNOWN.
        var eventTypeId = message.NewBatteryState switch
        {
            BatteryStates.Ok => "IPANEL.ST.BAT.OK",
            BatteryStates.Alert => "IPANEL.ST.BAT.ALERT",
            BatteryStates.Missing => "IPANEL.ST.BAT.MISSING",
            _ => "IPANEL.ST.BAT.UNKNOWN",
        };
        await ProcessEventAsync(context, eventTypeId);

        // State strings must match the event mapping case for case; the event type and the
        // POWER_BAT value are derived separately from the same enum value.
        var batState = message.NewBatteryState switch
        {
            BatteryStates.Ok => "OK",
            BatteryStates.Alert => "ALERT",
            BatteryStates.Missing => "MISSING",
            _ => "UNKNOWN",
        };

        var states = new Dictionary<string, string>
        {
            { "POWER_BAT", batState },
        };
        await ProcessStatesAsync(context, states);
    }

    /// <summary>
    /// Handles state and events update when the network power state is changed.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    /// <param name="message">The notification containing the data.</param>
    private async Task HandlePowerStateChangedEventAsync(ControlPanelContext context, PowerStateChangedEvent message)
    {
        // Only Ok and Alert are known for mains power; everything else, including any future
        // member, becomes the UNKNOWN event type.
        var eventTypeId = message.NewPowerState switch
        {
            PowerStates.Ok => "IPANEL.ST.PWR.OK",
            PowerStates.Alert => "IPANEL.ST.PWR.ALERT",
            _ => "IPANEL.ST.PWR.UNKNOWN",
        };
        await ProcessEventAsync(context, eventTypeId);

        // POWER_AC takes the same three values as the event mapping above, with UNKNOWN as the
        // fallback.
        var powerState = message.NewPowerState switch
        {
            PowerStates.Ok => "OK",
            PowerStates.Alert => "ALERT",
            _ => "UNKNOWN",
        };

        var states = new Dictionary<string, string>
        {
            { "POWER_AC", powerState },
        };
        await ProcessStatesAsync(context, states);
    }

    /// <summary>
    /// Handles state and events update when the event log state is changed.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    /// <param name="message">The notification containing the data.</param>
    private async Task HandleEventLogStateChangedEventAsync(ControlPanelContext context, EventLogStateChangedEvent message)
    {
        // Overflow keeps its own event type here, unlike the state value below.
        var eventTypeId = message.NewEventLogState switch
        {
            EventLogStates.Ok => "IPANEL.ST.EVENTLOG.OK",
            EventLogStates.Overflow => "IPANEL.ST.EVENTLOG.OVERFLOW",
            EventLogStates.Alert => "IPANEL.ST.EVENTLOG.ALERT",
            _ => "IPANEL.ST.EVENTLOG.UNKNOWN",
        };
        await ProcessEventAsync(context, eventTypeId);

        // Overflow is published as its own event but written as the ALERT state, so the EVENTLOG
        // state has only OK, ALERT and UNKNOWN.
        var stateValue = message.NewEventLogState switch
        {
            EventLogStates.Ok => "OK",
            EventLogStates.Overflow => "ALERT", // SF 470235: Treat Overflow as Alert
            EventLogStates.Alert => "ALERT",
            _ => "UNKNOWN",
        };

        var states = new Dictionary<string, string>
        {
            { "EVENTLOG", stateValue },
        };
        await ProcessStatesAsync(context, states);
    }

    /// <summary>
    /// Handles event log messages.
    /// </summary>
    /// <param name="context">The control panel context.</param>
    /// <param name="panelEvent">The event to process.</param>
    private Task HandleEventLogMessageEventAsync(ControlPanelContext context, EventLogMessageEvent panelEvent)
    {
        // Unlike the status handlers, this event bypasses the event type provider, so it is
        // published even if IPANEL.EV.GENERIC is unknown, and no state is written.
        var intrusionEvent = new IntrusionEvent
        {
            EventNumber = panelEvent.EventLogNumber,

            // SF 523270: Map generic panel event to panel event in Intrusion
            EventTypeId = "IPANEL.EV.GENERIC",
            Timestamp = panelEvent.TimeStamp.ToUniversalTime(),

            // FF 139348: The parser provides the entire event string which shall be decoded
            Message = _parser.GetMessage(panelEvent.LogMessage),
            Panel = _parser.GetPanel(context, panelEvent),
            Area = _parser.GetArea(context, panelEvent),
            UserName = _parser.GetUserName(context, panelEvent),
        };

        // Timestamp comes from the panel message converted to UTC, not from the time of receipt as
        // in ProcessEventAsync.
        return _eventPublisher.PublishAsync(intrusionEvent);
    }

    /// <summary>
    /// Sends the state information for the different intrusion property types of the panel.
    /// </summary>
    /// <param name="context">The panel context.</param>
    /// <param name="states">The dictionary of the new panel states.</param>
    /// <returns>Returns a task.</returns>
    private Task ProcessStatesAsync(
        ControlPanelContext context,
        Dictionary<string, string> states)
    {
        // State is keyed by the panel id and division, so every key in the dictionary applies to
        // the panel itself.
        var stateChangedEvent = new StateChangedEvent(context.Panel.Id, context.Panel.DivisionId, states);
        return _statePublisher.PublishAsync(stateChangedEvent);
    }

    /// <summary>
    /// Sends the event information for the panel.
    /// </summary>
    /// <param name="context">The panel context.</param>
    /// <param name="eventTypeId">The event type ID.</param>
    private async Task ProcessEventAsync(ControlPanelContext context, string eventTypeId)
    {
        // A null result means the event type is not supported; the event is skipped with a warning
        // and the caller continues.
        var eventType = _eventTypeProvider.GetEventType(eventTypeId);
        if (eventType == null)
        {
            _logger.LogWarning("Ignoring event, because event type '{0}' is not supported.", eventTypeId);
            return;
        }

        // The timestamp is the time of publishing in UTC, not a time carried by the panel message.
        var intrusionEvent = new IntrusionEvent
        {
            Panel = new Entity(context.Panel.Id, context.Panel.DivisionId, context.Panel.Name),
            EventTypeId = eventTypeId,
            Timestamp = DateTime.UtcNow,
            Message = GetEventMessage(eventType),
        };

        await _eventPublisher.PublishAsync(intrusionEvent);
    }

    /// <summary>
    /// Returns null when the event type has no format property, leaving the message empty rather
    /// than failing.
    /// </summary>
    private static string? GetEventMessage(EventType eventType)
        => eventType.Properties.TryGetValue("AmsEventType.Format", out var value) ? value : null;
}
