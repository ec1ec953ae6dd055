/*
 * Front-end menu states: main, options and new-game screens each have In, steady and Out phases,
 * with exits aimed at other screens.
 */
namespace OMGZ
{
    public enum eFrontEndState
    {
        eMainIn,
        eMainFlash,
        eMain,
        eMainOut,
        eTitleAnim,
        eMainOutToOptions,
        eMainOutToScene,
        eOptionsIn,
        eOptions,
        eOptionsOut,
        eOptionsOutToTutorial,
        eOptionsOutToStats,
        eNewGameIn,
        eNewGame,
        eNewGameOut,
    }
}
