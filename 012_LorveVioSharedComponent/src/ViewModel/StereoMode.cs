namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Rendering (stereo) mode, valued as the engine's stereo setting (EonEngineUtils.StereoMode,
    /// LorveVioController.SetStereoMode): -1 default / not set, 0 no stereo, 1 quad buffer,
    /// 2 above-below, 3 interleaved, 5 left-right. The parts name the same values differently;
    /// each name is an alias of its engine value.
    /// </summary>
    public enum StereoMode
    {
        NONE = -1,
        UNDEFINED = NONE,
        undefined = NONE,

        NONSTEREO = 0,
        NOTSTEREO = NONSTEREO,
        MONO = NONSTEREO,
        Mono = NONSTEREO,
        Off = NONSTEREO,
        nostereoType = NONSTEREO,

        STEREO = 1,
        QUADBUFFER = STEREO,
        QuadBufferSim = STEREO,
        ThreeD = STEREO,
        framepacked = STEREO,

        STEREO_ABOVEBELOW = 2,
        ABOVEBELOW = STEREO_ABOVEBELOW,
        AboveBelow = STEREO_ABOVEBELOW,
        horizontal = STEREO_ABOVEBELOW,

        STEREO_INTERLEAVE = 3,
        INTERLEAVE = STEREO_INTERLEAVE,
        InterleaveSim = STEREO_INTERLEAVE,
        interlaced = STEREO_INTERLEAVE,
        leonardo = STEREO_INTERLEAVE,

        STEREO_SIDEBYSIDE = 5,
        LEFTRIGHT = STEREO_SIDEBYSIDE,
        LeftRightBinocular = STEREO_SIDEBYSIDE,
        sxs = STEREO_SIDEBYSIDE
    }
}
