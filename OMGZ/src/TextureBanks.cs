/*
 * Names the texture banks by index from zero, eTB_Global first.
 */
namespace OMGZ
{
    public enum TextureBanks
    {
        eTB_Global = 0,
        eTB_Intro,
        eTB_Background,
        eTB_FrontEnd,
        eTB_Tutorial,
        eTB_LevelSelect,
        eTB_LevelOverlay,
        eTB_Scene,
        eTB_SceneSelection,
        eTB_Stats,
        eTB_Generic,

        /// <summary>
        /// eTB_Count is 11, one past eTB_Generic, so it counts the banks above it.
        /// </summary>
        eTB_Count
    }
}
