/*
 * Zombie states from idle through dead, with stunned last at 4.
 */
namespace OMGZ
{
    public enum eZombieState
    {
        eIdle,
        eWalking,
        eDying,
        eDead,
        eStunned
    }
}
