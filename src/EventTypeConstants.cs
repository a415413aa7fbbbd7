namespace Ixdalin.Intrusion.Sdk.Integration;

/// <summary>
/// Control panel EventType strings
/// </summary>
public static class EventTypeConstants
{
    /// <summary>
    /// Event separator
    /// </summary>
    public const string EventSeparator = ".EV.";

    /// <summary>
    /// State separator
    /// </summary>
    public const string StateSeparator = ".ST.";

    /// <summary>
    /// Alarm separator
    /// </summary>
    public const string AlarmSeparator = ".ALARM.";

    /// <summary>
    /// Generic Event
    /// </summary>
    public const string GenericEvent = "IPANEL.EV.GENERIC";

    /// <summary>
    /// Prefix.
    /// </summary>
    private const string PanelStatePrefix = "IPANEL.ST.";

    /// <summary>
    /// Connection prefix.
    /// </summary>
    public const string PanelConnection = "IPANEL.ST.CON.";

    /// <summary>
    /// Panel online.
    /// </summary>
    public const string EventTypeId_PanelOnline = $"{PanelConnection}ONLINE";

    /// <summary>
    /// Panel offline.
    /// </summary>
    public const string EventTypeId_PanelOffline = $"{PanelConnection}OFFLINE";

    /// <summary>
    /// Panel battery.
    /// </summary>
    private const string PanelBattery = $"{PanelStatePrefix}BAT.";

    /// <summary>
    /// Panel battery ok.
    /// </summary>
    public const string EventTypeId_PanelBatteryOK = $"{PanelBattery}OK";

    /// <summary>
    /// Panel battery missing.
    /// </summary>
    public const string EventTypeId_PanelBatteryMissing = $"{PanelBattery}MISSING";

    /// <summary>
    /// Panel battery alert.
    /// </summary>
    public const string EventTypeId_PanelBatteryAlert = $"{PanelBattery}ALERT";

    /// <summary>
    /// Panel battery unknown.
    /// </summary>
    public const string EventTypeId_PanelBatteryUnknown = $"{PanelBattery}UNKNOWN";

    /// <summary>
    /// Panel power.
    /// </summary>
    private const string PanelPower = $"{PanelStatePrefix}PWR.";

    /// <summary>
    /// Panel power ok.
    /// </summary>
    public const string EventTypeId_PanelPowerOk = $"{PanelPower}OK";

    /// <summary>
    /// Panel power alert.
    /// </summary>
    public const string EventTypeId_PanelPowerAlert = $"{PanelPower}ALERT";

    /// <summary>
    /// Panel power unknown.
    /// </summary>
    public const string EventTypeId_PanelPowerUnknown = $"{PanelPower}UNKNOWN";

    /// <summary>
    /// Panel event log.
    /// </summary>
    private const string PanelEventLog = $"{PanelStatePrefix}EVENTLOG.";

    /// <summary>
    /// Panel event log ok.
    /// </summary>
    public const string EventTypeId_PanelEventLogOk = $"{PanelEventLog}OK";

    /// <summary>
    /// Panel event log overflow.
    /// </summary>
    public const string EventTypeId_PanelEventLogOverflow = $"{PanelEventLog}OVERFLOW";

    /// <summary>
    /// Panel event log alert.
    /// </summary>
    public const string EventTypeId_PanelEventLogAlert = $"{PanelEventLog}ALERT";

    /// <summary>
    /// Panel event log unknown.
    /// </summary>
    public const string EventTypeId_PanelEventLogUnknown = $"{PanelEventLog}UNKNOWN";

    /// <summary>
    /// Prefix.
    /// </summary>
    private const string AreaStatePrefix = "AREA.ST.";

    /// <summary>
    /// Area State Event TypeEnum - ready
    /// </summary>
    /// <value>Area ready to arm</value>
    public const string EventTypeId_AreaState_AreaReadyToArm = $"{AreaStatePrefix}RDY2ARM.READY";

    /// <summary>
    /// Area State Event TypeEnum - not ready
    /// </summary>
    /// <value>Area not ready to arm</value>
    public const string EventTypeId_AreaState_AreaNotReadyToArm = $"{AreaStatePrefix}RDY2ARM.NOT_READY";

