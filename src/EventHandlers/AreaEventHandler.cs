/*
 * Turns area messages from an intrusion control panel into published intrusion events and state
 * updates. CanHandle accepts three area message kinds, and HandleAsync sends each to its own
 * handler. Each handler first publishes events, either arm and ready-to-arm transitions or newly
 * raised alarms, then publishes one StateChangedEvent whose string values are keyed by state type
 * name. Every publish step looks up the area in the ControlPanelContext by its number; if it is
 * missing, the step logs an error and publishes nothing. Event type ids are strings built here and
 * resolved through the event type provider, and ids it does not know are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.EventHandlers
{
    internal sealed class AreaEventHandler : IEventMessageHandler
    {
        /// <summary>
        /// Keys of the state dictionary sent in StateChangedEvent; each handler fills only the keys
        /// its message carries data for.
        /// </summary>
        private const string NumAlarmsStateTypeName = "INTRUSION_AREA_NUMALARMS";
        private const string AreaStateTypeName = "INTRUSION_AREA";
        private const string ReadyToArmStateTypeName = "INTRUSION_AREA_READY_TO_ARM";

        private readonly ILogger<AreaEventHandler> _logger;
        private readonly ISdkStatePublisher _statePublisher;
        private readonly ISdkEventPublisher _eventPublisher;
        private readonly IEventTypeProvider _eventTypeProvider;

        /// <summary>
        /// All four dependencies are required; a null argument throws ArgumentNullException.
        /// </summary>
        public AreaEventHandler(
            ILogger<AreaEventHandler> logger,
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
        /// Must accept exactly the types matched in HandleAsync's switch; a type accepted here but
        /// not matched there reaches the default branch and is dropped without any output.
        /// </summary>
        public bool CanHandle(PanelMessageBase message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            return message is AreaAddedEvent or AreaArmStateEvent or AreaAlarmStateEvent;
        }

        /// <summary>
        /// Returns the chosen handler's task as is, so any exception from publishing surfaces when
        /// the caller awaits it.
        /// </summary>
        public Task HandleAsync(ControlPanelContext context, PanelMessageBase message)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            switch (message)
            {
                case AreaAddedEvent areaAddedMessage: return OnAreaAddedEventAsync(context, areaAddedMessage);
                case AreaArmStateEvent areaArmStateMessage: return OnAreaArmStateChangedEventAsync(context, areaArmStateMessage);
                case AreaAlarmStateEvent areaAlarmStateMessage: return OnAreaAlarmStateChangedEventAsync(context, areaAlarmStateMessage);
                default: return Task.CompletedTask;
            }
        }

        /// <summary>
        /// An added area publishes its ready-to-arm and arm state events and then a full state
        /// snapshot. Its alarms only count toward NUMALARMS here; no alarm events are raised for
        /// them.
        /// </summary>
        private async Task OnAreaAddedEventAsync(ControlPanelContext context, AreaAddedEvent message)
        {
            // Events are published in array order: ready-to-arm first, then arm state.
            var eventTypes = new[] { GetEventType(message.NewReadyToArm), GetEventType(message.NewAreaArmState) };
            await ProcessEventsAsync(context, message.AreaNumber, eventTypes);

            var states = new Dictionary<string, string>
            {
                { NumAlarmsStateTypeName, message.NewAlarmList.Count.ToString()  },
                { AreaStateTypeName, GetStateValue(message.NewAreaArmState) },
                { ReadyToArmStateTypeName, GetStateValue(message.NewReadyToArm) }
            };

            await ProcessStatesAsync(context, message.AreaNumber, states);
        }

        /// <summary>
        /// Both events are published on every arm state message; the shown code does not compare
        /// against earlier values, so an unchanged ready flag is sent again.
        /// </summary>
        private async Task OnAreaArmStateChangedEventAsync(ControlPanelContext context, AreaArmStateEvent message)
        {
            var eventTypes = new[] { GetEventType(message.NewReadyToArm), GetEventType(message.NewAreaArmState) };
            await ProcessEventsAsync(context, message.AreaNumber, eventTypes);

            var states = new Dictionary<string, string>
            {
                { AreaStateTypeName, GetStateValue(message.NewAreaArmState) },
                { ReadyToArmStateTypeName, GetStateValue(message.NewReadyToArm) }
            };

            await ProcessStatesAsync(context, message.AreaNumber, states);
        }

        /// <summary>
        /// Only alarms that were not already in the previous list become events, but the alarm
        /// count state is always sent.
        /// </summary>
        private async Task OnAreaAlarmStateChangedEventAsync(ControlPanelContext context, AreaAlarmStateEvent message)
        {
            // Example: previous list holds alarm type A on point 5, new list holds A on point 5
            // and B on point 7; only B on point 7 is published, and NUMALARMS becomes "2".
            List<Alarm> newAlarms = await GetNewAlarmsAsync(message.NewAlarmList, message.PreviousAlarmList);
            await this.ProcessAlarmsAsync(context, message.AreaNumber, newAlarms);


            var states = new Dictionary<string, string>
            {
                { NumAlarmsStateTypeName, message.NewAlarmList.Count.ToString()  }
            };

            await ProcessStatesAsync(context, message.AreaNumber, states);
        }

        /// <summary>
        /// An empty or null dictionary publishes nothing and skips the area lookup.
        /// </summary>
        private async Task ProcessStatesAsync(ControlPanelContext context, int areaNum, Dictionary<string, string> states)
        {
            if (states == null || states.Count == 0)
            {
                return;
            }

            // An area with no known identifier cannot be addressed, so the update is logged and
            // dropped rather than thrown.
            SdkPanelArea area = context.GetArea(areaNum);
            if (area == null)
            {
                _logger.LogError("Ignoring state update, because no identifier found for area '{0}'.", areaNum);
                return;
            }

            StateChangedEvent evt = new StateChangedEvent(area.Id, context.Panel.DivisionId, states);
            await _statePublisher.PublishAsync(evt);
        }

        /// <summary>
        /// Ids the provider does not recognise are filtered out silently, unlike
        /// ProcessAlarmsAsync, which logs a warning for each one.
        /// </summary>
        private async Task ProcessEventsAsync(ControlPanelContext context, int areaNum, IEnumerable<string> eventTypeIds)
        {
            if (eventTypeIds == null || !eventTypeIds.Any())
            {
                return;
            }

            SdkPanelArea area = context.GetArea(areaNum);
            if (area == null)
            {
                _logger.LogError("Ignoring state update, because no identifier found for area '{0}'.", areaNum);
                return;
            }

            // One timestamp is taken per call, so every event published from the same message
            // carries the same time.
            var timeStampNow = DateTime.UtcNow;

            var eventTypes = eventTypeIds.Select(x => _eventTypeProvider.GetEventType(x)).Where(x => x != null);
            foreach (var eventType in eventTypes)
            {
                var evt = BuildIntrusionEvent(context, area, timeStampNow, eventType);
                await _eventPublisher.PublishAsync(evt);
            }
        }

        /// <summary>
        /// Each alarm maps to one event; alarms whose type has no matching event type are logged as
        /// warnings and skipped.
        /// </summary>
        private async Task ProcessAlarmsAsync(ControlPanelContext context, int areaNum, IEnumerable<Alarm> alarms)
        {
            if (alarms == null || !alarms.Any())
            {
                return;
            }

            SdkPanelArea area = context.GetArea(areaNum);
            if (area == null)
            {
                _logger.LogError("Ignoring state update, because no identifier found for area '{0}'.", areaNum);
                return;
            }

            var timeStampNow = DateTime.UtcNow;

            foreach (var alarm in alarms)
            {
                // The id comes from the enum member name in upper case, so a member named
                // Intrusion would give "AREA.ALARM.INTRUSION"; renaming an enum member changes the
                // id looked up.
                var eventTypeId = $"AREA.ALARM.{alarm.AlarmType.ToString().ToUpperInvariant()}";
                var eventType = _eventTypeProvider.GetEventType(eventTypeId);
                if (eventType == null)
                {
                    _logger.LogWarning("Ignoring alarm, because alarm type '{0}' is not supported.", alarm.AlarmType);
                    continue;
                }

                // Only point alarms carry a point; for other item types ItemNumber is ignored and
                // the event has no Point.
                var itemNumber = alarm.ItemType != AlarmEventDetailTypes.Point ? null : (int?)alarm.ItemNumber;
                var evt = BuildIntrusionEvent(context, area, timeStampNow, eventType, itemNumber);
                await _eventPublisher.PublishAsync(evt);
            }
        }

        /// <summary>
        /// Returns the raw format text from the event type's "AmsEventType.Format" property, or
        /// null when it is absent. Nothing is substituted into it here.
        /// </summary>
        private static string GetEventMessage(EventType eventType)
        {
            if (!eventType.Properties.TryGetValue("AmsEventType.Format", out string amsMessageFormat))
            {
                return null;
            }

            return amsMessageFormat;
        }

        /// <summary>
        /// Runs synchronously and wraps the result in a completed task. Alarms match when
        /// AlarmType, ItemType and ItemNumber are all equal. If either list is empty, the new list
        /// is returned as a copy, which is empty when the new list is empty. A null list throws.
        /// </summary>
        private static Task<List<Alarm>> GetNewAlarmsAsync(IReadOnlyCollection<Alarm> newAlarms, IReadOnlyCollection<Alarm> previousAlarms)
        {
            if (previousAlarms.Count == 0 || newAlarms.Count == 0)
            {
                return Task.FromResult(newAlarms.ToList());
            }

            return Task.FromResult(newAlarms
                .Where(newAlarm => !previousAlarms.Any(previousAlarm =>
                    previousAlarm.AlarmType == newAlarm.AlarmType &&
                    previousAlarm.ItemType == newAlarm.ItemType &&
                    previousAlarm.ItemNumber == newAlarm.ItemNumber))
                .ToList());
        }

        /// <summary>
        /// NotSet has no case here and becomes "UNKNOWN", while GetEventType maps it to its own id.
        /// </summary>
        private static string GetStateValue(AreaArmingStates areaArmState)
        {
            switch (areaArmState)
            {
                case AreaArmingStates.AllOnEntryDelay: return "ALL_ON_ENTRY_DELAY";
                case AreaArmingStates.AllOnExitDelay: return "ALL_ON_EXIT_DELAY";
                case AreaArmingStates.AllOnInstantArmed: return "ALL_ON_INSTANT_ARMED";
                case AreaArmingStates.AreaDisabled: return "AREA_DISABLED";
                case AreaArmingStates.AreaOn: return "AREA_ON";
                case AreaArmingStates.AreaDisarmed: return "AREA_DISARMED";
                case AreaArmingStates.PartOnDelay: return "PART_ON_DELAY";
                case AreaArmingStates.PartOnEntryDelay: return "PART_ON_ENTRY_DELAY";
                case AreaArmingStates.PartOnExitDelay: return "PART_ON_EXIT_DELAY";
                case AreaArmingStates.PartOnInstant: return "PART_ON_INSTANT";
                default: return "UNKNOWN";
            }
        }

        /// <summary>
        /// The returned ids must exist in the event type provider; any that are missing are skipped
        /// in ProcessEventsAsync without a log entry.
        /// </summary>
        private static string GetEventType(AreaArmingStates areaArmState)
        {
            switch (areaArmState)
            {
                case AreaArmingStates.AllOnEntryDelay: return "AREA.ST.ALL_ON_ENTRY_DELAY";
                case AreaArmingStates.AllOnExitDelay: return "AREA.ST.ALL_ON_EXIT_DELAY";
                case AreaArmingStates.AllOnInstantArmed: return "AREA.ST.ALL_ON_INSTANT_ARMED";
                case AreaArmingStates.AreaDisabled: return "AREA.ST.AREA_DISABLED";
                case AreaArmingStates.AreaOn: return "AREA.ST.AREA_ON";
                case AreaArmingStates.AreaDisarmed: return "AREA.ST.AREA_DISARMED";
                case AreaArmingStates.PartOnDelay: return "AREA.ST.PART_ON_DELAY";
                case AreaArmingStates.PartOnEntryDelay: return "AREA.ST.PART_ON_ENTRY_DELAY";
                case AreaArmingStates.PartOnExitDelay: return "AREA.ST.PART_ON_EXIT_DELAY";
                case AreaArmingStates.PartOnInstant: return "AREA.ST.PART_ON_INSTANT";
                case AreaArmingStates.NotSet: return "AREA.ST.NOT_SET";
                default: return "AREA.ST.UNKNOWN";
            }
        }

        /// <summary>
        /// State value for the INTRUSION_AREA_READY_TO_ARM key.
        /// </summary>
        private static string GetStateValue(bool readyToArmState)
        {
            return readyToArmState ? "READY" : "NOT_READY";
        }

        /// <summary>
        /// Event id paired with the ready state value above, for example true gives
        /// "AREA.ST.RDY2ARM.READY".
        /// </summary>
        private static string GetEventType(bool readyToArmState)
        {
            return readyToArmState ? "AREA.ST.RDY2ARM.READY" : "AREA.ST.RDY2ARM.NOT_READY";
        }

        /// <summary>
        /// Panel, area and point entities all use the panel's DivisionId. The optional pointNo is
        /// passed only for point alarms.
        /// </summary>
        private static IntrusionEvent BuildIntrusionEvent(
            ControlPanelContext context,
            SdkPanelArea area,
            DateTime timeStampNow,
            EventType eventType,
            int? pointNo = null)
        {
            Entity point = null;
            if (pointNo.HasValue)
            {
                SdkPanelPoint p = context.GetPoint(pointNo.Value);
                // If the panel has no point with that number, the event is still built, with Point
                // left null.
                point = p == null ? null : new Entity(p.Id, context.Panel.DivisionId, p.Name);
            }

            return new IntrusionEvent
            {
                Panel = new Entity(context.Panel.Id, context.Panel.DivisionId, context.Panel.Name),
                Area = new Entity(area.Id, context.Panel.DivisionId, area.Name),
                EventTypeId = eventType.Id,
                Timestamp = timeStampNow,
                Message = GetEventMessage(eventType),
                Point = point
            };
        }
    }
}
