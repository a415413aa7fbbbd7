// Stand-in for the host's message broker: the state and event contracts the library publishes,
// and one publisher that writes each published state and event as a line of JSON to the console.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.Intrusion.Domain.Common
{
    /// <summary>
    /// New state values of one entity (panel, area or point), keyed by state type.
    /// </summary>
    public class StateChangedEvent(string entityId, string divisionId, IDictionary<string, string> states)
    {
        public string EntityId { get; } = entityId;

        public string DivisionId { get; } = divisionId;

        public IDictionary<string, string> States { get; } = states;
    }

    public interface IStatePublisher
    {
        Task PublishAsync(StateChangedEvent stateChangedEvent);
    }

    public interface IEventPublisher
    {
        Task PublishAsync(EventSpecification eventSpecification, CancellationToken cancellationToken = default);
    }
}

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// An event as the broker carries it.
    /// </summary>
    public record EventSpecification(
        Guid Id,
        string EventTypeId,
        string Message,
        string EventId,
        string DomainId,
        DateTimeOffset Timestamp,
        string DeviceId,
        string DeviceName,
        string DeviceDivisionId,
        string PersonId,
        string PersonFirstName,
        string PersonLastName,
        string PersonNo,
        string PersonDivisionId,
        string SourceId,
        string SourceName,
        string SourceDivisionId,
        string AreaId,
        string AreaName,
        string AreaDivisionId,
        string UserName,
        string Details,
        IDictionary<string, string> Tags,
        bool Transient);
}

namespace Ixdalin.MessageBroker
{
    using Ixdalin.Intrusion.Domain.Common;

    /// <summary>
    /// Writes each published state and event as one JSON line to the console.
    /// </summary>
    public sealed class ConsoleBrokerPublisher : IStatePublisher, IEventPublisher
    {
        public Task PublishAsync(StateChangedEvent stateChangedEvent)
        {
            Console.WriteLine(JsonSerializer.Serialize(new { State = stateChangedEvent }));
            return Task.CompletedTask;
        }

        public Task PublishAsync(EventSpecification eventSpecification, CancellationToken cancellationToken = default)
        {
            Console.WriteLine(JsonSerializer.Serialize(new { Event = eventSpecification }));
            return Task.CompletedTask;
        }
    }
}
