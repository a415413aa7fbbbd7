namespace Ixdalin.Intrusion.Sdk.Integration
{
    public static class CommandTypeConstants
    {
        public const string CommandTypeProperty_RequiredPermission = "CommandTypePropertiesKeys.RequiredPermissionName";

        #region panel

        /// <summary>
        /// Each handler claims a command type by prefix, so the prefixes must not overlap and every
        /// type id must start with the prefix of its group.
        /// </summary>
        public const string PanelPrefix = "IPanel_";

        /// <summary>
        /// Sync the time of the panel.
        /// </summary>
        public const string CommandTypeId_SyncTime = "IPanel_SyncTime";

        #endregion
        #region area

        public const string AreaPrefix = "IArea_";

        /// <summary>
        /// Active the bell of an area.
        /// </summary>
        public const string CommandTypeId_ActivateBell = "IArea_Active_Bell";
        /// <summary>
        /// Silence the bell of an area.
        /// </summary>
        public const string CommandTypeId_SilenceBell = "IArea_Silence_Bell";
        /// <summary>
        /// Reset sensors of an area.
        /// </summary>
        public const string CommandTypeId_ResetSensors = "IArea_Reset_Sensors";

        /// <summary>
        /// Every arm and disarm id starts with both this prefix and AreaPrefix, so the area handler
        /// routes them.
        /// </summary>
        public const string ArmPrefix = "IArea_ArmDisarm_";
        /// <summary>
        /// Disarm.
        /// </summary>
        public const string CommandTypeId_DisarmArea = "IArea_ArmDisarm_Disarm_Area";
        /// <summary>
        /// Arm all active instant.
        /// </summary>
        public const string CommandTypeId_AllOnInstant = "IArea_ArmDisarm_All_On_Instant";
        /// <summary>
        /// Arm all active with delay.
        /// </summary>
        public const string CommandTypeId_AllOnDelay = "IArea_ArmDisarm_All_On_Delay";
        /// <summary>
        /// Arm partial active instant.
        /// </summary>
        public const string CommandTypeId_PartOnInstant = "IArea_ArmDisarm_Part_On_Instant";
        /// <summary>
        /// Arm partial active with delay.
        /// </summary>
        public const string CommandTypeId_PartOnDelay = "IArea_ArmDisarm_Part_On_Delay";

        #endregion
        #region point

        /// <summary>
        /// Point command type ids have to start with this prefix for PointCommandHandler to accept
        /// them.
        /// </summary>
        public const string PointPrefix = "IPoint_";

        /// <summary>
        /// Bypass the point.
        /// </summary>
        public const string CommandTypeId_Bypass = "IPoint_Bypass";
        /// <summary>
        /// Un-Bypass the point.
        /// </summary>
        public const string CommandTypeId_UnBypass = "IPoint_UnBypass";

        #endregion
    }
}
