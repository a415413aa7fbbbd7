/*
 * Checks that the Autofac module with TestHost's registrations resolves what a host needs, and
 * that the event type provider returns known ids and null for others.
 */
using System.Linq;
using Autofac;
using Ixdalin.Intrusion.Sdk.Integration.CommandHandlers;
using Ixdalin.Intrusion.Sdk.Integration.EventHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Xunit;

namespace Ixdalin.Intrusion.Sdk.Integration.Tests;

public class WiringTests
{
    [Fact]
    public void Module_resolves_every_service_a_host_uses()
    {
        using var host = new TestHost();

        Assert.NotNull(host.Container.Resolve<IControlPanelService>());
        Assert.NotNull(host.Container.Resolve<IControlPanelSessionRepository>());
        Assert.NotNull(host.Container.Resolve<IEventTypeProvider>());
        // With no host handlers added, the module alone gives three command handlers and three
        // event message handlers.
        Assert.Equal(3, host.Container.Resolve<ICommandHandler[]>().Length);
        Assert.Equal(3, host.Container.Resolve<IEventMessageHandler[]>().Length);
    }

    [Fact]
    public void Event_type_provider_finds_known_ids_and_gives_null_for_others()
    {
        using var host = new TestHost();
        var provider = host.Container.Resolve<IEventTypeProvider>();

        var fireAlarm = provider.GetEventType(EventTypeConstants.EventTypeId_AreaAlarm_FireAlarm);
        Assert.Equal("AREA.ALARM.FIREALARM", fireAlarm.Id);
        Assert.Equal(Constants.IntrusionDomainId, fireAlarm.DomainId);
        // Alarm event types carry only the alarm category, while the panel-online type below
        // carries only the state category.
        Assert.Equal(new[] { EventTypeConstants.AlarmCategory }, fireAlarm.Categories);
        // The Format property holds the same text as the name.
        Assert.Equal(fireAlarm.Name, fireAlarm.Properties[EventTypeConstants.EventProperty_Format]);
        Assert.Equal(new[] { EventTypeConstants.StateCategory },
            provider.GetEventType(EventTypeConstants.EventTypeId_PanelOnline).Categories);
        Assert.Contains(provider.GetEventTypes(), x => x.Id == EventTypeConstants.GenericEvent);
        // No event type id appears twice in the list.
        Assert.Equal(provider.GetEventTypes().Count, provider.GetEventTypes().Select(x => x.Id).Distinct().Count());

        Assert.Null(provider.GetEventType("AREA.ALARM.NOSUCH"));
    }
}
