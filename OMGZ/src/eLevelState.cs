/*
 * States of a level, from entry and play through restart.
 */
namespace OMGZ
{
    public enum eLevelState
    {
        eEnter,
        eInProgress,
        eOver,
        ePaused,
        eExiting,
        eRestartIn,
        eRestartOut
    }
}
