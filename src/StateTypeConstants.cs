namespace Ixdalin.Intrusion.Sdk.Integration;

/// <summary>
/// Control panel state ids and their corresponding stateTypeEnums.
/// </summary>
public static class StateTypeConstants
{
    /// <summary>
    /// Area state id - "INTRUSION_AREA".
    /// </summary>
    public const string StateTypeId_Area = "INTRUSION_AREA";

    /// <summary>
    /// Area state id - "INTRUSION_AREA_READY_TO_ARM".
    /// </summary>
    public const string StateTypeId_AreaReadyToArm = "INTRUSION_AREA_READY_TO_ARM";

    /// <summary>
    /// Indicates the Area is ready to arm enum.
    /// "READY"
    /// </summary>
    public const string AreaStateTypeValue_ReadyToArm = "READY";

    /// <summary>
    /// Indicates the Area is not ready to arm enum.
    /// "NOT_READY"
    /// </summary>
    public const string AreaStateTypeValue_NotReadyToArm = "NOT_READY";

    /// <summary>
    /// Indicates all the Areas are in entry delay enum.
    /// "ALL_ON_ENTRY_DELAY"
    /// </summary>
    public const string AreaStateTypeValue_AllOnEntryDelay = "ALL_ON_ENTRY_DELAY";

    /// <summary>
    /// Indicates all Areas are in exit delay.
    /// "ALL_ON_EXIT_DELAY"
    /// </summary>
    public const string AreaStateTypeValue_AllOnExitDelay = "ALL_ON_EXIT_DELAY";

    /// <summary>
    /// Indicates all area has made armed instantly.
    /// "ALL_ON_INSTANT_ARMED"
    /// </summary>
    public const string AreaStateTypeValue_AllOnInstantArmed = "ALL_ON_INSTANT_ARMED";

    /// <summary>
    /// Indicates the Area state is disabled.
    /// "AREA_DISABLED"
    /// </summary>
    public const string AreaStateTypeValue_Disabled = "AREA_DISABLED";

    /// <summary>
    /// Indicates the Area state is in On mode.
    /// "AREA_ON"
    /// </summary>
    public const string AreaStateTypeValue_AreaOn = "AREA_ON";

    /// <summary>
    /// Indicates the Area state is disarmed.
    /// "AREA_DISARMED"
    /// </summary>
    public const string AreaStateTypeValue_Disarmed = "AREA_DISARMED";

    /// <summary>
    /// Indicates the Area state is Part on delay.
    /// "PART_ON_DELAY"
    /// </summary>
    public const string AreaStateTypeValue_PartOnDelay = "PART_ON_DELAY";

    /// <summary>
    /// Indicates the Area state is part on entry delay;
    /// "PART_ON_ENTRY_DELAY"
    /// </summary>
    public const string AreaStateTypeValue_PartOnEntryDelay = "PART_ON_ENTRY_DELAY";

    /// <summary>
    /// Indicates the Area state is part on exit delay.
    /// "PART_ON_EXIT_DELAY"
    /// </summary>
    public const string AreaStateTypeValue_PartOnExitDelay = "PART_ON_EXIT_DELAY";

    /// <summary>
    /// Indicates the Area state is part on instant.
    /// "PART_ON_INSTANT"
    /// </summary>
    public const string AreaStateTypeValue_PartOnInstant = "PART_ON_INSTANT";

    /// <summary>
    /// Unknown state type.
    /// "UNKNOWN"
    /// </summary>
    public const string AreaStateTypeValue_Unknown = "UNKNOWN";

    #region Device

    /// <summary>
    /// Device state id - "INTRUSION_POINT"
    /// </summary>
    public const string DeviceStateTypeId_PointState = "INTRUSION_POINT";

    /// <summary>
    /// Device state type - "INTRUSION_POINT_FAULTED"
    /// </summary>
    public const string DeviceStateTypeId_PointFaultedState = "INTRUSION_POINT_FAULTED";

    /// <summary>
    /// Point state enum "NORMAL"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Normal = "NORMAL";

    /// <summary>
    /// Point state enum "MISSING"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Missing = "MISSING";

    /// <summary>
    /// Point state enum "OPEN"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Open = "OPEN";

    /// <summary>
    /// Point state enum "SHORT"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Short = "SHORT";

    /// <summary>
    /// Point state enum "UNKNOWN"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Unknown = "UNKNOWN";

    /// <summary>
    /// Point state enum "BYPASSED"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Bypassed = "BYPASSED";

    /// <summary>
    /// Point state enum "FAULTED"
    /// </summary>
    public const string DeviceStateTypeValue_Point_Faulted = "FAULTED";

    /// <summary>
    /// Connection state typeEnum.
    /// </summary>
    public const string DeviceStateTypeId_Connection = "CONNECTION";

    /// <summary>
    /// Power battery typeEnum.
    /// </summary>
    public const string DeviceStateTypeId_Battery = "POWER_BAT";

    /// <summary>
    /// Power AC typeEnum.
    /// </summary>
    public const string DeviceStateTypeId_AcPower = "POWER_AC";

    /// <summary>
    /// Event log typeEnum.
    /// </summary>
    // ReSharper disable once StringLiteralTypo
    public const string DeviceStateTypeId_EventLog = "EVENTLOG";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Connection"/> ONLINE state.
    /// </summary>
    public const string DeviceStateTypeValue_Online = "ONLINE";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Connection"/> OFFLINE state.
    /// </summary>
    public const string DeviceStateTypeValue_Offline = "OFFLINE";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Battery"/> OK state
    /// </summary>
    public const string DeviceStateTypeValue_Battery_Ok = "OK";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Battery"/> MISSING state
    /// </summary>
    public const string DeviceStateTypeValue_Battery_Missing = "MISSING";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Battery"/> ALERT state
    /// </summary>
    public const string DeviceStateTypeValue_Battery_Alert = "ALERT";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_Battery"/> UNKNOWN state.
    /// </summary>
    public const string DeviceStateTypeValue_Battery_Unknown = "UNKNOWN";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_AcPower"/> OK state
    /// </summary>
    public const string DeviceStateTypeValue_Power_Ok = "OK";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_AcPower"/> ALERT state
    /// </summary>
    public const string DeviceStateTypeValue_Power_Alert = "ALERT";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_AcPower"/> UNKNOWN state
    /// </summary>
    public const string DeviceStateTypeValue_Power_Unknown = "UNKNOWN";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_EventLog"/> OK state
    /// </summary>
    public const string DeviceStateTypeValue_EventLog_Ok = "OK";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_EventLog"/> OVERFLOW state
    /// </summary>
    public const string DeviceStateTypeValue_EventLog_Overflow = "ALERT";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_EventLog"/> For Panel Controller 1000 Overflow state
    /// </summary>
    public const string DeviceStateTypeValue_EventLog_ThresholdExceeded = "ALERT";

    /// <summary>
    /// Indicates the <see cref="DeviceStateTypeId_EventLog"/> UNKNOWN state
    /// </summary>
    public const string DeviceStateTypeValue_EventLog_Unknown = "UNKNOWN";

    #endregion
}
