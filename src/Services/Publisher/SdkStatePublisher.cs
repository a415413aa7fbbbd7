using System;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Publisher
{
    /// <summary>
    /// Publisher to publish state change events to system bus. 
    /// </summary>
    internal sealed class SdkStatePublisher : ISdkStatePublisher
    {
        /// <summary>
        /// Thin adapter over the shared state publisher so panel code depends on the SDK-side
        /// interface.
        /// </summary>
        private readonly IStatePublisher _publisher;

        public SdkStatePublisher(IStatePublisher statePublisher)
        {
            _publisher = statePublisher ?? throw new ArgumentNullException(nameof(statePublisher));
        }

        /// <summary>
        /// Publish state change event.
        /// </summary>
        /// <param name="stateChangedEvent">The event to publish.</param>
        public Task PublishAsync(StateChangedEvent stateChangedEvent)
        {
            // Null is rejected here rather than passed to the underlying publisher.
            if (stateChangedEvent == null)
            {
                throw new ArgumentNullException(nameof(stateChangedEvent));
            }
            return _publisher.PublishAsync(stateChangedEvent);
        }
    }
}
