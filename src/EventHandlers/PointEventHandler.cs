/*
 * Turns point messages from a panel (a point being added or a point changing state) into published
 * intrusion events and state-change notifications. CanHandle accepts the two message kinds, and
 * HandleAsync sends each to a handler that maps the point status and the fault state to event type
 * ids and to state values. Events are published before states. Both steps look up the point number
 * in the panel context, and when the point is unknown they log an error and skip without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;

using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.EventHandlers;

/// <summary>
/// Handler for <see cref="PointMessageBase" /> messages
/// of the panel
/// </summary>
internal sealed class PointEventHandler : IEventMessageHandler
{
    private readonly ILogger<PointEventHandler> _logger;
    private readonly ISdkStatePublisher _statePublisher;
    private readonly ISdkEventPublisher _eventPublisher;
    /// <summary>
    /// Resolves event type ids to EventType objects. A null result means the id is not supported,
    /// and that event is dropped.
    /// </summary>
    private readonly IEventTypeProvider _eventTypeProvider;

    /// <summary>
    /// Every dependency is required. A null argument throws here at construction instead of failing
    /// later when the first message arrives.
    /// </summary>
    public PointEventHandler(
        ILogger<PointEventHandler> logger,
        IEventTypeProvider eventTypeProvider,
        ISdkStatePublisher statePublisher,
        ISdkEventPublisher eventPublisher)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _statePublisher = statePublisher ?? throw new ArgumentNullException(nameof(statePublisher));
        _eventPublisher = eventPublisher ?? throw new ArgumentNullException(nameof(eventPublisher));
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

        // Type patterns also match subclasses of these two message types, so derived messages are
        // accepted as well.
        return message switch
        {
            PointAddedEvent => true,
            PointStateChangedEvent => true,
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

        // Any message that CanHandle would reject finishes at once and publishes nothing.
        return message switch
        {
            PointAddedEvent pointAddedEvent => OnPointAddedEventAsync(context, pointAddedEvent),
            PointStateChangedEvent pointStateChangedEvent => OnPointStateChangedEventAsync(context, pointStateChangedEvent),
            _ => Task.CompletedTask,
        };
    }

    private async Task OnPointAddedEventAsync(ControlPanelContext context, PointAddedEvent message)
    {
        // Both values always produce one id each. For example, status Open and fault state
        // Bypassed give "POINT.ST.OPEN" and "POINT.FAULT.ST.BYPASSED".
        var eventTypes = new[]
        {
            GetEventType(message.PointStatus),
            GetEventType(message.PointFaultState),
        };
        await ProcessEventsAsync(context, message.PointNumber, eventTypes);

        // Two separate keys keep status and fault state apart within one StateChangedEvent. For
        // example, Normal with Faulted publishes INTRUSION_POINT=NORMAL and
        // INTRUSION_POINT_FAULTED=FAULTED.
        var states = new Dictionary<string, string>
        {
            // SF 513853: Write distinct state values
            { "INTRUSION_POINT", GetStateValue(message.PointStatus) },
            { "INTRUSION_POINT_FAULTED", GetStateValue(message.PointFaultState) },
        };
        await ProcessStatesAsync(context, message.PointNumber, states);
    }

    /// <summary>
    /// Uses the same mapping as a newly added point, but reads the New* values. Both ids and both
    /// state values are built from the message, whichever of the two actually changed.
    /// </summary>
    private async Task OnPointStateChangedEventAsync(ControlPanelContext context, PointStateChangedEvent message)
    {
        var eventTypes = new[]
        {
            GetEventType(message.NewPointStatus),
            GetEventType(message.NewPointFaultState),
        };
        await ProcessEventsAsync(context, message.PointNumber, eventTypes);

        var states = new Dictionary<string, string>
        {
            // SF 513853: Write distinct state values
            { "INTRUSION_POINT", GetStateValue(message.NewPointStatus) },
            { "INTRUSION_POINT_FAULTED", GetStateValue(message.NewPointFaultState) },
        };
        await ProcessStatesAsync(context, message.PointNumber, states);
    }

    /// <summary>
    /// Sends the state information for the different intrusion property types of a sdk point.
    /// </summary>
    /// <param name="context">The panel context.</param>
    /// <param name="pointNum">The point number.</param>
    /// <param name="states">The dictionary of the new point states.</param>
    /// <returns>Returns a task.</returns>
    private async Task ProcessStatesAsync(ControlPanelContext context, int pointNum, Dictionary<string, string> states)
    {
        // With nothing to report, the method returns before looking up the point, so no empty
        // state event is published.
        if (states is null || states.Count == 0)
        {
            return;
        }

        // Looks up the point number among the panel's points. The published state is keyed by the
        // point's Id, not by its number.
        var point = context.GetPoint(pointNum);
        if (point == null)
        {
            _logger.LogError("Ignoring state update, because no identifier found for point '{0}'.", pointNum);
            return;
        }

        // Notify detached state model
        var stateChangedEvent = new StateChangedEvent(point.Id, context.Panel.DivisionId, states);
        await _statePublisher.PublishAsync(stateChangedEvent);
    }

    /// <summary>
    /// Sends the event information.
    /// </summary>
    /// <param name="context">The panel context.</param>
    /// <param name="pointNum">The point number.</param>
    /// <param name="eventTypeIds">The event type IDs.</param>
    /// <returns>Returns a task.</returns>
    private async Task ProcessEventsAsync(ControlPanelContext context, int pointNum, IEnumerable<string> eventTypeIds)
    {
        // Returns early on a null or empty sequence. The sequence is enumerated again below, so a
        // one-shot enumerable would be read twice.
        if (eventTypeIds is null || !eventTypeIds.Any())
        {
            return;
        }

        var point = context.GetPoint(pointNum);
        if (point == null)
        {
            _logger.LogError("Ignoring state update, because no identifier found for point '{0}'.", pointNum);
            return;
        }

        // The area lookup runs only when the point carries an AreaId. Otherwise the events are
        // published with no area.
        var area = point.AreaId != null ? context.GetArea(point.AreaId) : null;
        // Read once so that every event built from this message carries the same timestamp.
        var timeStampNow = DateTime.UtcNow;

        // This query is lazy, so the provider is called while the loop runs. Unsupported ids are
        // filtered out silently, with no log entry.
        var eventTypes = eventTypeIds.Select(x => _eventTypeProvider.GetEventType(x)).Where(x => x != null);
        foreach (var eventType in eventTypes)
        {
            var intrusionEvent = BuildIntrusionEvent(context, point, area, timeStampNow, eventType);
            // Each publish is awaited in turn, so the status event goes out before the fault
            // event.
            await _eventPublisher.PublishAsync(intrusionEvent);
        }
    }

    /// <summary>
    /// Takes the message text from the "AmsEventType.Format" property, or null when the event type
    /// has none.
    /// </summary>
    private static string? GetEventMessage(EventType eventType)
        => eventType.Properties.TryGetValue("AmsEventType.Format", out var value) ? value : null;

    /// <summary>
    /// Any status value without its own case maps to "POINT.ST.UNKNOWN", so the resulting id is
    /// never null.
    /// </summary>
    private static string GetEventType(PointStatuses pointStatus)
    {
        return pointStatus switch
        {
            PointStatuses.Normal => "POINT.ST.NORMAL",
            PointStatuses.Missing => "POINT.ST.MISSING",
            PointStatuses.Open => "POINT.ST.OPEN",
            PointStatuses.Short => "POINT.ST.SHORT",
            _ => "POINT.ST.UNKNOWN",
        };
    }

    /// <summary>
    /// Unmatched fault states fall back to "POINT.FAULT.ST.UNKNOWN".
    /// </summary>
    private static string GetEventType(PointFaultStates pointFaultState)
    {
        return pointFaultState switch
        {
            PointFaultStates.Normal => "POINT.FAULT.ST.NORMAL",
            PointFaultStates.Bypassed => "POINT.FAULT.ST.BYPASSED",
            PointFaultStates.Faulted => "POINT.FAULT.ST.FAULTED",
            _ => "POINT.FAULT.ST.UNKNOWN",
        };
    }

    /// <summary>
    /// Returns the same word that ends the matching event type id. For example, Open gives "OPEN"
    /// here and "POINT.ST.OPEN" above.
    /// </summary>
    private static string GetStateValue(PointStatuses pointStatus)
    {
        return pointStatus switch
        {
            PointStatuses.Normal => "NORMAL",
            PointStatuses.Missing => "MISSING",
            PointStatuses.Open => "OPEN",
            PointStatuses.Short => "SHORT",
            _ => "UNKNOWN",
        };
    }

    /// <summary>
    /// Unmatched fault states map to "UNKNOWN", the same fallback the event ids use.
    /// </summary>
    private static string GetStateValue(PointFaultStates pointFaultState)
    {
        return pointFaultState switch
        {
            PointFaultStates.Normal => "NORMAL",
            PointFaultStates.Bypassed => "BYPASSED",
            PointFaultStates.Faulted => "FAULTED",
            _ => "UNKNOWN",
        };
    }

    /// <summary>
    /// Every entity uses the panel's DivisionId. The event is marked Transient only when the event
    /// type carries the "Transient" tag.
    /// </summary>
    private static IntrusionEvent BuildIntrusionEvent(ControlPanelContext context, SdkPanelPoint point, SdkPanelArea? area, DateTime timeStampNow, EventType eventType)
        => new()
        {
            Panel = new Entity(context.Panel.Id, context.Panel.DivisionId, context.Panel.Name),
            Area = area is null ? null : new Entity(area.Id, context.Panel.DivisionId, area.Name),
            Point = new Entity(point.Id, context.Panel.DivisionId, point.Name),
            EventTypeId = eventType.Id,
            Timestamp = timeStampNow,
            Message = GetEventMessage(eventType),
            Transient = eventType.Tags.Contains("Transient"),
        };
}
