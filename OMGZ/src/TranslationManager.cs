/*
 * Holds all user-facing text in one ordered string array and looks an entry up by casting an
 * ETranslationEntry value to an array index. A single instance is built when the type is first
 * touched, and its constructor points the active table at the English array. The static
 * GetTranslation then reads from that active table. Because lookup is purely positional, the array
 * order must follow the int values of ETranslationEntry exactly. The class holds only the English
 * table, and some tutorial strings use characters such as *, @, {, >, [ and # that also appear at
 * the end of GameFontSmall's remap string.
 */
using System;
using Sce.PlayStation.Core;
using Nereid;

namespace OMGZ
{
    /// <summary>
    /// Used as a singleton: GetTranslation and Instance both go through _instance. Creating another
    /// object with the public constructor gives a separate table reference, and GetTranslation
    /// never reads it.
    /// </summary>
    public class TranslationManager
    {
        /// <summary>
        /// Static readonly, so it is built once, before the first static access. The constructor
        /// has therefore already set m_ActiveTranslation by the time GetTranslation runs. Instance
        /// field initialisers run before the constructor body, which is why m_English is filled in
        /// when the constructor assigns it.
        /// </summary>
        private static readonly TranslationManager _instance = new TranslationManager();

        /// <summary>
        /// Index i holds the text for the entry whose int value is i. Inserting, removing or
        /// reordering a string shifts every later lookup unless ETranslationEntry changes in step,
        /// and the label comments take no part in lookup. Index 0 is the relative path
        /// "Intro/ms_warn_uk.don" rather than display text. Strings may contain \n line breaks.
        /// Each upgrade category runs as a block of eleven: "NO UPGRADES YET PURCHASED" followed by
        /// levels 1 to 10, so the blocks and the enum must keep that length in step.
        /// </summary>
        private string[] m_English = new string[] { //ETranslationEntry.E_TEXT_MS_WARN_UK
                                                   "Intro/ms_warn_uk.don",
                                                   //ETranslationEntry.E_TEXT_MEMORY_MISSING
                                                   "Save data not found. 352KB free space is required to save. Create save data?",
                                                   //ETranslationEntry.E_TEXT_MEMORY_FAIL
                                                   "Memory Stick" + "\u00e2\u0084\u00a2" +
                                                   " access failed. Do you want to try again?",
                                                   //ETranslationEntry.E_TEXT_MEMORY_FULL
                                                   "Storage media full. 352KB free space is required to save progress. Do you want to delete some files?",
                                                   //ETranslationEntry.E_TEXT_MEMORY_NOINSERT
                                                   "The Memory Stick" + "\u00e2\u0084\u00a2" +
                                                   " is not inserted. Do you want to try again?",
                                                   //ETranslationEntry.E_SYS_TITLE
                                                   "SYSTEM DATA",
                                                   //ETranslationEntry.E_SYS_BODY
                                                   "This is the System Data for OMG-Z.  Deleting this file will erase any progress",
                                                   //ETranslationEntry.E_SYS_WARN
                                                   "THIS WILL ERASE ANY CURRENT PROGRESS\nARE YOU SURE YOU WISH TO CONTINUE?",
                                                   //ETranslationEntry.E_SYS_YES
                                                   "YES",
                                                   //ETranslationEntry.E_SYS_NO
                                                   "NO",
                                                   //ETranslationEntry.E_MENU_PAUSED
                                                   "PAUSED", 
                                                   //ETranslationEntry.E_MENU_BUTTON_CANCEL
                                                   "CANCEL >",
                                                   //ETranslationEntry.E_MENU_BUTTON_CONFIRM
                                                   "CONFIRM *",
                                                   //ETranslationEntry.E_MENU_BUTTON_NAVIGATE
                                                   "NAVIGATE +",
                                                   //ETranslationEntry.E_MENU_BUTTON_BACK
                                                   "BACK >",
                                                   //ETranslationEntry.E_MENU_BUTTON_CONTINUE
                                                   "CONTINUE *",                                               
                                                   //ETranslationEntry.E_GAME_RESTART
                                                   "RESTART",
                                                   //ETranslationEntry.E_GAME_FINISH
                                                   "FINISH",
                                                   //ETranslationEntry.E_GAME_QUIT
                                                   "QUIT",
                                                   //ETranslationEntry.E_GAME_RESUME
                                                   "RESUME",
                                                   //ETranslationEntry.E_GAME_CHAIN
                                                   "CHAIN",
                                                   //ETranslationEntry.E_UPGRADES_UPGRADES
                                                   "UPGRADES",
                                                   //ETranslationEntry.E_UPGRADES_CURRENT
                                                   "CURRENT",
                                                   //ETranslationEntry.E_UPGRADES_NEXT
                                                   "NEXT",
                                                   //ETranslationEntry.E_TITLE_START
                                                   "NEW GAME", 
                                                   //ETranslationEntry.E_TITLE_CONTINUE
                                                   "CONTINUE", 
                                                   //ETranslationEntry.E_TITLE_OPTIONS
                                                   "OPTIONS", 
                                                   //ETranslationEntry.E_TITLE_SCENES
                                                   "SCENES",
                                                   //ETranslationEntry.E_OPTIONS_SFX
                                                   "SFX",
                                                   //ETranslationEntry.E_OPTIONS_MUSIC
                                                   "MUSIC",
                                                   //ETranslationEntry.E_OPTIONS_STATS
                                                   "STATS",
                                                   //ETranslationEntry.E_OPTIONS_TUTORIALS
                                                   "TUTORIALS",
                                                   //ETranslationEntry.E_OPTIONS_BACK
                                                   "BACK", 
                                                   //ETranslationEntry.E_TUTORIALS_GAMEPLAY
                                                   "GAMEPLAY",
                                                   //ETranslationEntry.E_TUTORIALS_CRITS
                                                   "CONTROLS",
                                                   //ETranslationEntry.E_TUTORIALS_LEVELSELECT
                                                   "LEVEL SELECT",
                                                   //ETranslationEntry.E_TUTORIALS_UPGRADES
                                                   "UPGRADES",
                                                   //ETranslationEntry.E_STAT_TOTALKILLS
                                                   "TOTAL ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_CIVILIANKILLS
                                                   "CIVILIAN ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_BLOATEDKILLS
                                                   "BLOATED ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_POLICEKILLS
                                                   "POLICE ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_SOLDIERKILLS
                                                   "SOLDIER ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_BILIOUSKILLS
                                                   "BILIOUS ZOMBIES KILLED",
                                                   //ETranslationEntry.E_STAT_BARRELKILLS
                                                   "BARRELS EXPLODED",
                                                   //ETranslationEntry.E_STAT_PLAYERSHOTS
                                                   "PLAYER SHOTS FIRED",
                                                   //ETranslationEntry.E_STAT_POLICESHOTS
                                                   "POLICE SHOTS FIRED",
                                                   //ETranslationEntry.E_STAT_SOLDIERSHOTS
                                                   "SOLDIER SHOTS FIRED",
                                                   //ETranslationEntry.E_STAT_CIVILIANDEATHS
                                                   "CIVILIAN ZOMBIE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_BLOATEDDEATHS
                                                   "BLOATED ZOMBIE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_POLICEDEATHS
                                                   "POLICE ZOMBIE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_SOLDIERDEATHS
                                                   "SOLDIER ZOMBIE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_BILIOUSDEATHS
                                                   "BILIOUS ZOMBIE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_FIREDEATHS
                                                   "FIRE RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_BULLETDEATHS
                                                   "BULLET RELATED DEATHS",
                                                   //ETranslationEntry.E_STAT_HIGHESTCHAIN
                                                   "HIGHEST CHAIN",
                                                   //ETranslationEntry.E_STAT_BRONZEMEDAL
                                                   "BRONZE MEDALS WON",
                                                   //ETranslationEntry.E_STAT_SILVERMEDAL
                                                   "SILVER MEDALS WON",
                                                   //ETranslationEntry.E_STAT_GOLDMEDAL
                                                   "GOLD MEDALS WON",
                                                   //ETranslationEntry.E_STAT_PLATINUMMEDAL
                                                   "PLATINUM MEDALS WON",
                                                   //ETranslationEntry.E_STAT_LEVELSVISITED
                                                   "LEVELS VISITED",
                                                   //ETranslationEntry.E_STAT_MONEYEARNED
                                                   "MONEY EARNED",
                                                   //ETranslationEntry.E_STAT_MONEYSPENT
                                                   "MONEY SPENT",
                                                   //ETranslationEntry.E_LEVEL_UNUSED
                                                   "UNUSED_LEVEL", 
                                                   //ETranslationEntry.E_LEVEL_START
                                                   "THE BEGINNING",
                                                   //ETranslationEntry.E_LEVEL_01A
                                                   "ALLEY CATS",
                                                   //ETranslationEntry.E_LEVEL_01B
                                                   "RESCUE",
                                                   //ETranslationEntry.E_LEVEL_02A
                                                   "ALIVE INSIDE",
                                                   //ETranslationEntry.E_LEVEL_02B
                                                   "FREE PARKING-A",
                                                   //ETranslationEntry.E_LEVEL_03A
                                                   "FREE PARKING-B",
                                                   //ETranslationEntry.E_LEVEL_03B
                                                   "GAS THESE DAYS-A",
                                                   //ETranslationEntry.E_LEVEL_04A
                                                   "GAS THESE DAYS-B",
                                                   //ETranslationEntry.E_LEVEL_04B
                                                   "MUST END SOON",
                                                   //ETranslationEntry.E_LEVEL_05A
                                                   "QUARANTINE-A",
                                                   //ETranslationEntry.E_LEVEL_05B
                                                   "QUARANTINE-B",
                                                   //ETranslationEntry.E_LEVEL_06A
                                                   "RUSH HOUR-A",
                                                   //ETranslationEntry.E_LEVEL_06B
                                                   "RUSH HOUR-B",
                                                   //ETranslationEntry.E_LEVEL_06C
                                                   "RUSH HOUR-C",
                                                   //ETranslationEntry.E_LEVEL_07A
                                                   "BAGGED AND TAGGED-A",
                                                   //ETranslationEntry.E_LEVEL_07B
                                                   "BAGGED AND TAGGED-B",
                                                   //ETranslationEntry.E_LEVEL_08A
                                                   "THE DEEP END-A",
                                                   //ETranslationEntry.E_LEVEL_08B
                                                   "THE DEEP END-B",
                                                   //ETranslationEntry.E_LEVEL_08C
                                                   "THE DEEP END-C",
                                                   //ETranslationEntry.E_LEVEL_09A
                                                   "THE TRANSPORTER-A",
                                                   //ETranslationEntry.E_LEVEL_09B
                                                   "THE TRANSPORTER-B",
                                                   //ETranslationEntry.E_LEVEL_09C
                                                   "THE TRANSPORTER-C",
                                                   //ETranslationEntry.E_LEVEL_10A
                                                   "CHECKPOINT ZOMBIE-A",
                                                   //ETranslationEntry.E_LEVEL_10B
                                                   "CHECKPOINT ZOMBIE-B",
                                                   //ETranslationEntry.E_LEVEL_11A
                                                   "ROOFTOP RETREAT",
                                                   //ETranslationEntry.E_LEVEL_12A
                                                   "THE BAND STAND-A",
                                                   //ETranslationEntry.E_LEVEL_12B
                                                   "THE BAND STAND-B",
                                                   //ETranslationEntry.E_LEVEL_12C
                                                   "THE BAND STAND-C",
                                                   //ETranslationEntry.E_LEVEL_13A
                                                   "COMIC RELIEF-A",
                                                   //ETranslationEntry.E_LEVEL_13B
                                                   "COMIC RELIEF-B",
                                                   //ETranslationEntry.E_LEVEL_13C
                                                   "COMIC RELIEF-C",
                                                   //ETranslationEntry.E_LEVEL_14A
                                                   "PRESUMED UNDEAD-A",
                                                   //ETranslationEntry.E_LEVEL_14B
                                                   "PRESUMED UNDEAD-B",
                                                   //ETranslationEntry.E_LEVEL_14C
                                                   "PRESUMED UNDEAD-C",
                                                   //ETranslationEntry.E_LEVEL_15A
                                                   "PLAYTIME IS OVER-A",
                                                   //ETranslationEntry.E_LEVEL_15B
                                                   "PLAYTIME IS OVER-B",
                                                   //ETranslationEntry.E_LEVEL_16A
                                                   "GOALLLLL-A",
                                                   //ETranslationEntry.E_LEVEL_16B
                                                   "GOALLLLL-B",
                                                   //ETranslationEntry.E_LEVEL_16C
                                                   "GOALLLLL-C",
                                                   //ETranslationEntry.E_LEVEL_16D
                                                   "GOALLLLL-D",
                                                   //ETranslationEntry.E_LEVEL_17A
                                                   "UNDEAD ON ARRIVAL-A",
                                                   //ETranslationEntry.E_LEVEL_17B
                                                   "UNDEAD ON ARRIVAL-B",
                                                   //ETranslationEntry.E_LEVEL_17C
                                                   "UNDEAD ON ARRIVAL-C",
                                                   //ETranslationEntry.E_LEVEL_17D
                                                   "UNDEAD ON ARRIVAL-D",
                                                   //ETranslationEntry.E_LEVEL_18A
                                                   "CAMPING-A",
                                                   //ETranslationEntry.E_LEVEL_18B
                                                   "CAMPING-B",
                                                   //ETranslationEntry.E_LEVEL_18C
                                                   "CAMPING-C",
                                                   //ETranslationEntry.E_LEVEL_19A
                                                   "ANGEL OF DEATH-A",
                                                   //ETranslationEntry.E_LEVEL_19B
                                                   "ANGEL OF DEATH-B",
                                                   //ETranslationEntry.E_LEVEL_20A
                                                   "BASE ENTRANCE-A",
                                                   //ETranslationEntry.E_LEVEL_20B
                                                   "BASE ENTRANCE-B",
                                                   //ETranslationEntry.E_LEVEL_20C
                                                   "BASE ENTRANCE-C",
                                                   //ETranslationEntry.E_LEVEL_20D
                                                   "BASE ENTRANCE-D",
                                                   //ETranslationEntry.E_LEVEL_21A
                                                   "MESS HALL-A",
                                                   //ETranslationEntry.E_LEVEL_21B
                                                   "MESS HALL-B",
                                                   //ETranslationEntry.E_LEVEL_21C
                                                   "MESS HALL-C",
                                                   //ETranslationEntry.E_LEVEL_21D
                                                   "MESS HALL-D",
                                                   //ETranslationEntry.E_LEVEL_22A
                                                   "COMPOUNDED-A",
                                                   //ETranslationEntry.E_LEVEL_22B
                                                   "COMPOUNDED-B",
                                                   //ETranslationEntry.E_LEVEL_22C
                                                   "COMPOUNDED-C",
                                                   //ETranslationEntry.E_LEVEL_23A
                                                   "FINAL LOT-A",
                                                   //ETranslationEntry.E_LEVEL_23B
                                                   "FINAL LOT-B",
                                                   //ETranslationEntry.E_LEVEL_23C
                                                   "FINAL LOT-C",
                                                   //ETranslationEntry.E_LEVEL_24A
                                                   "CROSSROADS",
                                                   //ETranslationEntry.E_LEVEL_24B
                                                   "GET TO DA CHOPPER-A",
                                                   //ETranslationEntry.E_LEVEL_24C
                                                   "GET TO DA CHOPPER-B",
                                                   //ETranslationEntry.E_LEVEL_24D
                                                   "GET TO DA CHOPPER-C",
                                                   //ETranslationEntry.E_LEVEL_24E
                                                   "GET TO DA CHOPPER-D",
                                                   //ETranslationEntry.E_LEVEL_25A
                                                   "A BAD FEELING-A",
                                                   //ETranslationEntry.E_LEVEL_25B
                                                   "A BAD FEELING-B",
                                                   //ETranslationEntry.E_LEVEL_25C
                                                   "A BAD FEELING-C",
                                                   //ETranslationEntry.E_LEVEL_25D
                                                   "A BAD FEELING-D",
                                                   //ETranslationEntry.E_LEVEL_26A
                                                   "MAYBE THIS TIME?-A",
                                                   //ETranslationEntry.E_LEVEL_26B
                                                   "MAYBE THIS TIME?-B",
                                                   //ETranslationEntry.E_LEVEL_26C
                                                   "MAYBE THIS TIME?-C",
                                                   //ETranslationEntry.E_LEVEL_26D
                                                   "MAYBE THIS TIME?-D",
                                                   //ETranslationEntry.E_LEVEL_27A
                                                   "FORTIFIED-A",
                                                   //ETranslationEntry.E_LEVEL_27B
                                                   "FORTIFIED-B",
                                                   //ETranslationEntry.E_LEVEL_27C
                                                   "FORTIFIED-C",    
                                                   //ETranslationEntry.E_LEVEL_28A
                                                   "HOME FREE-A",
                                                   //ETranslationEntry.E_LEVEL_28B
                                                   "HOME FREE-B",
                                                   // Tutorials
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_001
                                                   "IN OMG-Z!, AS THE LONE SURVIVOR OF A ZOMBIE HOLOCAUST YOU MUST USE YOUR SPECIAL ANTI-ZOMBIE RIFLE TO CAUSE CHAIN REACTIONS AMONGST CROWDS OF ZOMBIES AND ELIMINATE AS MANY AS YOU CAN WITH LIMITED AMMUNITION.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_002
                                                   "HERE'S AN EXAMPLE OF AN OMG-Z! LEVEL. SOMEWHERE IN THE LEVEL IS YOUR RIOT COP CHARACTER. IN THIS CASE HE IS HERE.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_003
                                                   "MOVE YOUR RETICULE WITH THE ANALOG STICK. TO MOVE IT MORE PRECISELY USE THE DIRECTIONAL BUTTONS. TAKE A SHOT AT A ZOMBIE BY PRESSING *@.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_004
                                                   "IN THE BOTTOM LEFT OF THE SCREEN IS YOUR AMMUNITION COUNTER. ON THIS LEVEL WE CAN SEE THAT YOU ONLY HAVE 3 SHOTS. YOUR AMMO CAN BE INCREASED WITH UPGRADES.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_005
                                                   "NEXT TO THE AMMO COUNTER IS THE ZOMBIE COUNTER. THIS SHOWS HOW MANY ZOMBIES ARE LEFT ALIVE IN THE LEVEL. ONCE YOU'VE FIRED ALL YOUR SHOTS (OR KILLED ALL ZOMBIES) THE LEVEL ENDS.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_006
                                                   "IN THE BOTTOM LEFT OF THE SCREEN IS THE CHAIN COUNTER. THIS SHOWS HOW MANY ZOMBIES YOUR CURRENT OR LAST SHOT HAS KILLED. TRY TO KILL AS MANY ZOMBIES-PER-SHOT AS YOU CAN!",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_007
                                                   "OMG-Z! FEATURES DIFFERENT ZOMBIES, WHICH ALL BEHAVE DIFFERENTLY:",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_008
                                                   "CIVILIAN ZOMBIE: EXPLODES WHEN SHOT, CAUSING OTHER NEARBY ZOMBIES TO BURST TOO.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_009
                                                   "BLOATED ZOMBIE: LIKE THE CIVILIAN BUT WITH A MUCH LARGER EXPLOSION RADIUS.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_010
                                                   "COP ZOMBIE: FIRES A BULLET STRAIGHT AHEAD WHEN KILLED. SHOTS CAN PENETRATE MANY ZOMBIES.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_011
                                                   "SOLDIER ZOMBIE: SPRAYS AN ARC OF BULLETS WHEN KILLED, SOME OF WHICH WILL RICOCHET.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_012
                                                   "BILOUS ZOMBIE: BURSTS INTO A POOL OF ACID WHEN KILLED, WHICH DAMAGES OTHER ZOMBIES.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_012A
                                                   "BARREL: JUST A REGULAR EXPLOSIVE BARREL. CAN SET FIRE TO ZOMBIES.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_013
                                                   "ONCE YOU'VE FINISHED A LEVEL YOU'RE AWARDED A MEDAL AND SOME CASH BASED ON HOW MANY ZOMBIES YOU KILLED. YOU CAN ONLY WIN EACH CASH SUM ONCE, SO EACH LEVEL GIVES UP TO $250.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_014
                                                   "DURING GAMEPLAY, HOLD DOWN R TO ENTER ZOMBIE VISION MODE. DURING ZOMBIE VISION, BLOATED ARE GREEN, COPS ARE BLUE, SOLDIERS ARE RED AND BILIOUS ZOMBIES ARE YELLOW. CIVILIANS AND BARRELS ARE NEVER COLOURED.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_015
                                                   "DURING GAMEPLAY, HOLD DOWN L TO VIEW ZOMBIE HEALTH LEVELS. SOME ZOMBIES ARE TOUGHER THAN OTHERS, KNOWING WHICH HELPS YOU TAKE THE MOST ADVANTAGEOUS SHOTS.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_016
                                                   "DURING GAMEPLAY, YOU CAN PAUSE AND RESUME GAMEPLAY BY PRESSING >}[]#. YOU CAN QUICKLY RESTART A LEVEL BY PRESSING {|;< AT THE PAUSE MENU.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_017
                                                   "BETWEEN LEVELS YOU WILL VISIT THE LEVEL SELECT SCREEN. THIS SCREEN ALLOWS YOU TO MOVE BETWEEN LEVELS AND SHOWS YOU SOME INFO ON WHAT YOU'LL BE FACING",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_018
                                                   "ON THE LEFT IS THE LEVEL INFO WINDOW, SHOWING THE SELECTED LEVELS NAME, THE NUMBER OF ZOMBIES WITHIN IT AND THE LEVEL DIFFICULTY (SHOWN BY A SCALE OF 1-5 SKULLS). BENEATH THIS IS A MEDAL SHOWING THE BEST MEDAL WON SO FAR",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_019
                                                   "ON THE RIGHT IS THE NAVIGATION WINDOW. EACH BOX IN THIS WINDOW REPRESENTS A LEVEL, ALL BUT ONE ARE INTITIALLY LOCKED AND MUST BE UNLOCKED BY WINNING MEDALS. MOVE BETWEEN LEVELS USUING THE DIRECTIONAL BUTTONS",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_020
                                                   "COMPLETING LEVELS UNLOCKS EVEN MORE LEVELS, DEPENDING ON YOUR PERFORMANCE. COMPLETED LEVELS ARE COLOURED ACCORDING TO THE MEDAL AWARDED",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_021
                                                   "YOU CAN USE THE MONEY YOU'RE AWARDED TO PURCHASE UPGRADES AT THE LEVEL SELECT SCREEN BY PRESSING R TO ACCESS THE UPGRADES MENU.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_022
                                                   "MOVE THROUGH THE UPGRADES MENU WITH THE DIRECTIONAL BUTTONS. CHOOSE WHAT YOU WISH TO UPGRADE (ZOMBIE TYPE, RIFLE, OR BARRELS) AND BUY AN UPGRADE BY PRESSING *@. PRESS R TO EXIT THE UPGRADES MENU WHEN YOU'RE DONE.",
                                                   //ETranslationEntry.E_TUTORIAL_TEXT_023
                                                   "THERE'S LOTS TO DO IN OMG-Z! TRY TO GET ALL UPGRADES, FIND ALL 3 ENDINGS AND GET PLATINUM MEDALS ON ALL LEVELS. UPGRADING IS ESSENTIAL FOR YOU TO PROGRESS, SO GET OUT THERE AND START KILLING ZOMBIES!",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_1
                                                   "2 MORE PLAIN ZOMBIES APPEAR",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_2
                                                   "2 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS SLIGHTLY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_3
                                                   "2 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS SLIGHTLY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS SLIGHTLY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_4
                                                   "4 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS SLIGHTLY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS SLIGHTLY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_5
                                                   "4 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS MODERATELY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS SLIGHTLY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_6
                                                   "4 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS MODERATELY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS MODERATELY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_7
                                                   "6 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS MODERATELY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS MODERATELY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_8
                                                   "6 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS DRAMATICALLY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS MODERATELY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_9
                                                   "6 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS DRAMATICALLY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS DRAMATICALLY INC",
                                                   //ETranslationEntry.E_UPGRADES_PLAIN_10
                                                   "6 MORE PLAIN ZOMBIES APPEAR\nPLAIN ZOMBIE EXPLOSION RADIUS IS DRAMATICALLY INC\nPLAIN ZOMBIE EXPLOSION DAMAGE IS MAXED OUT",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_1
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS SLIGHTLY INC",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_2
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS SLIGHTLY INC\n1 MORE BLOATED ZOMBIE APPEARS PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_3
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS MODERATELY INC\n1 MORE BLOATED ZOMBIE APPEARS PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_4
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS MODERATELY INC\n2 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_5
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS DRAMATICALLY INC\n2 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_6
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS DRAMATICALLY INC\n3 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_7
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS EXPONENTIALLY INC\n3 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_8
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS EXPONENTIALLY INC\n4 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_9
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS MAXED OUT\n4 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_BLOATED_10
                                                   "BLOATED ZOMBIE EXPLOSION RADIUS IS MAXED OUT\n5 MORE BLOATED ZOMBIES APPEAR PER LEVEL",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_1
                                                   "COP BULLETS DO SLIGHTLY MORE DAMAGE",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_2
                                                   "COP BULLETS DO SLIGHTLY MORE DAMAGE\n1 MORE COP ZOMBIE APPEARS",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_3
                                                   "COP BULLETS DO SLIGHTLY MORE DAMAGE\n1 MORE COP ZOMBIE APPEARS\nCOP BULLETS WILL PENETRATE 2 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_4
                                                   "COP BULLETS DO MODERATELY MORE DAMAGE\n1 MORE COP ZOMBIE APPEARS\nCOP BULLETS WILL PENETRATE 2 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_5
                                                   "COP BULLETS DO MODERATELY MORE DAMAGE\n2 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 2 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_6
                                                   "COP BULLETS DO MODERATELY MORE DAMAGE\n2 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 3 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_7
                                                   "COP BULLETS DO DRAMATICALLY MORE DAMAGE\n2 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 3 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_8
                                                   "COP BULLETS DO DRAMATICALLY MORE DAMAGE\n3 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 3 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_9
                                                   "COP BULLETS DO DRAMATICALLY MORE DAMAGE\n3 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 4 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_POLICE_10
                                                   "COP BULLETS DO DRAMATICALLY MORE DAMAGE\n3 MORE COP ZOMBIES APPEAR\nCOP BULLETS WILL PENETRATE 5 ZOMBIES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_1
                                                   "RIFLEMAN WILL FIRE 2 SHOTS",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_2
                                                   "RIFLEMAN WILL FIRE 2 SHOTS\n1 MORE RIFLEMAN ZOMBIE APPEARS",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_3
                                                   "RIFLEMAN WILL FIRE 2 SHOTS\n1 MORE RIFLEMAN ZOMBIE APPEARS\nRIFLEMAN BULLETS RICOCHET 2 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_4
                                                   "RIFLEMAN WILL FIRE 3 SHOTS\n1 MORE RIFLEMAN ZOMBIE APPEARS\nRIFLEMAN BULLETS RICOCHET 2 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_5
                                                   "RIFLEMAN WILL FIRE 3 SHOTS\n2 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 2 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_6
                                                   "RIFLEMAN WILL FIRE 3 SHOTS\n2 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 3 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_7
                                                   "RIFLEMAN WILL FIRE 4 SHOTS\n2 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 3 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_8
                                                   "RIFLEMAN WILL FIRE 4 SHOTS\n3 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 3 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_9
                                                   "RIFLEMAN WILL FIRE 4 SHOTS\n3 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 4 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_SOLDIER_10
                                                   "RIFLEMAN WILL FIRE 4 SHOTS\n3 MORE RIFLEMAN ZOMBIES APPEAR\nRIFLEMAN BULLETS RICOCHET 5 TIMES",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_1
                                                   "ACID DAMAGE IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_2
                                                   "ACID DAMAGE IS INC SLIGHTLY\n1 MORE BILIOUS ZOMBIE APPEARS",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_3
                                                   "ACID DAMAGE IS INC SLIGHTLY\n1 MORE BILIOUS ZOMBIE APPEARS\nACID DURATION IS SLIGHTLY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_4
                                                   "ACID DAMAGE IS INC MODERATELY\n1 MORE BILIOUS ZOMBIE APPEARS\nACID DURATION IS SLIGHTLY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_5
                                                   "ACID DAMAGE IS INC MODERATELY\n2 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS SLIGHTLY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_6
                                                   "ACID DAMAGE IS INC MODERATELY\n2 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS MODERATELY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_7
                                                   "ACID DAMAGE IS INC DRAMATICALLY\n2 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS MODERATELY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_8
                                                   "ACID DAMAGE IS INC DRAMATICALLY\n3 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS MODERATELY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_9
                                                   "ACID DAMAGE IS INC DRAMATICALLY\n3 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS DRAMATICALLY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_BILIOUS_10
                                                   "ACID DAMAGE IS INC EXPONENTIALLY\n3 MORE BILIOUS ZOMBIES APPEAR\nACID DURATION IS DRAMATICALLY EXTENDED",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_1
                                                   "PLAYER RECEIVES 1 EXTRA SHOT",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_2
                                                   "PLAYER RECEIVES 1 EXTRA SHOT\nRELOAD SPEED IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_3
                                                   "PLAYER RECEIVES 1 EXTRA SHOT\nRELOAD SPEED IS INC SLIGHTLY\nPLAYER BULLET DAMAGE IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_4
                                                   "PLAYER RECEIVES 2 EXTRA SHOTS\nRELOAD SPEED IS INC SLIGHTLY\nPLAYER BULLET DAMAGE IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_5
                                                   "PLAYER RECEIVES 2 EXTRA SHOTS\nRELOAD SPEED IS INC MODERATELY\nPLAYER BULLET DAMAGE IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_6
                                                   "PLAYER RECEIVES 2 EXTRA SHOTS\nRELOAD SPEED IS INC MODERATELY\nPLAYER BULLET DAMAGE IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_7
                                                   "PLAYER RECEIVES 3 EXTRA SHOTS\nRELOAD SPEED IS INC MODERATELY\nPLAYER BULLET DAMAGE IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_8
                                                   "PLAYER RECEIVES 3 EXTRA SHOTS\nRELOAD SPEED IS INC DRAMATICALLY\nPLAYER BULLET DAMAGE IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_9
                                                   "PLAYER RECEIVES 3 EXTRA SHOTS\nRELOAD SPEED IS INC DRAMATICALLY\nPLAYER BULLET DAMAGE IS INC DRAMATICALLY",
                                                   //ETranslationEntry.E_UPGRADES_RIFLE_10
                                                   "PLAYER RECEIVES 3 EXTRA SHOTS\nRELOAD SPEED IS INC DRAMATICALLY\nPLAYER BULLET DAMAGE IS INC EXPONENTIALLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_0
                                                   "NO UPGRADES YET PURCHASED",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_1
                                                   "1 MORE BARREL APPEARS",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_2
                                                   "1 MORE BARREL APPEARS\nFIRE DAMAGE IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_3
                                                   "1 MORE BARREL APPEARS\nFIRE DAMAGE IS INC SLIGHTLY\nBARREL EXPLOSION RADIUS IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_4
                                                   "2 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC SLIGHTLY\nBARREL EXPLOSION RADIUS IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_5
                                                   "2 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC MODERATELY\nBARREL EXPLOSION RADIUS IS INC SLIGHTLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_6
                                                   "2 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC MODERATELY\nBARREL EXPLOSION RADIUS IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_7
                                                   "3 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC MODERATELY\nBARREL EXPLOSION RADIUS IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_8
                                                   "3 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC DRAMATICALLY\nBARREL EXPLOSION RADIUS IS INC MODERATELY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_9
                                                   "3 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC DRAMATICALLY\nBARREL EXPLOSION RADIUS IS INC DRAMATICALLY",
                                                   //ETranslationEntry.E_UPGRADES_BARREL_10
                                                   "3 MORE BARRELS APPEAR\nFIRE DAMAGE IS INC DRAMATICALLY\nBARREL EXPLOSION RADIUS IS INC EXPONENTIALLY",
                                                   //ETranslationEntry.E_UPGRADES_EXPLOSIONHEADER
                                                   "EXPLOSION",
                                                   //ETranslationEntry.E_UPGRADES_POPULATIONHEADER
                                                   "POPULATION",
                                                   //ETranslationEntry.E_UPGRADES_DAMAGEHEADER
                                                   "DAMAGE",
                                                   //ETranslationEntry.E_UPGRADES_PENETRATIONHEADER
                                                   "PENETRATION",
                                                   //ETranslationEntry.E_UPGRADES_SHOTSHEADER
                                                   "SHOTS",
                                                   //ETranslationEntry.E_UPGRADES_RICOCHETHEADER
                                                   "RICOCHET",
                                                   //ETranslationEntry.E_UPGRADES_DURATIONHEADER
                                                   "DURATION",
                                                   //ETranslationEntry.E_UPGRADES_AMMOHEADER
                                                   "AMMO",
                                                   //ETranslationEntry.E_UPGRADES_RELOADHEADER
                                                   "RELOAD"
                                               };

