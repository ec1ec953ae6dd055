/*
 * Tutorial-selection states: loading a tutorial, exiting it, and active.
 */
namespace OMGZ
{
    public enum eTutSelectState
    {
        eLoadTut,
        eTutExit,
        eTutActive
    }
}
