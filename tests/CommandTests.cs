/*
 * Checks that the command handlers turn command types and device ids into the right bus commands
 * and results. Each test builds a TestHost, connects panels by id and runs a command the way a
 * host does, by asking every registered ICommandHandler until one answers. It then inspects the
 * results and the messages in host.Bus. The assertions expect P1 and P2 as panels, A1 and A2 as
 * areas 1 and 2 of P1, B1 as area 1 of P2, and PT1 and PT2 as points 1 and 2 of P1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.Intrusion.Sdk.Integration.CommandHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;
using Xunit;

namespace Ixdalin.Intrusion.Sdk.Integration.Tests;

public class CommandTests
{
    /// <summary>
    /// Asks the handlers in turn, as a host does: the first non-null answer counts.
    /// </summary>
    private static async Task<T> FirstAnswerAsync<T>(TestHost host, System.Func<ICommandHandler, Task<T>> ask) where T : class
    {
        foreach (var handler in host.Container.Resolve<IEnumerable<ICommandHandler>>())
        {
            // The { } pattern matches only non-null values, so a handler that returns null for a
            // command type it does not take is skipped. Null comes back when no handler answers.
            if (await ask(handler) is { } answer)
            {
                return answer;
            }
        }

        return null;
    }

    /// <summary>
    /// With exactly one device id string, C# prefers the non-params overload below. So
    /// RunAsync(host, type, "P1") returns a single result, and only two or more ids come here.
    /// </summary>
    private static async Task<List<CommandHandlerResult>> RunAsync(TestHost host, string commandTypeId, params string[] deviceIds)
        => (await FirstAnswerAsync(host, x => x.HandleCommandAsync(commandTypeId, deviceIds)))?.ToList();

    private static Task<CommandHandlerResult> RunAsync(TestHost host, string commandTypeId, string deviceId)
        => FirstAnswerAsync(host, x => x.HandleCommandAsync(commandTypeId, deviceId));

    [Fact]
    public async Task Sync_time_goes_onto_the_bus_for_each_panel()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");
        var p2 = await host.ConnectAsync("P2");

        var results = await RunAsync(host, CommandTypeConstants.CommandTypeId_SyncTime, "P1", "P2");

        Assert.Equal(2, results.Count);
        Assert.All(results, x => Assert.True(x.Success));
        // Session ids are sorted so the check does not depend on the order in which the two
        // commands reach the bus.
        var synced = host.Bus.OfType<SyncPanelTimeCommand>().Select(x => x.SessionId).OrderBy(x => x);
        Assert.Equal(new[] { p1.SessionId, p2.SessionId }, synced);
    }

    [Fact]
    public async Task Panel_commands_report_unknown_and_offline_panels_and_unhandled_types()
    {
        using var host = new TestHost();
        await host.ConnectAsync("P1");
        var p2 = await host.ConnectAsync("P2");
        // Closing P2's session and waiting for its OFFLINE connection state makes the handler see
        // P2 as offline before the command runs.
        host.Send(p2, new SessionClosedEvent());
        host.WaitForState("P2", "CONNECTION", "OFFLINE");

        // P9 is not a connected panel and P2 is offline; both get error code 400, and neither gets
        // a SyncPanelTimeCommand.
        var results = await RunAsync(host, CommandTypeConstants.CommandTypeId_SyncTime, "P9", "P2");

        Assert.All(results, x => Assert.Equal(400, x.ErrorCode));
        // IPanel_Reboot is answered with a not-found result, while Door_Open gets no answer from
        // any handler at all.
        Assert.True((await RunAsync(host, "IPanel_Reboot", "P1")).IsNotFound);
        Assert.Null(await RunAsync(host, "Door_Open", "P1"));
        Assert.DoesNotContain(host.Bus, x => x is SyncPanelTimeCommand);
    }

    [Fact]
    public async Task Area_command_sends_one_command_per_panel_with_the_area_numbers()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");
        var p2 = await host.ConnectAsync("P2");

        // Three areas on two panels give one result and one ArmAreasCommand per panel, not per
        // area: P1 gets [1, 2] and P2 gets [1].
        var results = await RunAsync(host, CommandTypeConstants.CommandTypeId_AllOnDelay, "A1", "A2", "B1");

        Assert.Equal(2, results.Count);
        Assert.All(results, x => Assert.True(x.Success));
        var commands = host.Bus.OfType<ArmAreasCommand>().ToList();
        Assert.Equal(new[] { 1, 2 }, commands.Single(x => x.SessionId == p1.SessionId).AreaNumbers);
        Assert.Equal(new[] { 1 }, commands.Single(x => x.SessionId == p2.SessionId).AreaNumbers);
        Assert.All(commands, x => Assert.Equal(AreaCommands.ArmAllOnDelay, x.Command));
    }

    [Fact]
    public async Task Each_area_command_type_yields_its_command()
    {
        using var host = new TestHost();
        await host.ConnectAsync("P1");
        // Bell and sensor commands are checked for area number 2 of A2, and the arming commands
        // only for their AreaCommands value.
        var expected = new Dictionary<string, System.Func<PanelMessageBase, bool>>
        {
            [CommandTypeConstants.CommandTypeId_ActivateBell] = x => x is ActivateBellsCommand { AreaNumbers: [2] },
            [CommandTypeConstants.CommandTypeId_SilenceBell] = x => x is SilenceBellsCommand { AreaNumbers: [2] },
            [CommandTypeConstants.CommandTypeId_ResetSensors] = x => x is ResetSensorsCommand { AreaNumbers: [2] },
            [CommandTypeConstants.CommandTypeId_DisarmArea] = x => x is ArmAreasCommand { Command: AreaCommands.Disarm },
            [CommandTypeConstants.CommandTypeId_AllOnInstant] = x => x is ArmAreasCommand { Command: AreaCommands.ArmAllOnInstant },
            [CommandTypeConstants.CommandTypeId_AllOnDelay] = x => x is ArmAreasCommand { Command: AreaCommands.ArmAllOnDelay },
            [CommandTypeConstants.CommandTypeId_PartOnInstant] = x => x is ArmAreasCommand { Command: AreaCommands.ArmPartlyOnInstant },
            [CommandTypeConstants.CommandTypeId_PartOnDelay] = x => x is ArmAreasCommand { Command: AreaCommands.ArmPartlyOnDelay },
        };

        foreach (var (commandTypeId, isExpected) in expected)
        {
            // Clearing between types lets Single() see only the command of the current type.
            host.Bus.Clear();
            Assert.True((await RunAsync(host, commandTypeId, "A2")).Success);
            Assert.True(isExpected(host.Bus.Single()), commandTypeId);
        }

        // An unknown area yields a 400 result rather than a null one.
        Assert.Equal(400, (await RunAsync(host, CommandTypeConstants.CommandTypeId_DisarmArea, "A9")).ErrorCode);
    }

    [Fact]
    public async Task Point_commands_send_one_command_with_the_point_numbers()
    {
        using var host = new TestHost();
        var p1 = await host.ConnectAsync("P1");

        // Both points go into one BypassPointsCommand with numbers [1, 2], sent on P1's session.
        Assert.All(await RunAsync(host, CommandTypeConstants.CommandTypeId_Bypass, "PT1", "PT2"), x => Assert.True(x.Success));
        Assert.True((await RunAsync(host, CommandTypeConstants.CommandTypeId_UnBypass, "PT2")).Success);

        var bypass = Assert.IsType<BypassPointsCommand>(host.Bus.First());
        Assert.Equal(p1.SessionId, bypass.SessionId);
        Assert.Equal(new[] { 1, 2 }, bypass.PointNumbers);
        Assert.Equal(new[] { 2 }, Assert.IsType<UnbypassPointsCommand>(host.Bus.Last()).PointNumbers);
    }
}
