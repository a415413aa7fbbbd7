/*
 * Turns an IntrusionEvent into an EventSpecification and publishes it. PublishAsync requires the
 * event and its panel entity id and logs the event. When a username is present, it looks up the
 * panel user on that panel, then builds the command with CreateCommand and sends it with the
 * caller's cancellation token. CreateCommand derives a repeatable event id from the panel and
 * event number when there is a number. It also gathers point details into tags and fills the
 * person fields from the looked-up user, which may be null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Ace.Integration.Models;
using Ixdalin.Intrusion.Ace.Integration.Services;
using Ixdalin.Intrusion.Domain.Common;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Publisher
{
    internal sealed class SdkEventPublisher : ISdkEventPublisher
    {
        private readonly ILogger<SdkEventPublisher> _logger;
        private readonly IEventPublisher _eventPublisher;
        private readonly IAcePanelUserService _acePanelUserService;

        public SdkEventPublisher(ILogger<SdkEventPublisher> logger, IEventPublisher eventPublisher, IAcePanelUserService acePanelUserService)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventPublisher = eventPublisher ?? throw new ArgumentNullException(nameof(eventPublisher));
            _acePanelUserService = acePanelUserService ?? throw new ArgumentNullException(nameof(acePanelUserService));
        }

        public async Task PublishAsync(IntrusionEvent ev, CancellationToken cancellationToken = default)
        {
            if (ev == null)
            {
                throw new ArgumentNullException(nameof(ev));
            }

            // The panel entity id is needed for the user lookup and for the derived event id.
            if (ev.Panel == null || string.IsNullOrEmpty(ev.Panel.EntityId))
            {
                throw new ArgumentException("Invalid panel data", nameof(ev));
            }

            _logger.LogDebug(
                "Publishing event: Panel: {0} ({1}), Area: {2} ({3}), Point: {4} ({5}), UserName: {6}, EventType: {7}, Message: '{8}'",
                ev.Panel.EntityName,
                ev.Panel.EntityId,
                ev.Area?.EntityName,
                ev.Area?.EntityId,
                ev.Point?.EntityName,
                ev.Point?.EntityId,
                ev.UserName,
                ev.EventTypeId,
                ev.Message);

            // A null username skips the lookup, and the person fields of the command stay null.
            // The cancellation token applies only to the final publish, not to this lookup.
            var user = ev.UserName != null ? await _acePanelUserService.GetByUsernameAsync(ev.Panel.EntityId, ev.UserName) : null;
            await _eventPublisher.PublishAsync(CreateCommand(ev, user), cancellationToken);
        }

        private static EventSpecification CreateCommand(IntrusionEvent ev, AcePanelUser user)
        {
            if (ev == null)
            {
                throw new ArgumentNullException(nameof(ev));
            }

            // Generate a event id
            string uniqueEventId = ev.EventNumber == null
                ? Guid.NewGuid().ToString()
                : $"{ev.Panel.EntityId}-{ev.EventNumber}";

            // A tag is added only for a non-empty point field. Without a point the tags are an
            // empty dictionary, not null.
            var eventTags = new Dictionary<string, string>();
            if (ev.Point != null)
            {
                if (!string.IsNullOrEmpty(ev.Point.EntityId))
                {
                    eventTags.Add("PointId", ev.Point.EntityId);
                }

                if (!string.IsNullOrEmpty(ev.Point.EntityName))
                {
                    eventTags.Add("PointName", ev.Point.EntityName);
                }

                if (!string.IsNullOrEmpty(ev.Point.EntityDivisionId))
                {
                    eventTags.Add("PointDivisionId", ev.Point.EntityDivisionId);
                }
            }

            // The first Guid is new on each call and separate from uniqueEventId. With an event
            // number the id repeats for the same event, for example panel entity id "P1" and event
            // number 42 give "P1-42". Without a number the id is a random Guid.
            return new EventSpecification(
                Guid.NewGuid(),
                ev.EventTypeId,
                ev.Message,
                uniqueEventId,
                Constants.IntrusionDomainId,
                ev.Timestamp,
                ev.Panel.EntityId,
                ev.Panel.EntityName,
                ev.Panel.EntityDivisionId,
                user?.PersonId,
                user?.FirstName,
                user?.LastName,
                user?.PersonNo,
                user?.PersonDivisionId,
                null,
                null,
                null,
                ev.Area?.EntityId,
                ev.Area?.EntityName,
                ev.Area?.EntityDivisionId,
                ev.UserName,
                null,
                eventTags,
                ev.Transient);
        }
    }
}
