using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Sdk.Integration.Models;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;

/// <summary>
/// SDK Event Publisher Service
/// </summary>
public interface ISdkEventPublisher
{
    /// <summary>
    /// Publishes an event for a given event and cancellation token.
    /// </summary>
    /// <param name="ev">Intrusion event.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    Task PublishAsync(IntrusionEvent ev, CancellationToken cancellationToken = default);
}
