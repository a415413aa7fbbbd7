// Stand-in for the panel SDK's enumerations: the members the library names. The alarm type
// names upper-cased give the AREA.ALARM.* event type ids.
namespace Ixdalin.Security.Sdk.Enumerations
{
    public enum PanelEvents { Contacts, Events, OperationState }

    public enum EntityTextTypes { Point }

    public enum BatteryStates { Ok, Alert, Missing }

    public enum PowerStates { Ok, Alert }

    public enum EventLogStates { Ok, Overflow, Alert }

    public enum AreaCommands { Disarm, ArmAllOnInstant, ArmAllOnDelay, ArmPartlyOnInstant, ArmPartlyOnDelay }

    public enum AreaArmingStates
    {
        NotSet, AreaDisarmed, AreaOn, AreaDisabled, AllOnInstantArmed, AllOnEntryDelay, AllOnExitDelay,
        PartOnInstant, PartOnDelay, PartOnEntryDelay, PartOnExitDelay
    }

    public enum AlarmEventDetailTypes { Area, Point }

    public enum AlarmTypes
    {
        Unknown, BurglaryTrouble, BurglarySupervisory, GasTrouble, GasSupervisory, FireTrouble,
        FireSupervisory, BurglaryAlarm, PersonalEmergency, GasAlarm, FireAlarm
    }

    public enum PointStatuses { Normal, Missing, Open, Short }

    public enum PointFaultStates { Normal, Bypassed, Faulted }
}
