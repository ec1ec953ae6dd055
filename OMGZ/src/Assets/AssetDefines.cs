/*
 * Numbered indices for sprite frames and sprite helpers, grouped per character or screen. Each
 * sprite enum lists its frames as consecutive integers from 0, and each helper enum lists the
 * helper slots of one frame, also from 0. Animation runs are laid out contiguously, so a run's
 * first frame plus a frame offset gives a later frame: WalkNorth (4) plus 3 is WalkNorth3 (7). The
 * helper enums differ in length and order from character to character, so a helper index only
 * means something against the enum declared for that frame.
 */
using Sce.PlayStation.Core;

namespace Assets
{
    /// <summary>
    /// 74 frames, 0 to 73. There are four idles, then four ten-frame walk runs, one per direction,
    /// starting at 4, 14, 24 and 34. An eleven-frame Dying run sits at 44 to 54, a fifteen-frame
    /// Dead run at 55 to 69, and four single Fire frames at 70 to 73.
    /// </summary>
    public enum BilliousZombie : int
    {
        IdleNorth = 0,
        IdleSouth = 1,
        IdleWest = 2,
        IdleEast = 3,
        WalkNorth = 4,
        WalkNorth1 = 5,
        WalkNorth2 = 6,
        WalkNorth3 = 7,
        WalkNorth4 = 8,
        WalkNorth5 = 9,
        WalkNorth6 = 10,
        WalkNorth7 = 11,
        WalkNorth8 = 12,
        WalkNorth9 = 13,
        WalkSouth = 14,
        WalkSouth1 = 15,
        WalkSouth2 = 16,
        WalkSouth3 = 17,
        WalkSouth4 = 18,
        WalkSouth5 = 19,
        WalkSouth6 = 20,
        WalkSouth7 = 21,
        WalkSouth8 = 22,
        WalkSouth9 = 23,
        WalkWest = 24,
        WalkWest1 = 25,
        WalkWest2 = 26,
        WalkWest3 = 27,
        WalkWest4 = 28,
        WalkWest5 = 29,
        WalkWest6 = 30,
        WalkWest7 = 31,
        WalkWest8 = 32,
        WalkWest9 = 33,
        WalkEast = 34,
        WalkEast1 = 35,
        WalkEast2 = 36,
        WalkEast3 = 37,
        WalkEast4 = 38,
        WalkEast5 = 39,
        WalkEast6 = 40,
        WalkEast7 = 41,
        WalkEast8 = 42,
        WalkEast9 = 43,
        Dying = 44,
        Dying1 = 45,
        Dying2 = 46,
        Dying3 = 47,
        Dying4 = 48,
        Dying5 = 49,
        Dying6 = 50,
        Dying7 = 51,
        Dying8 = 52,
        Dying9 = 53,
        Dying10 = 54,
        Dead = 55,
        Dead1 = 56,
        Dead2 = 57,
        Dead3 = 58,
        Dead4 = 59,
        Dead5 = 60,
        Dead6 = 61,
        Dead7 = 62,
        Dead8 = 63,
        Dead9 = 64,
        Dead10 = 65,
        Dead11 = 66,
        Dead12 = 67,
        Dead13 = 68,
        Dead14 = 69,
        /// <summary>
        /// Fire frames follow the same North, South, West, East order as the Idle frames at 0 to 3,
        /// so FireX minus FireNorth equals IdleX minus IdleNorth for every direction X.
        /// </summary>
        FireNorth = 70,
        FireSouth = 71,
        FireWest = 72,
        FireEast = 73,
    }
    public enum IdleEastHelpersBillious : int
    {
        EastCollision = 0,
    }
    /// <summary>
    /// Billious fire frames carry a single fire helper at index 0, where the fat zombie sets below
    /// carry two.
    /// </summary>
    public enum FireEastHelpersBillious : int
    {
        FireA = 0,
    }
    public enum FireNorthHelpersBillious : int
    {
        FireA = 0,
    }
    public enum FireSouthHelpersBillious : int
    {
        FireA = 0,
    }
    public enum FireWestHelpersBillious : int
    {
        FireA = 0,
    }
    /// <summary>
    /// The collision helper is at 0, followed by zombie radius, explosion radius and feet bounds at
    /// 1 to 3.
    /// </summary>
    public enum IdleNorthHelpersBillious : int
    {
        NorthCollision = 0,
        ZombieRadius = 1,
        ExplosionRadius = 2,
        FeetBounds = 3,
    }
    /// <summary>
    /// Only the Dead frame of this character has a helper enum, holding one entry at 0.
    /// </summary>
    public enum DeadHelpersBillious : int
    {
        BilePool = 0,
    }
    /// <summary>
    /// Matches BilliousZombie for its first 55 values. Dead is a single frame at 55, so the Fire
    /// frames start at 56 instead of 70. Converting a frame number between the two enums by value
    /// picks a different frame from 56 upward.
    /// </summary>
    public enum FatZombie : int
    {
        IdleNorth = 0,
        IdleSouth = 1,
        IdleWest = 2,
        IdleEast = 3,
        WalkNorth = 4,
        WalkNorth1 = 5,
        WalkNorth2 = 6,
        WalkNorth3 = 7,
        WalkNorth4 = 8,
        WalkNorth5 = 9,
        WalkNorth6 = 10,
        WalkNorth7 = 11,
        WalkNorth8 = 12,
        WalkNorth9 = 13,
        WalkSouth = 14,
        WalkSouth1 = 15,
        WalkSouth2 = 16,
        WalkSouth3 = 17,
        WalkSouth4 = 18,
        WalkSouth5 = 19,
        WalkSouth6 = 20,
        WalkSouth7 = 21,
        WalkSouth8 = 22,
        WalkSouth9 = 23,
        WalkWest = 24,
        WalkWest1 = 25,
        WalkWest2 = 26,
        WalkWest3 = 27,
        WalkWest4 = 28,
        WalkWest5 = 29,
        WalkWest6 = 30,
        WalkWest7 = 31,
        WalkWest8 = 32,
        WalkWest9 = 33,
        WalkEast = 34,
        WalkEast1 = 35,
        WalkEast2 = 36,
        WalkEast3 = 37,
        WalkEast4 = 38,
        WalkEast5 = 39,
        WalkEast6 = 40,
        WalkEast7 = 41,
        WalkEast8 = 42,
        WalkEast9 = 43,
        Dying = 44,
        Dying1 = 45,
        Dying2 = 46,
        Dying3 = 47,
        Dying4 = 48,
        Dying5 = 49,
        Dying6 = 50,
        Dying7 = 51,
        Dying8 = 52,
        Dying9 = 53,
        Dying10 = 54,
        Dead = 55,
        FireNorth = 56,
        FireSouth = 57,
        FireWest = 58,
        FireEast = 59,
    }
    public enum IdleEastHelpersFat : int
    {
        EastCollision = 0,
    }
    /// <summary>
    /// Each fat zombie fire frame has two fire helpers, FireA at 0 and FireB at 1.
    /// </summary>
    public enum FireEastHelpersFat : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireNorthHelpersFat : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireSouthHelpersFat : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireWestHelpersFat : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum IdleNorthHelpersFat : int
    {
        NorthCollision = 0,
        ZombieRadius = 1,
        ExplosionRadius = 2,
        FeetBounds = 3,
    }
    /// <summary>
    /// 25 frames: a five-frame idle loop at 0 to 4, a fifteen-frame explosion at 5 to 19 and a
    /// five-frame fire loop at 20 to 24.
    /// </summary>
    public enum Barrel : int
    {
        Idle = 0,
        Idle1 = 1,
        Idle2 = 2,
        Idle3 = 3,
        Idle4 = 4,
        Exploding = 5,
        Exploding1 = 6,
        Exploding2 = 7,
        Exploding3 = 8,
        Exploding4 = 9,
        Exploding5 = 10,
        Exploding6 = 11,
        Exploding7 = 12,
        Exploding8 = 13,
        Exploding9 = 14,
        Exploding10 = 15,
        Exploding11 = 16,
        Exploding12 = 17,
        Exploding13 = 18,
        Exploding14 = 19,
        Fire = 20,
        Fire1 = 21,
        Fire2 = 22,
        Fire3 = 23,
        Fire4 = 24,
    }
    /// <summary>
    /// 41 entries. Backdrop layers and sky sit at 0 to 4, a ten-frame title run at 5 to 14 and
    /// options art at 15 to 20. Ten SFX and ten Music entries follow, numbered from 1, so SFXn is
    /// 20 + n and Musicn is 30 + n; for example SFX10 is 30 and Music1 is 31.
    /// </summary>
    public enum FrontEnd : int
    {
        MainFar = 0,
        MainMiddle = 1,
        MainFront = 2,
        MainZombiesFront = 3,
        Sky = 4,
        Title = 5,
        Title1 = 6,
        Title2 = 7,
        Title3 = 8,
        Title4 = 9,
        Title5 = 10,
        Title6 = 11,
        Title7 = 12,
        Title8 = 13,
        Title9 = 14,
        Options = 15,
        OptionsBack = 16,
        OptionsZombieBack = 17,
        OptionsZombieFront = 18,
        OptionsPolice = 19,
        OptionsHands = 20,
        SFX1 = 21,
        SFX2 = 22,
        SFX3 = 23,
        SFX4 = 24,
        SFX5 = 25,
        SFX6 = 26,
        SFX7 = 27,
        SFX8 = 28,
        SFX9 = 29,
        SFX10 = 30,
        Music1 = 31,
        Music2 = 32,
        Music3 = 33,
        Music4 = 34,
        Music5 = 35,
        Music6 = 36,
        Music7 = 37,
        Music8 = 38,
        Music9 = 39,
        Music10 = 40,
    }
    public enum IdleEastHelpersPolice : int
    {
        EastCollision = 0,
    }
    public enum FireNorthHelpersPolice : int
    {
        FireA = 0,
    }
    public enum FireSouthHelpersPolice : int
    {
        FireA = 0,
    }
    public enum FireWestHelpersPolice : int
    {
        FireA = 0,
    }
    public enum FireEastHelpersPolice : int
    {
        FireA = 0,
    }
    /// <summary>
    /// There is no ExplosionRadius here, so FeetBounds is 2 rather than the 3 used in the zombie
    /// helper sets; the same name cannot be read across these enums by number.
    /// </summary>
    public enum IdleNorthHelpersPolice : int
    {
        NorthCollision = 0,
        ZombieRadius = 1,
        FeetBounds = 2,
    }
    /// <summary>
    /// Rifleman helper sets have one east collision helper and one fire helper per direction, and
    /// no idle north set.
    /// </summary>
    public enum IdleEastHelpersRifleman : int
    {
        EastCollision = 0,
    }
    public enum FireNorthHelpersRifleman : int
    {
        FireA = 0,
    }
    public enum FireSouthHelpersRifleman : int
    {
        FireA = 0,
    }
    public enum FireWestHelpersRifleman : int
    {
        FireA = 0,
    }
    public enum FireEastHelpersRifleman : int
    {
        FireA = 0,
    }
    /// <summary>
    /// The unsuffixed helper sets have the same layout as the fat zombie ones: one east collision
    /// helper, four idle north helpers and two fire helpers per direction.
    /// </summary>
    public enum IdleEastHelpers : int
    {
        EastCollision = 0,
    }
    public enum IdleNorthHelpers : int
    {
        NorthCollision = 0,
        ZombieRadius = 1,
        ExplosionRadius = 2,
        FeetBounds = 3,
    }
    public enum FireEastHelpers : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireNorthHelpers : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireSouthHelpers : int
    {
        FireA = 0,
        FireB = 1,
    }
    public enum FireWestHelpers : int
    {
        FireA = 0,
        FireB = 1,
    }
    /// <summary>
    /// Two static cursor frames at 0 and 1, followed by an eight-frame Reload run at 2 to 9.
    /// </summary>
    public enum Cursor : int
    {
        CursorPlain = 0,
        CursorTargeted = 1,
        Reload = 2,
        Reload1 = 3,
        Reload2 = 4,
        Reload3 = 5,
        Reload4 = 6,
        Reload5 = 7,
        Reload6 = 8,
        Reload7 = 9,
    }
    /// <summary>
    /// The plain cursor frame offers both a collision helper and a circular bound, at 0 and 1.
    /// </summary>
    public enum CursorPlainHelpers : int
    {
        Collision = 0,
        CircleBounds = 1,
    }
    /// <summary>
    /// Bullet collision is described twice, as a box at 0 and a circle at 1.
    /// </summary>
    public enum BulletHelpers : int
    {
        CollisionBox = 0,
        CollisionCircle = 1,
    }
    public enum Bullet : int
    {
        Bullet = 0,
    }
    /// <summary>
    /// Each of these single-entry enums belongs to one numbered frame of a dying run, named by
    /// direction and frame number. Rifleman sets use frame 4 and police sets use frame 3, and every
    /// one keeps its point at index 0.
    /// </summary>
    public enum DyingEast4HelpersRifleman : int
    {
        ShotPoint = 0,
    }
    public enum DyingSouth4HelpersRifleman : int
    {
        ShotPoint = 0,
    }
    public enum DyingWest4HelpersRifleman : int
    {
        ShotPoint = 0,
    }
    public enum DyingNorth4HelpersRifleman : int
    {
        ShotPoint = 0,
    }
    public enum DyingEast3HelpersPolice : int
    {
        ShotEastPoint = 0,
    }
    public enum DyingSouth3HelpersPolice : int
    {
        ShotSouthPoint = 0,
    }
    public enum DyingWest3HelpersPolice : int
    {
        ShotWestPoint = 0,
    }
    public enum DyingNorth3HelpersPolice : int
    {
        ShotNorthPoint = 0,
    }
    /// <summary>
    /// This idle helper set puts ExplosionRadius first at 0, unlike the character sets where it
    /// sits at 2, and adds a barrel radius at 2.
    /// </summary>
    public enum IdleHelpers : int
    {
        ExplosionRadius = 0,
        Collision = 1,
        BarrelRadius = 2,
    }
}
