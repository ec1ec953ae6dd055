/*
 * Zombie kinds numbered from zero: ePlain 0 through eBarrel 5.
 */
namespace OMGZ
{
    public enum eZombieType
    {
        ePlain = 0,
        eFat,
        ePolice,
        eRifleman,
        eBillious,
        eBarrel
    }
}
