/*
 * Builds the context that event handlers get for a session, holding area and point dictionaries
 * keyed by ExternId. CreateAsync validates its input and then refreshes the cached dictionaries
 * when needed. The refresh runs under an async lock when either dictionary is missing or older
 * than ContextCacheTimeoutInSeconds. It then pairs the credential's panel identity with the cached
 * dictionaries. The dictionaries and their timestamp are instance state shared by every call, and
 * the lock makes concurrent refreshes run one at a time.
 */
using NeoSmart.AsyncLock;
using Ixdalin.Intrusion.Sdk.Integration.Configuration;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Intrusion.Sdk.Integration.Services.PanelAreas;
using Ixdalin.Intrusion.Sdk.Integration.Services.PanelPoints;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Panels
{
    internal sealed class ControlPanelContextFactory : IControlPanelContextFactory
    {
        private readonly ILogger<ControlPanelContextFactory> _logger;
        private readonly ISdkPanelAreaService _panelAreaService;
        private readonly ISdkPanelPointService _panelPointService;
        private readonly SdkOptions _options;

        private DateTime _lastUpdated;
        private Dictionary<int, SdkPanelArea> _areas;
        private Dictionary<int, SdkPanelPoint> _points;

        /// <summary>
        /// AsyncLock is used because the guarded section awaits service calls, which a C# lock
        /// statement cannot contain.
        /// </summary>
        private readonly AsyncLock _asyncLock = new AsyncLock();

        public ControlPanelContextFactory(
            ILogger<ControlPanelContextFactory> logger,
            ISdkPanelAreaService panelAreaService,
            ISdkPanelPointService panelPointService,
            SdkOptions sdkOptions
        ) {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _panelAreaService = panelAreaService ?? throw new ArgumentNullException(nameof(panelAreaService));
            _panelPointService = panelPointService ?? throw new ArgumentNullException(nameof(panelPointService));
            _options = sdkOptions ?? throw new ArgumentNullException(nameof(sdkOptions));
            // Seven days in the past. The first call reloads anyway, because both dictionaries are
            // still null.
            _lastUpdated = DateTime.UtcNow.AddDays(-7);
        }

        public async Task<ControlPanelContext> CreateAsync(int sessionId, PanelCredential credential)
        {
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            // Zero and negative session ids are rejected.
            if (sessionId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(sessionId));
            }

            await ReloadAreasAndPointsWhenNeededAsync(credential.PanelId);

            var sdkPanel = new SdkPanel(credential.PanelId, credential.PanelName, credential.PanelDivision);
            // A later reload assigns new dictionaries to the fields and leaves the instances
            // already passed to earlier contexts alone.
            return new ControlPanelContext(sessionId, sdkPanel, _areas, _points);
        }

        private async Task ReloadAreasAndPointsWhenNeededAsync(string panelId)
        {
            using (await _asyncLock.LockAsync())
            {
                // Example: with a timeout of 60, a reload done 45 s ago returns here and one done
                // 61 s ago reloads.
                if (null != _areas &&
                    null != _points &&
                    (DateTime.UtcNow.Subtract(_lastUpdated).TotalSeconds < _options.ContextCacheTimeoutInSeconds))
                {
                    // Not expired yet, no need to reload
                    return;
                }

                _logger.LogDebug("Reloading areas and points for panel {PanelId}", panelId);

                // The timestamp is set before the fetches, so the cache age counts from the start
                // of the reload. If a fetch throws, the timestamp is already new while the
                // dictionaries keep their previous values. Null dictionaries still force a reload
                // on the next call.
                _lastUpdated = DateTime.UtcNow;
                var sdkPanelAreas = await _panelAreaService.GetAllAsync(panelId);
                var sdkPanelPoints = await _panelPointService.GetAllAsync(panelId);
                // ToDictionary throws on a duplicate ExternId, and the exception reaches the
                // CreateAsync caller. If the points step fails, _areas is already replaced while
                // _points is not.
                _areas = sdkPanelAreas.ToDictionary(x => x.ExternId);
                _points = sdkPanelPoints.ToDictionary(x => x.ExternId);

                _logger.LogDebug("Areas and points for panel {PanelId} reloaded", panelId);
            }
        }
    }
}
