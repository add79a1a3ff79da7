/*
 * Defines numbered enums for plugin capability keys and plugin identifiers. Every member has an
 * explicit value, so the numbers stay the same if members are reordered.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    /// <summary>
    /// Used as the keys of IPluginDevice.Capabilities, where each capability maps to an object
    /// value; the values run from 0 to 14 without gaps.
    /// </summary>
    public enum enumPluginCapabilities
    {
        CanHaveSensors = 0,
        CanHaveDigitalOutputs = 1,
        CanHaveZones = 2,
        CanHaveAnalogSensors = 3,
        CanReset = 4,
        CanExclude = 5,
        CanMantenaince = 6,
        CanEnableDisablePanel = 7,
        IsSingleInstancePanel = 8,
        CanSetPtzPreset = 9,
        CanPlayback = 10,
        CanManuallyStartRecording = 11,
        CanHaveCameras = 12,
        CanPlaybackFromFile = 13,
        SensorScheduledActions = 14
    }
    /// <summary>
    /// Identifiers fall into two ranges: 1 to 39, where 6 is left unassigned, and 1000 to 1016.
    /// </summary>
    public enum enumPluginIds
    {
        BoschFpa5000 = 1,
        HoneywellGalaxy = 2,
        Raf240 = 3,
        Rokonet = 4,
        Cs400R = 5,
        NotifierAm = 7,
        Kentec = 8,
        UtcAdvisorMaster = 9,
        UtcFP2000 = 10,
        Ksenia = 11,
        BoschFSI = 12,                
        BoschMap5000 = 13,
        ElmoCEI_ABI = 14,
        NotifierAmCEI_ABI = 15,
        UtcAdvisorAdvancedATS1000_ATS2000 = 16,
        NotifierAm8000CEI_ABI = 17,
        UtcAdvisorAdvancedX500 = 18,
        GuardallPx = 19,
        CiasQuasar = 20,
        RiscoProSYS =21,
        InimSmartLoop = 22,
        BoschBGIntrusion = 23,
        VanderbiltSpc6000 = 24,
        TecnoalarmTecnoOut = 25,
        WinGAEP = 26,
        NetworkMonitor = 27,
        BoschAmax = 28,
        UtcNX = 29,
        InimSmartLine = 30,
        AdemcoVistaSiaIP = 31,
        LaborStraussAlgorinet = 32,
        ComelitAtena = 33,
        ComelitVedo = 34,
        AvsXLink = 35,
        AxelAxtra = 36,
        SIA5319 = 37,
        KSeniaLares4 = 38,
        InimPrevidia = 39,

        /// <summary>
        /// Numbering restarts at 1000 here; a new member of the first range must stay below 1000 or
        /// it will share a value with these members.
        /// </summary>
        IntSic = 1000,
        DeaNet = 1001,
        ModBus =1002,
        BoschVideo= 1003,
        HikVision = 1004,
        Milestone = 1005,
        AxisIO = 1006,
        MarchNetworks = 1007,
        TechnoAwareVTrack = 1008,
        BoschVCAEventReceiver = 1009,
        Gams_DVR = 1010,
        DeaDNM = 1011,
        Indigo=1012,
        ScCodec=1013,
        Avigilon=1014,
        Dahua = 1015,
        TvtXvr = 1016
    }
}
