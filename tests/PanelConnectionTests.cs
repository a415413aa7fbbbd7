/*
 * Tests connecting and disconnecting panels through IControlPanelService, checking the session
 * repository, the SessionManager's connection state and the published CONNECTION states and
 * events. Messages the service sends are seen on TestHost.Bus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Ixdalin.Security.Sdk;
using Ixdalin.Security.Sdk.Messages;
using Xunit;

namespace Ixdalin.Intrusion.Sdk.Integration.Tests;

public class PanelConnectionTests
{
    [Fact]
    public async Task Connect_stores_the_session_and_publishes_offline_then_online()
    {
        using var host = new TestHost();

        // The product id differs only in casing from the default "StandardPanel", and the connect
        // still succeeds.
        var session = await host.Container.Resolve<IControlPanelService>()
            .ConnectToPanelAsync(TestHost.Credential("P1", "standardPANEL"));

        var repository = host.Container.Resolve<IControlPanelSessionRepository>();
        Assert.Same(session, repository.GetSessionByPanelId("P1"));
        Assert.Same(session, repository.GetSessionById(session.SessionId));
        Assert.True(session.IsOnline);
        var online = host.WaitForState("P1", "CONNECTION", "ONLINE");
        // The first published state for the panel is OFFLINE, before ONLINE.
        Assert.Equal("OFFLINE", host.Broker.States.First().States["CONNECTION"]);
        // The division comes from the credential.
        Assert.Equal("D1", online.DivisionId);
        Assert.Equal("P1", host.WaitForEvent(EventTypeConstants.EventTypeId_PanelOnline).DeviceId);
        Assert.Contains(host.Bus, x => x is SyncPanelTimeCommand && x.SessionId == session.SessionId);

        // A second connect to the same panel keeps the stored session and ends the new SDK session.
        Assert.Same(session, await host.Container.Resolve<IControlPanelService>().ConnectToPanelAsync(TestHost.Credential("P1")));
        // The id after the stored session's id is checked: the session opened by the second
        // connect must not stay connected.
        Assert.False(host.Container.Resolve<SessionManager>().IsSessionConnected(session.SessionId + 1));
    }

    [Fact]
    public async Task Connect_with_an_unknown_product_id_throws_and_stores_nothing()
    {
        using var host = new TestHost();

        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => host.Container.Resolve<IControlPanelService>()
            .ConnectToPanelAsync(TestHost.Credential("P1", "NoSuchPanel")));

        // A failed connect leaves no session and publishes no state.
        Assert.Empty(host.Container.Resolve<IControlPanelSessionRepository>().GetAllSessions());
        Assert.Empty(host.Broker.States);
    }

    [Fact]
    public async Task Disconnect_publishes_offline_and_removes_the_session()
    {
        using var host = new TestHost();
        var session = await host.ConnectAsync("P1");

        host.Container.Resolve<IControlPanelService>().DisconnectSession(session.SessionId);

        host.WaitForState("P1", "CONNECTION", "OFFLINE");
        Assert.Null(host.Container.Resolve<IControlPanelSessionRepository>().GetSessionById(session.SessionId));
        Assert.False(host.Container.Resolve<SessionManager>().IsSessionConnected(session.SessionId));
    }

    [Fact]
    public void Disconnect_of_an_unknown_session_throws()
    {
        using var host = new TestHost();

        // A session id that was never stored makes disconnect throw KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => host.Container.Resolve<IControlPanelService>().DisconnectSession(42));
    }
}
