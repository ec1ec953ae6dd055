namespace OMGZ
{
    internal enum EIntroState
    {
        eIS_FadeLogoIn,
        eIS_FadeLogoOut,
        eIS_WaitExit
    }
}