        /// <summary>
        /// Null only until the constructor runs. After that it refers to the same array object as
        /// m_English, not a copy, so any change to an element is seen through both fields.
        /// </summary>
        private string[] m_ActiveTranslation = null;

        /// <summary>
        /// The only place the active table is chosen; no method in this class switches it
        /// afterwards, so every lookup returns English text.
        /// </summary>
        public TranslationManager()
        {
            // Assigning the array reference is enough here, because GetTranslation indexes
            // whichever array this field points at.
            m_ActiveTranslation = m_English;
        }
	
        /// <summary>
        /// Reads through _instance, so callers need no TranslationManager of their own. The enum is
        /// cast to int and used directly as the index, and the only range check is the one the
        /// array access makes. A value below 0, or at or past the array length, throws
        /// IndexOutOfRangeException. An in-range entry never yields null, because every element is
        /// a string literal.
        /// </summary>
        public static string GetTranslation(ETranslationEntry entry)
        {
            // Example: an entry whose int value is 5 returns m_ActiveTranslation[5], the sixth
            // string, "SYSTEM DATA". A value of 1 returns the save-data prompt that follows the
            // path at index 0.
            return _instance.m_ActiveTranslation[(int)entry];
        }	

        /// <summary>
        /// Returns the same object that GetTranslation reads, created once by the static
        /// initialiser.
        /// </summary>
        public static TranslationManager Instance
        {
            get { return _instance; }
        }
    }
}
