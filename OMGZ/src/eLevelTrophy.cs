/*
 * Trophy ranks, lowest to highest; eNone is -1, so eBronze is 0.
 */
namespace OMGZ
{
    public enum eLevelTrophy
    {
        eNone = -1,
        eBronze,
        eSilver,
        eGold,
        ePlatinum
    }
}
