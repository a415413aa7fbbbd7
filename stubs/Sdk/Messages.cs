// Stand-in for the panel SDK's messages. Commands keep their arguments readable; events have
// settable properties, so a test or the example can play the panel.
using System;
using System.Collections.Generic;
using Ixdalin.Security.Sdk.Dtos;
using Ixdalin.Security.Sdk.Enumerations;
using Ixdalin.Security.Sdk.Interfaces;

namespace Ixdalin.Security.Sdk.Messages
{
    /// <summary>
    /// Base of every command and event on the bus.
    /// </summary>
    public abstract class PanelMessageBase(int sessionId = 0) : IPanelMessage
    {
        public int SessionId { get; set; } = sessionId;
    }

    #region commands

    public class SyncPanelTimeCommand(int sessionId) : PanelMessageBase(sessionId);

    public class ActivateBellsCommand(int sessionId, List<int> areaNumbers) : PanelMessageBase(sessionId)
    {
        public List<int> AreaNumbers { get; } = areaNumbers;
    }

    public class SilenceBellsCommand(int sessionId, List<int> areaNumbers) : PanelMessageBase(sessionId)
    {
        public List<int> AreaNumbers { get; } = areaNumbers;
    }

    public class ResetSensorsCommand(int sessionId, List<int> areaNumbers) : PanelMessageBase(sessionId)
    {
        public List<int> AreaNumbers { get; } = areaNumbers;
    }

    public class ArmAreasCommand(int sessionId, List<int> areaNumbers, AreaCommands command, bool force) : PanelMessageBase(sessionId)
    {
        public List<int> AreaNumbers { get; } = areaNumbers;

        public AreaCommands Command { get; } = command;

        public bool Force { get; } = force;
    }

    public class BypassPointsCommand(int sessionId, List<int> pointNumbers) : PanelMessageBase(sessionId)
    {
        public List<int> PointNumbers { get; } = pointNumbers;
    }

    public class UnbypassPointsCommand(int sessionId, List<int> pointNumbers) : PanelMessageBase(sessionId)
    {
        public List<int> PointNumbers { get; } = pointNumbers;
    }

    #endregion
    #region session events

    public class SessionConnectedEvent : PanelMessageBase;

    public class SessionClosedEvent : PanelMessageBase;

    public class ReconnectingEvent : PanelMessageBase;

    public class SessionConnectFailedEvent : PanelMessageBase
    {
        public Exception Exception { get; set; }

        public string Message { get; set; }

        public string ActionResult { get; set; }
    }

    public class OutstandingReguestsChangedEvent : PanelMessageBase;

    public class PanelTimeEvent : PanelMessageBase;

    #endregion
    #region panel events

    public class BatteryStateChangedEvent : PanelMessageBase
    {
        public BatteryStates NewBatteryState { get; set; }
    }

    public class PowerStateChangedEvent : PanelMessageBase
    {
        public PowerStates NewPowerState { get; set; }
    }

    public class EventLogStateChangedEvent : PanelMessageBase
    {
        public EventLogStates NewEventLogState { get; set; }
    }

    public class EventLogMessageEvent : PanelMessageBase
    {
        public int EventLogNumber { get; set; }

        public DateTime TimeStamp { get; set; }

        public string LogMessage { get; set; }

        public int AreaNumber { get; set; }
    }

    public class EntityTextChangedEvent : PanelMessageBase
    {
        public EntityTextTypes EntityTextTypes { get; set; }

        public int EntityNumber { get; set; }

        public string EntityText { get; set; }
    }

    #endregion
    #region area and point events

    public class AreaAddedEvent : PanelMessageBase
    {
        public int AreaNumber { get; set; }

        public bool NewReadyToArm { get; set; }

        public AreaArmingStates NewAreaArmState { get; set; }

        public List<Alarm> NewAlarmList { get; set; } = new List<Alarm>();
    }

    public class AreaArmStateEvent : PanelMessageBase
    {
        public int AreaNumber { get; set; }

        public bool NewReadyToArm { get; set; }

        public AreaArmingStates NewAreaArmState { get; set; }
    }

    public class AreaAlarmStateEvent : PanelMessageBase
    {
        public int AreaNumber { get; set; }

        public List<Alarm> NewAlarmList { get; set; } = new List<Alarm>();

        public List<Alarm> PreviousAlarmList { get; set; } = new List<Alarm>();
    }

    public class PointAddedEvent : PanelMessageBase
    {
        public int PointNumber { get; set; }

        public PointStatuses PointStatus { get; set; }

        public PointFaultStates PointFaultState { get; set; }
    }

    public class PointStateChangedEvent : PanelMessageBase
    {
        public int PointNumber { get; set; }

        public PointStatuses NewPointStatus { get; set; }

        public PointFaultStates NewPointFaultState { get; set; }
    }

    #endregion
}
