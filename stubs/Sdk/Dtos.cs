// Stand-in for the panel SDK's data objects: only the members the library uses.
using Ixdalin.Security.Sdk.Enumerations;

namespace Ixdalin.Security.Sdk.Dtos
{
    /// <summary>
    /// One alarm of an area, raised by the area itself or by one of its points.
    /// </summary>
    public class Alarm
    {
        public AlarmTypes AlarmType { get; set; }

        public AlarmEventDetailTypes ItemType { get; set; }

        public int ItemNumber { get; set; }
    }

    /// <summary>
    /// A stream of panel messages that a session asks for, with its poll intervals.
    /// </summary>
    public class RequestedEvent
    {
        public PanelEvents PanelEvent { get; set; }

        public int IntervalInSeconds { get; set; }

        public int MetadataRetrievalSeconds { get; set; }
    }
}
