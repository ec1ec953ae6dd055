/*
 * Load targets numbered from zero; eNone is 8, after every real target.
 */
namespace OMGZ
{
    public enum eTargetLoad
    {
        eMainMenu = 0,
        eLevelSelect,
        eLevel,
        eTutorial,
        eTutorialSelect,
        eStats,
        eCutScene,
        eCutSceneSelection,
        eNone,
    }
}
