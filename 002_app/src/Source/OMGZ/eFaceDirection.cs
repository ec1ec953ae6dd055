namespace OMGZ
{
    public enum eFaceDirection
    {
        eNorth,
        eSouth,
        eEast,
        eWest
    }
}
