/*
 * Level-select states: entering, shown, leaving, and the upgrade screen's phases.
 */
namespace OMGZ
{
    public enum eLevelSelectState
    {
        eLevelIn,
        eLevel,
        eLevelOutToGame,
        eLevelOutMain,
        eUpgradeIn,
        eUpgrade,
        eUpgradeOut,
    }
}
