/*
 * Tutorial pages take explicit values 0 to 3; eNotSet is 4.
 */
namespace OMGZ
{
    public enum eTutorialPage
    {
        eGameplay = 0,
        eControls = 1,
        eLevelSelectTutorial = 2,
        eUpgrades = 3,
        eNotSet = 4
    }
}