    /// <summary>
    /// Area State Event TypeEnum - all - on - entry - delay
    /// </summary>
    /// <value>All on entry delay</value>
    public const string EventTypeId_AreaState_AllOnEntryDelay = $"{AreaStatePrefix}ALL_ON_ENTRY_DELAY";

    /// <summary>
    /// Area State Event TypeEnum - all - on - exit - delay
    /// </summary>
    /// <value>All on exit delay</value>
    public const string EventTypeId_AreaState_AllOnExitDelay = $"{AreaStatePrefix}ALL_ON_EXIT_DELAY";

    /// <summary>
    /// Area State Event TypeEnum - all - on - instant - armed
    /// </summary>
    /// <value>All on instant armed</value>
    public const string EventTypeId_AreaState_AllOnInstantArmed = $"{AreaStatePrefix}ALL_ON_INSTANT_ARMED";

    /// <summary>
    /// Area State Event TypeEnum - disabled
    /// </summary>
    /// <value>The area is disabled</value>
    public const string EventTypeId_AreaState_Disabled = $"{AreaStatePrefix}AREA_DISABLED";

    /// <summary>
    /// Area State Event TypeEnum - area - on
    /// </summary>
    /// <value>The Area is On</value>
    public const string EventTypeId_AreaState_AreaOn = $"{AreaStatePrefix}AREA_ON";

    /// <summary>
    /// Area State Event TypeEnum - disarmed
    /// </summary>
    /// <value>The Area is disarmed</value>
    public const string EventTypeId_AreaState_Disarmed = $"{AreaStatePrefix}AREA_DISARMED";

    /// <summary>
    /// Area State Event TypeEnum - part - on - delay
    /// </summary>
    /// <value>The Area is in part on delay</value>
    public const string EventTypeId_AreaState_PartOnDelay = $"{AreaStatePrefix}PART_ON_DELAY";

    /// <summary>
    /// Area State Event TypeEnum - part - on - entry - delay
    /// </summary>
    /// <value>The Area is in part on entry delay</value>
    public const string EventTypeId_AreaState_PartOnEntryDelay = $"{AreaStatePrefix}PART_ON_ENTRY_DELAY";

    /// <summary>
    /// Area State Event TypeEnum - part - on - exit - delay
    /// </summary>
    /// <value>The Area is in part on exit delay</value>
    public const string EventTypeId_AreaState_PartOnExitDelay = $"{AreaStatePrefix}PART_ON_EXIT_DELAY";

    /// <summary>
    /// Area State Event TypeEnum - part - on - instant
    /// </summary>
    /// <value>The Area is in part on instant</value>
    public const string EventTypeId_AreaState_PartOnInstant = $"{AreaStatePrefix}PART_ON_INSTANT";

    /// <summary>
    /// Area not set value in event type
    /// </summary>
    public const string EventTypeId_AreaState_NotSet = $"{AreaStatePrefix}NOT_SET";

    /// <summary>
    /// Unknown area state
    /// </summary>
    public const string EventTypeId_AreaState_Unknown = $"{AreaStatePrefix}UNKNOWN";

    /// <summary>
    /// Prefix.
    /// </summary>
    private const string PointStatePrefix = "POINT.ST.";

    /// <summary>
    /// Point State Event TypeEnum - OPEN
    /// </summary>
    public const string EventTypeId_PointState_Open = $"{PointStatePrefix}OPEN";

    /// <summary>
    /// Point State Event TypeEnum - "NORMAL"
    /// </summary>
    public const string EventTypeId_PointState_Normal = $"{PointStatePrefix}NORMAL";

    /// <summary>
    /// Point State Event TypeEnum - "MISSING"
    /// </summary>
    public const string EventTypeId_PointState_Missing = $"{PointStatePrefix}MISSING";

    /// <summary>
    /// Point State Event TypeEnum - SHORT
    /// </summary>
    public const string EventTypeId_PointState_Short = $"{PointStatePrefix}SHORT";

    /// <summary>
    /// Point State Event TypeEnum - UNKNOWN
    /// </summary>
    public const string EventTypeId_PointState_Unknown = $"{PointStatePrefix}UNKNOWN";

