namespace OMGZ
{
    public enum eScene
    {
        eIntro = 0,

        // Ending cutscenes
        eEnding1,

        eEnding2,
        eEnding3,

        eNoScene,
    }
}
