namespace QUADATO.Harness.PlatformCore.Enums
{
    /// <summary>
    /// needed to get some Category candidates
    /// </summary>
    [System.Serializable]
    public enum ProductSubGroups : int
    {
        /// <summary>
        /// Invalid type (-1)
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// Undefined - typically -> bridge devices are not available in parts list!
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// General: Item-Template
        /// </summary>
        General = 1,
        /// <summary>
        /// Numbers overlap with ProductGroups but mean different things; for example, Terminal is 3
        /// there and 4 here. Never cast between the two enums.
        /// </summary>
        Contactor = 2,
        AuxiliaryBlock = 3,
        Terminal = 4,
        MountingRail = 5,
        EndClamp = 6,
        Rails = 11,
        Cover = 12,
        Terminator = 13,
        Partition = 14,
        PlugHousing = 15,
        /// <summary>
        /// Values jump from 15 to 130. They are fixed numbers, not positions, so each new member
        /// needs its own explicit value.
        /// </summary>
        Door = 130,
        RearSidePanel = 131,
        TopCover = 132,
        Floor = 133,
        Base = 134,
        MountingPanels = 135,
        Accessories = 136,
        CableClampRails = 139,
        HousingAccsMountingRail = 140,
        SupportRail = 141,
        CHorizontalRails = 142,
        /// <summary>
        /// Support (Tragschiene)
        /// </summary>
        Support = 147,
        /// <summary>
        /// Adapter
        /// </summary>
        Adapter = 148,
        /// <summary>
        /// Component
        /// </summary>
        Component = 150,
        /// <summary>
        /// Body
        /// </summary>
        Body = 151,
        PlcInputAnalog = 152,
        PlcInputDigital = 153,
        PlcOutputAnalog = 154,
        PlcOutputDigital = 155,
        DisplayDevice = 185,
        SignalLamp = 186,
        DataRecorder = 187,
        SignalDeviceAcoustic = 188,
        SafetyFuse = 192,
        AnalogSensor = 202,
        DigitalSensor = 203,
        LimitSwitch = 204,
        LevelDetector = 205,
        LightBarrier = 206,
        ProximitySwitches = 207,
        SwitchPushButton = 208,
        BussbarCover = 211,
        PivotingFrame = 212,
        MountingChassis = 213,
        PunchedRail = 214,
        InsertMale = 215,
        InsertFemale = 216,
        SwitchingLock = 218,
        /// <summary>
        /// Rail (221), Rails (11), MountingRail (5) and HousingAccsMountingRail (140) are all
        /// separate values.
        /// </summary>
        Rail = 221,
        RibbonCable = 228
    }
}