    /// <summary>
    /// Prefix.
    /// </summary>
    private const string PointFaultedStatePrefix = "POINT.FAULT.ST.";

    /// <summary>
    /// The Point is normal.
    /// </summary>
    public const string EventTypeId_PointFaultedState_Normal = $"{PointFaultedStatePrefix}NORMAL";

    /// <summary>
    /// The Point is bypassed.
    /// </summary>
    public const string EventTypeId_PointFaultedState_Bypassed = $"{PointFaultedStatePrefix}BYPASSED";

    /// <summary>
    /// The Point is faulted.
    /// </summary>
    public const string EventTypeId_PointFaultedState_Faulted = $"{PointFaultedStatePrefix}FAULTED";

    /// <summary>
    /// The Point is Unknown.
    /// </summary>
    public const string EventTypeId_PointFaultedState_Unknown = $"{PointFaultedStatePrefix}UNKNOWN";

    /// <summary>
    /// Prefix.
    /// </summary>
    public const string AreaAlarmPrefix = "AREA.ALARM.";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmUnknown"
    /// </summary>
    public const string AreaAlarmUnknown = $"{AreaAlarmPrefix}UNKNOWN";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmBurglaryTrouble"
    /// </summary>
    public const string EventTypeId_AreaAlarm_BurglaryTrouble = $"{AreaAlarmPrefix}BURGLARYTROUBLE";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmBurglarySupervisory"
    /// </summary>
    public const string EventTypeId_AreaAlarm_BurglarySupervisory = $"{AreaAlarmPrefix}BURGLARYSUPERVISORY";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmGasTrouble"
    /// </summary>
    public const string EventTypeId_AreaAlarm_GasTrouble = $"{AreaAlarmPrefix}GASTROUBLE";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmGasSupervisory"
    /// </summary>
    public const string EventTypeId_AreaAlarm_GasSupervisory = $"{AreaAlarmPrefix}GASSUPERVISORY";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmFireTrouble"
    /// </summary>
    public const string EventTypeId_AreaAlarm_FireTrouble = $"{AreaAlarmPrefix}FIRETROUBLE";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmFireSuperVisory"
    /// </summary>
    public const string EventTypeId_AreaAlarm_FireSupervisory = $"{AreaAlarmPrefix}FIRESUPERVISORY";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmBurglaryAlarm"
    /// </summary>
    public const string EventTypeId_AreaAlarm_BurglaryAlarm = $"{AreaAlarmPrefix}BURGLARYALARM";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmPersonalEmergency"
    /// </summary>
    public const string EventTypeId_AreaAlarm_PersonalEmergency = $"{AreaAlarmPrefix}PERSONALEMERGENCY";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmGasAlarm"
    /// </summary>
    public const string EventTypeId_AreaAlarm_GasAlarm = $"{AreaAlarmPrefix}GASALARM";

    /// <summary>
    /// Area Alarm EventType - "AreaAlarmFireAlarm"
    /// </summary>
    public const string EventTypeId_AreaAlarm_FireAlarm = $"{AreaAlarmPrefix}FIREALARM";

    /// <summary>
    /// Alarm category.
    /// </summary>
    public const string AlarmCategory = "AmsEventCategories.Alarm";

    /// <summary>
    /// State category.
    /// </summary>
    public const string StateCategory = "AmsEventCategories.DeviceStateChanged";

    /// <summary>
    /// Warning category.
    /// </summary>
    public const string WarningCategory = "EventCategories.Warning";

    /// <summary>
    /// Format event property.
    /// </summary>
    public const string EventProperty_Format = "AmsEventType.Format";

    /// <summary>
    /// Visibility event property.
    /// </summary>
    public const string EventProperty_IsVisible = "AmsEventType.IsVisible";

    /// <summary>
    /// Symbol event property.
    /// </summary>
    public const string EventProperty_Symbol = "AmsEventType.Symbol";

    /// <summary>
    /// Protocol Extension Event Category.
    /// </summary>
    public const string EventCategoryJson = "AmsEventCategories.6666.EventCategoryJson";

    /// <summary>
    /// Transient event tag.
    /// </summary>
    public const string EventTag_Transient = "Transient";
}
