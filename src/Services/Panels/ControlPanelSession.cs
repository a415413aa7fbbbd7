/*
 * Holds one SDK session with a panel. ConnectAsync ends any earlier subscription and connection,
 * then subscribes to this session's messages on the shared message bus. It then asks the session
 * manager to connect with three requested event streams. Each incoming message is filtered, logged
 * and used to track point names and the online flag. Messages that at least one handler accepts
 * then go to those handlers with a context from the context factory. Disconnect and Dispose
 * release the subscription and close the SDK session, logging any errors instead of throwing them.
 */
using Ixdalin.Intrusion.Sdk.Integration.Configuration;
using Ixdalin.Intrusion.Sdk.Integration.EventHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Wrapper;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Messages;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels
{
    /// <summary>
    /// A CPSC control panel session implementation.
    /// Use a session when there is the need to directly communicate with a panel using the SDK.
    /// A CPSC session initiates the connection with the panel.
    /// </summary>
    internal sealed class ControlPanelSession : IControlPanelSession
    {
        private readonly ILogger<ControlPanelSession> _logger;
        private readonly ISessionManager _sessionManager;
        private readonly SdkOptions _options;
        private readonly IControlPanelContextFactory _contextFactory;
        private readonly IEnumerable<IEventMessageHandler> _eventHandlers;
        /// <summary>
        /// Point texts by entity number, written from the message callback. Repeated texts for the
        /// same number overwrite the earlier ones.
        /// </summary>
        private readonly ConcurrentDictionary<int, string> _pointNames;
        /// <summary>
        /// Null until the first ConnectAsync, and replaced on each later connect.
        /// </summary>
        private IDisposable _subscription;

        public ControlPanelSession(
            ILogger<ControlPanelSession> logger,
            ISessionManager sessionManager,
            SdkOptions options,
            PanelCredential credential,
            int sessionId,
            IControlPanelContextFactory contextFactory,
            IEnumerable<IEventMessageHandler> eventHandlers
        ) {
            // Zero and negative ids are rejected, the same range that
            // ControlPanelContextFactory.CreateAsync accepts.
            if (sessionId < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(sessionId), sessionId, "Session Id must be 1 or greater");
            }

            _options = options ?? throw new ArgumentNullException(nameof(options));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
            _eventHandlers = eventHandlers ?? throw new ArgumentNullException(nameof(eventHandlers));
            _contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));

            SessionId = sessionId;
            Credential = credential ?? throw new ArgumentNullException(nameof(credential));

            _pointNames = new ConcurrentDictionary<int, string>();
        }

        public PanelCredential Credential { get; }

        public int SessionId { get; }

        /// <summary>
        /// Starts false. Only message handling changes it: true after SessionConnectedEvent, false
        /// after SessionClosedEvent, unchanged for every other message.
        /// </summary>
        public bool IsOnline { get; private set; }

        public Task ConnectAsync()
        {
            // Well, disconnect first ...
            // nobody knows what might happen
            Disconnect();

            // The bus is shared through the session manager, so the SessionId filter keeps other
            // sessions' messages out.
            _subscription = _sessionManager
                .MessageBus
                .GetEvent<PanelMessageBase>()
                .Where(x => x.SessionId == SessionId)
                .Subscribe(HandlePanelEvent);
            // Each of the three streams takes its interval and metadata retrieval time from its
            // own options section.
            var requestedEvents = new List<RequestedEvent>
            {
                new RequestedEvent
                {
                    PanelEvent = PanelEvents.Contacts,
                    IntervalInSeconds = _options.AreaAndPointEventOptions.IntervalInSeconds,
                    MetadataRetrievalSeconds = _options.AreaAndPointEventOptions.MetadataRetrievalSeconds
                },
                new RequestedEvent
                {
                    PanelEvent = PanelEvents.Events,
                    IntervalInSeconds = _options.EventLogOptions.IntervalInSeconds,
                    MetadataRetrievalSeconds = _options.EventLogOptions.MetadataRetrievalSeconds
                },
                new RequestedEvent
                {
                    PanelEvent = PanelEvents.OperationState,
                    IntervalInSeconds = _options.PanelStateOptions.IntervalInSeconds,
                    MetadataRetrievalSeconds = _options.PanelStateOptions.MetadataRetrievalSeconds
                }
            };
            // The subscription is created before this call, so messages raised while connecting
            // already reach HandlePanelEvent.
            return _sessionManager.ConnectAutomationSession(SessionId, requestedEvents);
        }

        /// <summary>
        /// Subscribe needs a synchronous callback, so the returned task is not awaited here. Errors
        /// inside its try block are logged by the async method.
        /// </summary>
        private void HandlePanelEvent(PanelMessageBase message)
        {
            HandlePanelEventAsync(message);
        }

        /// <summary>
        /// Steps run in a fixed order: drop ignored types, log, store point names, update IsOnline,
        /// request a time sync on connect, then dispatch to handlers.
        /// </summary>
        private async Task HandlePanelEventAsync(PanelMessageBase message)
        {
            // Since we don't need them at the moment return
            if (new List<Type>
            {
                typeof(OutstandingReguestsChangedEvent),
                typeof(PanelTimeEvent)
            }.Contains(message.GetType()))
                return;

            LogReceivedPanelEvent(message);

            if (message is EntityTextChangedEvent entityTextChangedEvent)
            {
                StorePointNameFromMessage(entityTextChangedEvent);
            }

            // This runs before the handlers, so they already see the updated IsOnline for connect
            // and close messages.
            IsOnline = message switch
            {
                SessionConnectedEvent _ => true,
                SessionClosedEvent _ => false,
                _ => IsOnline
            };

            try
            {
                // Every SessionConnectedEvent publishes a SyncPanelTimeCommand, including those
                // raised after a reconnect.
                if (message is SessionConnectedEvent)
                {
                    _logger.LogInformation("Updating time to {0} for control panel {1}", DateTime.Now, SessionId);
                    _sessionManager.MessageBus.Publish(new SyncPanelTimeCommand(SessionId));
                }

                // Returning here keeps messages that no handler accepts from triggering the
                // context factory's reload.
                if (!_eventHandlers.Any(eventHandler => eventHandler.CanHandle(message)))
                    return;

                // This may reload areas and points when the factory's cache has expired.
                var context = await _contextFactory.CreateAsync(SessionId, Credential);

                // The handlers that accept the message get the same context; one failure is logged
                // but does not stop the others.
                await Task.WhenAll(_eventHandlers.Where(eventHandler => eventHandler.CanHandle(message)).Select(eventHandler => eventHandler.HandleAsync(context, message)));
            }
            catch (Exception ex)
            {
                // This covers failures of the time sync publish, context creation and the
                // handlers. Awaiting Task.WhenAll rethrows the first handler exception.
                _logger.LogError(ex, "Error while handling panel event");
            }
        }

        private void LogReceivedPanelEvent(PanelMessageBase message)
        {
            // Serializes the whole message to JSON on every call, even when trace logging is
            // disabled.
            _logger.LogTrace("Intrusion Panel {0} - {0}: {1}",
                   message.SessionId,
                   message.GetType().Name,
                   JsonConvert.SerializeObject(message));

            // Only these three message types get an extra log line, and every other type gets just
            // the trace entry.
            switch (message)
            {
                case SessionClosedEvent _:
                    _logger.LogInformation("Connection to panel {0} lost.", SessionId);
                    return;

                case ReconnectingEvent _:
                    _logger.LogInformation("Reconnecting to panel {0}", SessionId);
                    return;

                case SessionConnectFailedEvent failEvent:
                    _logger.LogError(failEvent.Exception, "Panel {0} Message \"{1}\" with action result \"{2}\"", failEvent.SessionId, failEvent.Message, failEvent.ActionResult.ToString());
                    break;
            }
        }

        private void StorePointNameFromMessage(EntityTextChangedEvent message)
        {
            // Only point texts are stored; area and other text types are ignored.
            if (message.EntityTextTypes != EntityTextTypes.Point) return;
            _pointNames.AddOrUpdate(message.EntityNumber, _ => message.EntityText, (_, __) => message.EntityText);
        }

        private void Disconnect()
        {
            // The subscription goes first so that no further messages are handled while the
            // session closes.
            _subscription?.Dispose();
            try
            {
                // The connected check and the caught exception let ConnectAsync continue with a
                // fresh connect whatever state the session was in.
                if (_sessionManager.IsSessionConnected(SessionId))
                {
                    _sessionManager.DisconnectSession(SessionId);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while disconnecting from session {0}", SessionId);
            }
        }

        public void Dispose()
        {
            _subscription?.Dispose();
            Disconnect();

            try
            {
                // This disconnect is called without the connected check, and its errors are logged
                // and not rethrown.
                _sessionManager.DisconnectSession(SessionId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while disposing session {0}", SessionId);
            }
        }
    }
}
