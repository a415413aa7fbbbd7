/*
 * Sends panel messages through TestHost and checks what the recording broker receives. Each test
 * connects a panel with ConnectAsync, which clears the records once ONLINE is published. It then
 * publishes messages on the SDK bus with Send and polls with WaitForState, WaitForEvent or
 * WaitFor, because handling runs asynchronously. Expected area, point and user ids come from the
 * in-memory Ace data that TestHost seeds. DecliningHandler is registered in one test to check that
 * a handler whose CanHandle returns false gets no calls.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.Intrusion.Ace.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.EventHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;
using Xunit;

namespace Ixdalin.Intrusion.Sdk.Integration.Tests;

public class MessageTests
{
    [Fact]
    public async Task Panel_state_messages_give_their_event_and_state()
    {
        // Its Calls count must stay zero, since CanHandle always returns false.
        var declining = new DecliningHandler();
        // The host registers it before the module, so it becomes one more IEventMessageHandler
        // beside the module's own.
        using var host = new TestHost(builder => builder.RegisterInstance(declining).As<IEventMessageHandler>());
        var p1 = await host.ConnectAsync("P1");
        // Each row gives the message, its expected event type, and the state key and value
        // published for panel P1. Event-log Overflow and Alert map to the same ALERT state but to
        // different event types.
        var cases = new (PanelMessageBase Message, string EventTypeId, string Key, string Value)[]
        {
            (new BatteryStateChangedEvent { NewBatteryState = BatteryStates.Ok }, "IPANEL.ST.BAT.OK", "POWER_BAT", "OK"),
            (new BatteryStateChangedEvent { NewBatteryState = BatteryStates.Alert }, "IPANEL.ST.BAT.ALERT", "POWER_BAT", "ALERT"),
            (new BatteryStateChangedEvent { NewBatteryState = BatteryStates.Missing }, "IPANEL.ST.BAT.MISSING", "POWER_BAT", "MISSING"),
            (new PowerStateChangedEvent { NewPowerState = PowerStates.Ok }, "IPANEL.ST.PWR.OK", "POWER_AC", "OK"),
            (new PowerStateChangedEvent { NewPowerState = PowerStates.Alert }, "IPANEL.ST.PWR.ALERT", "POWER_AC", "ALERT"),
            (new EventLogStateChangedEvent { NewEventLogState = EventLogStates.Ok }, "IPANEL.ST.EVENTLOG.OK", "EVENTLOG", "OK"),
            (new EventLogStateChangedEvent { NewEventLogState = EventLogStates.Overflow }, "IPANEL.ST.EVENTLOG.OVERFLOW", "EVENTLOG", "ALERT"),
            (new EventLogStateChangedEvent { NewEventLogState = EventLogStates.Alert }, "IPANEL.ST.EVENTLOG.ALERT", "EVENTLOG", "ALERT"),
            (new SessionClosedEvent(), "IPANEL.ST.CON.OFFLINE", "CONNECTION", "OFFLINE"),
        };

        foreach (var (message, eventTypeId, key, value) in cases)
        {
            // Clearing before each case lets Assert.Single below count only the events from this
            // message.
            host.Broker.Clear();
            host.Send(p1, message);
            // Waiting for the state first gives the event time to arrive before it is counted.
            host.WaitForState("P1", key, value);
            var ev = Assert.Single(host.Broker.Events);
            Assert.Equal((eventTypeId, "P1"), (ev.EventTypeId, ev.DeviceId));
        }

        // Checked after all nine messages, so no message type may reach the declining handler.
        Assert.Equal(0, declining.Calls);
    }

    [Fact]
    public async Task Event_log_line_gives_one_generic_event_with_area_and_user()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");

        // The log line holds a timestamp, a word, the text, and after the comma an area tag and a
        // user tag.
        host.Send(p1, new EventLogMessageEvent
        {
            EventLogNumber = 12,
            TimeStamp = new DateTime(2021, 10, 12, 10, 22, 0, DateTimeKind.Utc),
            LogMessage = "2021-10-12 10:22  Alarm Burglary zone, Ar-1 Us-7",
        });

        var ev = host.WaitForEvent(EventTypeConstants.GenericEvent);
        // Only the text between the first word and the comma is kept: "Alarm Burglary zone, ..."
        // gives "Burglary zone".
        Assert.Equal("Burglary zone", ev.Message);
        // The event id joins the panel id and EventLogNumber 12.
        Assert.Equal("P1-12", ev.EventId);
        // "Ar-1" resolves to the Ace area with ExternId 1 on P1, which is A1, "Hall".
        Assert.Equal(("A1", "Hall"), (ev.AreaId, ev.AreaName));
        // "Us-7" resolves to the seeded Ace user of P1 and that user's person data.
        Assert.Equal(("Us-7", "PER7", "Ada", "Stone"), (ev.UserName, ev.PersonId, ev.PersonFirstName, ev.PersonLastName));
        Assert.Equal(new DateTimeOffset(2021, 10, 12, 10, 22, 0, TimeSpan.Zero), ev.Timestamp);
        Assert.Single(host.Broker.Events);
        // An event-log line publishes an event only, with no state change.
        Assert.Empty(host.Broker.States);
    }

    [Fact]
    public async Task Event_log_lines_without_comma_user_or_prefix_keep_their_text()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");

        // With no comma, the whole text after the first word is kept, "Ar-1" included, and the
        // area comes from AreaNumber 2, which is A2.
        host.Send(p1, new EventLogMessageEvent { EventLogNumber = 1, AreaNumber = 2, LogMessage = "2021-10-12 10:23  Trouble Mains fail Ar-1" });
        // A line too short for the prefix keeps its text, and AreaNumber 9 matches no area, so the
        // area id is null.
        host.Send(p1, new EventLogMessageEvent { EventLogNumber = 2, AreaNumber = 9, LogMessage = "short" });
        // Text after the comma holds no area or user tag, and AreaNumber is left at its default,
        // so no area is set.
        host.Send(p1, new EventLogMessageEvent { EventLogNumber = 3, LogMessage = "2021-10-12 10:24  Fault Sensor, no area" });
        // The three sends need not be handled in order, so this waits for the count and looks
        // events up by id.
        TestHost.WaitFor(() => host.Broker.Events.Count == 3);

        var events = host.Broker.Events.ToDictionary(x => x.EventId);
        Assert.Equal(("Mains fail Ar-1", "A2"), (events["P1-1"].Message, events["P1-1"].AreaId));
        Assert.Equal(("short", null), (events["P1-2"].Message, events["P1-2"].AreaId));
        Assert.Equal(("Sensor", null), (events["P1-3"].Message, events["P1-3"].AreaId));
        // The null-coalescing check passes only when both UserName and PersonId are null.
        Assert.All(events.Values, x => Assert.Null(x.UserName ?? x.PersonId));
    }

    [Fact]
    public async Task Area_messages_give_ready_and_arming_events_and_states()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");

        // A new area that is ready, disarmed and has one alarm.
        host.Send(p1, new AreaAddedEvent
        {
            AreaNumber = 1,
            NewReadyToArm = true,
            NewAreaArmState = AreaArmingStates.AreaDisarmed,
            NewAlarmList = { new Alarm { AlarmType = AlarmTypes.FireAlarm } },
        });
        var added = host.WaitForState("A1", "INTRUSION_AREA", "AREA_DISARMED");
        // The alarm count is published as a string, here "1" for the single fire alarm.
        Assert.Equal(("READY", "1"), (added.States["INTRUSION_AREA_READY_TO_ARM"], added.States["INTRUSION_AREA_NUMALARMS"]));
        // Readiness is published before the arm state.
        Assert.Equal(new[] { "AREA.ST.RDY2ARM.READY", "AREA.ST.AREA_DISARMED" }, host.Broker.Events.Select(x => x.EventTypeId));
        Assert.All(host.Broker.Events, x => Assert.Equal(("A1", "P1"), (x.AreaId, x.DeviceId)));

        host.Broker.Clear();
        // NewReadyToArm is left false here, which gives NOT_READY.
        host.Send(p1, new AreaArmStateEvent { AreaNumber = 2, NewAreaArmState = AreaArmingStates.AllOnExitDelay });
        var armed = host.WaitForState("A2", "INTRUSION_AREA", "ALL_ON_EXIT_DELAY");
        Assert.Equal("NOT_READY", armed.States["INTRUSION_AREA_READY_TO_ARM"]);
        // An arm-state message publishes no alarm count.
        Assert.False(armed.States.ContainsKey("INTRUSION_AREA_NUMALARMS"));
        Assert.Equal(new[] { "AREA.ST.RDY2ARM.NOT_READY", "AREA.ST.ALL_ON_EXIT_DELAY" }, host.Broker.Events.Select(x => x.EventTypeId));
    }

    [Fact]
    public async Task Area_alarms_publish_only_new_alarms_and_always_the_count()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");
        // The same instance is placed in both alarm lists below, so it counts as an alarm already
        // known.
        var fire = new Alarm { AlarmType = AlarmTypes.FireAlarm, ItemType = AlarmEventDetailTypes.Area, ItemNumber = 1 };

        host.Send(p1, new AreaAlarmStateEvent
        {
            AreaNumber = 1,
            PreviousAlarmList = { fire },
            NewAlarmList = { fire, new Alarm { AlarmType = AlarmTypes.BurglaryAlarm, ItemType = AlarmEventDetailTypes.Point, ItemNumber = 2 } },
        });

        // The count covers all current alarms, here the fire alarm plus the burglary alarm.
        host.WaitForState("A1", "INTRUSION_AREA_NUMALARMS", "2");
        // Only the burglary alarm is new, so it alone gives an event.
        var ev = Assert.Single(host.Broker.Events);
        Assert.Equal(("AREA.ALARM.BURGLARYALARM", "A1"), (ev.EventTypeId, ev.AreaId));
        // ItemNumber 2 with the Point item type is resolved to Ace point PT2.
        Assert.Equal(("PT2", "Window"), (ev.Tags["PointId"], ev.Tags["PointName"]));

        host.Broker.Clear();
        // An empty new list publishes a count of "0" and no event for the alarm that went away.
        host.Send(p1, new AreaAlarmStateEvent { AreaNumber = 1, PreviousAlarmList = { fire } });
        host.WaitForState("A1", "INTRUSION_AREA_NUMALARMS", "0");
        Assert.Empty(host.Broker.Events);
    }

    [Fact]
    public async Task Point_messages_give_point_and_fault_events_and_states()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");

        host.Send(p1, new PointAddedEvent { PointNumber = 1, PointStatus = PointStatuses.Open, PointFaultState = PointFaultStates.Bypassed });
        // Point ids come from ExternId: PointNumber 1 is PT1.
        var added = host.WaitForState("PT1", "INTRUSION_POINT", "OPEN");
        Assert.Equal("BYPASSED", added.States["INTRUSION_POINT_FAULTED"]);
        // The point status event comes before the fault event.
        Assert.Equal(new[] { "POINT.ST.OPEN", "POINT.FAULT.ST.BYPASSED" }, host.Broker.Events.Select(x => x.EventTypeId));
        // The area id comes from the point's own Ace area, A1 for PT1.
        Assert.All(host.Broker.Events, x => Assert.Equal(("A1", "PT1"), (x.AreaId, x.Tags["PointId"])));

        host.Broker.Clear();
        host.Send(p1, new PointStateChangedEvent { PointNumber = 2, NewPointStatus = PointStatuses.Normal, NewPointFaultState = PointFaultStates.Faulted });
        var changed = host.WaitForState("PT2", "INTRUSION_POINT_FAULTED", "FAULTED");
        Assert.Equal("NORMAL", changed.States["INTRUSION_POINT"]);
        Assert.Equal(new[] { "POINT.ST.NORMAL", "POINT.FAULT.ST.FAULTED" }, host.Broker.Events.Select(x => x.EventTypeId));
        // PT2 belongs to A2 in the Ace data.
        Assert.All(host.Broker.Events, x => Assert.Equal("A2", x.AreaId));
    }

    [Fact]
    public async Task Unknown_numbers_are_skipped_and_the_context_reloads_only_after_the_timeout()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");
        // Area 3 is added after connecting, so the panel's cached context does not contain it yet.
        host.Ace.Areas.Add(new AcePanelArea { Id = "A3", Name = "Yard", PanelId = "P1", ExternId = 3 });

        // Area 3 is not in the cached context and point 9 does not exist, so both messages are
        // skipped.
        host.Send(p1, new AreaArmStateEvent { AreaNumber = 3, NewAreaArmState = AreaArmingStates.AreaOn });
        host.Send(p1, new PointStateChangedEvent { PointNumber = 9 });
        host.Send(p1, new AreaArmStateEvent { AreaNumber = 1, NewAreaArmState = AreaArmingStates.AreaOn });
        host.WaitForState("A1", "INTRUSION_AREA", "AREA_ON");
        // Nothing may have been published for A3 or for a point.
        Assert.All(host.Broker.States, x => Assert.Equal("A1", x.EntityId));
        Assert.All(host.Broker.Events, x => Assert.Equal("A1", x.AreaId));

        // Another panel's session loads its own areas within the timeout.
        var p2 = await host.ConnectAsync("P2");
        // Area number 1 resolves within P2's own areas, giving B1 and not A1.
        host.Send(p2, new AreaArmStateEvent { AreaNumber = 1, NewAreaArmState = AreaArmingStates.AreaOn });
        host.WaitForState("B1", "INTRUSION_AREA", "AREA_ON");

        // A zero timeout makes the next message load the context again, and that reload finds A3.
        host.Options.ContextCacheTimeoutInSeconds = 0;
        host.Send(p1, new AreaArmStateEvent { AreaNumber = 3, NewAreaArmState = AreaArmingStates.AreaOn });
        host.WaitForState("A3", "INTRUSION_AREA", "AREA_ON");
    }
}

/// <summary>
/// A host's handler that takes no message; it counts the calls it gets all the same.
/// </summary>
internal sealed class DecliningHandler : IEventMessageHandler
{
    /// <summary>
    /// A public field, so that Interlocked.Increment can take it by ref.
    /// </summary>
    public int Calls;

    public bool CanHandle(PanelMessageBase message) => false;

    public Task HandleAsync(ControlPanelContext context, PanelMessageBase message)
    {
        // Interlocked keeps the count correct if calls arrive on several threads.
        Interlocked.Increment(ref Calls);
        return Task.CompletedTask;
    }
}
