namespace OMGZ
{
    public enum eReloadTarget
    {
        eNoTarget = 0, // don't need to go anywhere to reload
        eGame = 1,
        eSceneSelect = 2
    }
}
