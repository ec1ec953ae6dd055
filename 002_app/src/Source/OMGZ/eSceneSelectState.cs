namespace OMGZ
{
    enum eSceneSelectState
    {
        eEnter,
        eExit,
        eActive,
        eExitToScene
    }
}
