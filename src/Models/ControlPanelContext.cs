/*
 * Holds one session's panel with its areas and points keyed by number, and answers lookups that
 * return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public class ControlPanelContext
    {
        private readonly IDictionary<int, SdkPanelArea> _areas;

        private readonly IDictionary<int, SdkPanelPoint> _points;

        public ControlPanelContext(
            int sessionId,
            SdkPanel panel,
            IDictionary<int, SdkPanelArea> areas,
            IDictionary<int, SdkPanelPoint> points)
        {
            // Session ids must be positive; zero or a negative id throws.
            if (sessionId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(sessionId));
            }

            Panel = panel ?? throw new ArgumentNullException(nameof(panel));
            SessionId = sessionId;

            // The dictionaries are kept by reference, not copied, so changes the caller makes
            // later show up in lookups.
            _areas = areas ?? throw new ArgumentNullException(nameof(areas));
            _points = points ?? throw new ArgumentNullException(nameof(points));
        }

        public int SessionId { get; }

        public SdkPanel Panel { get; }

        public SdkPanelArea GetArea(int number)
        {
            return _areas.TryGetValue(number, out var area) ? area : null;
        }

        public SdkPanelArea GetArea(string areaId)
        {
            // Scans all areas and returns the first one with an equal Id, so with duplicate ids
            // the one found depends on the dictionary's enumeration order.
            return _areas.Values.FirstOrDefault(x => x.Id == areaId);
        }

        public SdkPanelPoint GetPoint(int number)
        {
            return _points.TryGetValue(number, out var point) ? point : null;
        }
    }
}
