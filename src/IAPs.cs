/*
 * Defines the store catalogue as one static array of PluginInterface.AVIAP records, one per
 * purchasable item. Each record carries an internal name, a product ID in each of the four store
 * fields, a display title, and the consumable and price settings. The class adds no behaviour of
 * its own, so other code reads IAPs.InAppPurchases directly without needing an instance. Every
 * record here is marked non-consumable and carries the literal price text "BUY", which is a label
 * rather than a number. Product IDs are usually shared across stores, but several records give one
 * store its own ID, so each store must read its own field.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares no instance members or Unity callbacks, so attaching it
/// to a GameObject has no effect on the static table.
/// </summary>
public class IAPs : MonoBehaviour 
{
    /// <summary>
    /// Built once by the static initializer when the class is first used. The field is public,
    /// static and not readonly, and arrays are mutable, so any caller can replace the whole array
    /// or overwrite single records. Such a change is seen by every other reader for the rest of the
    /// session. Entries sit in declaration order, so inserting a record in the middle shifts the
    /// index of every record after it, while appending at the end leaves existing indexes
    /// unchanged.
    /// </summary>
    public static PluginInterface.AVIAP[] InAppPurchases =
        new PluginInterface.AVIAP[]
        {
            new PluginInterface.AVIAP()
            {
                // The records follow a few SKU patterns. In this first group, androidSKU, iOSSKU
                // and amazonSKU are identical and amazonUGSKU adds the suffix ug, so an ID ending
                // lizardgreen gets an amazonUGSKU ending lizardgreenug. From the bear record
                // through unicorn the pattern flips: amazonSKU adds amz and amazonUGSKU is the
                // plain ID. From the black knight record on, most records append 2 to amazonSKU
                // instead, while the nutcracker, griffin and medievil mode records use one ID in
                // all four fields. When adding a record, copy the pattern of its neighbours rather
                // than assuming one rule.
                name = "smashycitylizardgreen",
                androidSKU = "com.torriro.smashycity.store.lizardgreen",
                iOSSKU = "com.torriro.smashycity.store.lizardgreen",
                amazonSKU = "com.torriro.smashycity.store.lizardgreen",
                amazonUGSKU = "com.torriro.smashycity.store.lizardgreenug",
                displayName = "Claire the Lizard",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitywolfblue",
                androidSKU = "com.torriro.smashycity.store.wolfblue",
                iOSSKU = "com.torriro.smashycity.store.wolfblue",
                amazonSKU = "com.torriro.smashycity.store.wolfblue",
                amazonUGSKU = "com.torriro.smashycity.store.wolfblueug",
                displayName = "Harry the Wolf",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityblob",
                androidSKU = "com.torriro.smashycity.store.blob",
                iOSSKU = "com.torriro.smashycity.store.blob",
                amazonSKU = "com.torriro.smashycity.store.blob",
                amazonUGSKU = "com.torriro.smashycity.store.blobug",
                displayName = "Bob the Blob",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycitygolem",
                androidSKU = "com.torriro.smashycity.store.golem",
                iOSSKU = "com.torriro.smashycity.store.golem",
                amazonSKU = "com.torriro.smashycity.store.golem",
                amazonUGSKU = "com.torriro.smashycity.store.golemug",
                displayName = "Sylvester the Golem",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityshrimp",
                androidSKU = "com.torriro.smashycity.store.shrimp",
                iOSSKU = "com.torriro.smashycity.store.shrimp",
                amazonSKU = "com.torriro.smashycity.store.shrimp",
                amazonUGSKU = "com.torriro.smashycity.store.shrimpug",
                displayName = "Gary the Lobster",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityaligatorgreen",
                androidSKU = "com.torriro.smashycity.store.aligatorgreen",
                iOSSKU = "com.torriro.smashycity.store.aligatorgreen",
                amazonSKU = "com.torriro.smashycity.store.aligatorgreen",
                amazonUGSKU = "com.torriro.smashycity.store.aligatorgreenug",
                displayName = "Alison the Alligator",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityplant",
                androidSKU = "com.torriro.smashycity.store.plant",
                iOSSKU = "com.torriro.smashycity.store.plant",
                amazonSKU = "com.torriro.smashycity.store.plant",
                amazonUGSKU = "com.torriro.smashycity.store.plantug",
                displayName = "Amy the Killer Plant",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycitypenguin",
                androidSKU = "com.torriro.smashycity.store.penguin",
                iOSSKU = "com.torriro.smashycity.store.penguin",
                amazonSKU = "com.torriro.smashycity.store.penguin",
                amazonUGSKU = "com.torriro.smashycity.store.penguinug",
                displayName = "Patricia the Penguin",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycitylizardred",
                androidSKU = "com.torriro.smashycity.store.lizardred",
                iOSSKU = "com.torriro.smashycity.store.lizardred",
                amazonSKU = "com.torriro.smashycity.store.lizardred",
                amazonUGSKU = "com.torriro.smashycity.store.lizardredug",
                displayName = "Sue the Lizard",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycitybigfoot",
                androidSKU = "com.torriro.smashycity.store.bigfoot",
                iOSSKU = "com.torriro.smashycity.store.bigfoot",
                amazonSKU = "com.torriro.smashycity.store.bigfoot",
                amazonUGSKU = "com.torriro.smashycity.store.bigfootug",
                displayName = "Carl the Bigfoot",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityfrankenstein",
                androidSKU = "com.torriro.smashycity.store.frankenstein",
                iOSSKU = "com.torriro.smashycity.store.frankenstein",
                amazonSKU = "com.torriro.smashycity.store.frankenstein",
                amazonUGSKU = "com.torriro.smashycity.store.frankensteinug",
                displayName = "Franky the Monster",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityrobot",
                androidSKU = "com.torriro.smashycity.store.robot",
                iOSSKU = "com.torriro.smashycity.store.robot",
                amazonSKU = "com.torriro.smashycity.store.robot",
                amazonUGSKU = "com.torriro.smashycity.store.robotug",
                displayName = "Bit the Bot",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityalienpurple",
                androidSKU = "com.torriro.smashycity.store.alienpurple",
                iOSSKU = "com.torriro.smashycity.store.alienpurple",
                amazonSKU = "com.torriro.smashycity.store.alienpurple",
                amazonUGSKU = "com.torriro.smashycity.store.alienpurpleug",
                displayName = "Carrie the Alien",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycitywolfgreen",
                androidSKU = "com.torriro.smashycity.store.wolfgreen",
                iOSSKU = "com.torriro.smashycity.store.wolfgreen",
                amazonSKU = "com.torriro.smashycity.store.wolfgreen",
                amazonUGSKU = "com.torriro.smashycity.store.wolfgreenug",
                displayName = "Jean the Wolf",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityspider",
                androidSKU = "com.torriro.smashycity.store.spider",
                iOSSKU = "com.torriro.smashycity.store.spider",
                amazonSKU = "com.torriro.smashycity.store.spider",
                amazonUGSKU = "com.torriro.smashycity.store.spiderug",
                displayName = "Wincey the Spider",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityaligatororange",
                androidSKU = "com.torriro.smashycity.store.aligatororange",
                iOSSKU = "com.torriro.smashycity.store.aligatororange",
                amazonSKU = "com.torriro.smashycity.store.aligatororange",
                amazonUGSKU = "com.torriro.smashycity.store.aligatororangeug",
                displayName = "Gaynor the Gator",
                consumable = false, price = "BUY"},

            new PluginInterface.AVIAP()
            {
                name = "smashycityalienyellow",
                androidSKU = "com.torriro.smashycity.store.alienyellow",
                iOSSKU = "com.torriro.smashycity.store.alienyellow",
                amazonSKU = "com.torriro.smashycity.store.alienyellow",
                amazonUGSKU = "com.torriro.smashycity.store.alienyellowug",
                displayName = "Veronica the Alien",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitykingdough",
                androidSKU = "com.torriro.smashycity.store.kingdough",
                iOSSKU = "com.torriro.smashycity.store.kingdough",
                amazonSKU = "com.torriro.smashycity.store.kingdough",
                amazonUGSKU = "com.torriro.smashycity.store.kingdoughug",
                displayName = "King Dough",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitygolempurple",
                androidSKU = "com.torriro.smashycity.store.golempurple",
                iOSSKU = "com.torriro.smashycity.store.golempurple",
                amazonSKU = "com.torriro.smashycity.store.golempurple",
                amazonUGSKU = "com.torriro.smashycity.store.golempurpleug",
                displayName = "Dwayne the Golem",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymummy",
                androidSKU = "com.torriro.smashycity.store.mummy",
                iOSSKU = "com.torriro.smashycity.store.mummy",
                amazonSKU = "com.torriro.smashycity.store.mummy",
                amazonUGSKU = "com.torriro.smashycity.store.mummyug",
                displayName = "The Mummy",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityrhymes",
                androidSKU = "com.torriro.smashycity.store.rhymes",
                iOSSKU = "com.torriro.smashycity.store.rhymes",
                amazonSKU = "com.torriro.smashycity.store.rhymes",
                amazonUGSKU = "com.torriro.smashycity.store.rhymesug",
                displayName = "Rhymes the Robot",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityyeti",
                androidSKU = "com.torriro.smashycity.store.yeti",
                iOSSKU = "com.torriro.smashycity.store.yeti",
                amazonSKU = "com.torriro.smashycity.store.yeti",
                amazonUGSKU = "com.torriro.smashycity.store.yetiug",
                displayName = "Florence the Yeti",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityrabbit",
                androidSKU = "com.torriro.smashycity.store.rabbit",
                iOSSKU = "com.torriro.smashycity.store.rabbit",
                amazonSKU = "com.torriro.smashycity.store.rabbit",
                amazonUGSKU = "com.torriro.smashycity.store.rabbitug",
                displayName = "Monty the Rabbit",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityraptar",
                androidSKU = "com.torriro.smashycity.store.raptar",
                iOSSKU = "com.torriro.smashycity.store.raptar",
                amazonSKU = "com.torriro.smashycity.store.raptar",
                amazonUGSKU = "com.torriro.smashycity.store.raptarug",
                displayName = "Raptar",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityblingkong",
                androidSKU = "com.torriro.smashycity.store.blingkong",
                iOSSKU = "com.torriro.smashycity.store.blingkong",
                amazonSKU = "com.torriro.smashycity.store.blingkong",
                amazonUGSKU = "com.torriro.smashycity.store.blingkongug",
                displayName = "Bling Kong",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityufo",
                androidSKU = "com.torriro.smashycity.store.ufo",
                iOSSKU = "com.torriro.smashycity.store.ufo",
                amazonSKU = "com.torriro.smashycity.store.ufo",
                amazonUGSKU = "com.torriro.smashycity.store.ufoug",
                displayName = "UFO",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymantis",
                androidSKU = "com.torriro.smashycity.store.mantis",
                iOSSKU = "com.torriro.smashycity.store.mantis",
                amazonSKU = "com.torriro.smashycity.store.mantis",
                amazonUGSKU = "com.torriro.smashycity.store.mantisug",
                displayName = "Mantis",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymerman",
                androidSKU = "com.torriro.smashycity.store.merman",
                iOSSKU = "com.torriro.smashycity.store.merman",
                amazonSKU = "com.torriro.smashycity.store.merman",
                amazonUGSKU = "com.torriro.smashycity.store.mermanug",
                displayName = "Merman",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitykangaroo",
                androidSKU = "com.torriro.smashycity.store.kangaroo",
                iOSSKU = "com.torriro.smashycity.store.kangaroo",
                amazonSKU = "com.torriro.smashycity.store.kangaroo",
                amazonUGSKU = "com.torriro.smashycity.store.kangarooug",
                displayName = "Kangaroo",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityslime",
                androidSKU = "com.torriro.smashycity.store.slime",
                iOSSKU = "com.torriro.smashycity.store.slime",
                amazonSKU = "com.torriro.smashycity.store.slime",
                amazonUGSKU = "com.torriro.smashycity.store.slimeug",
                displayName = "Slime",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitydrill",
                androidSKU = "com.torriro.smashycity.store.drill",
                iOSSKU = "com.torriro.smashycity.store.drill",
                amazonSKU = "com.torriro.smashycity.store.drill",
                amazonUGSKU = "com.torriro.smashycity.store.drillug",
                displayName = "Drill",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitypuffin",
                androidSKU = "com.torriro.smashycity.store.puffin",
                iOSSKU = "com.torriro.smashycity.store.puffin",
                amazonSKU = "com.torriro.smashycity.store.puffin",
                amazonUGSKU = "com.torriro.smashycity.store.puffinug",
                displayName = "Puffin",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityscorpion",
                androidSKU = "com.torriro.smashycity.store.scorpion",
                iOSSKU = "com.torriro.smashycity.store.scorpion",
                amazonSKU = "com.torriro.smashycity.store.scorpion",
                amazonUGSKU = "com.torriro.smashycity.store.scorpionug",
                displayName = "Scorpion",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitytarantula",
                androidSKU = "com.torriro.smashycity.store.tarantula",
                iOSSKU = "com.torriro.smashycity.store.tarantula",
                amazonSKU = "com.torriro.smashycity.store.tarantula",
                amazonUGSKU = "com.torriro.smashycity.store.tarantulaug",
                displayName = "Tarantula",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityorangutang",
                androidSKU = "com.torriro.smashycity.store.orangutang",
                iOSSKU = "com.torriro.smashycity.store.orangutang",
                amazonSKU = "com.torriro.smashycity.store.orangutang",
                amazonUGSKU = "com.torriro.smashycity.store.orangutangug",
                displayName = "Orangutang",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityzombie",
                androidSKU = "com.torriro.smashycity.store.zombie",
                iOSSKU = "com.torriro.smashycity.store.zombie",
                amazonSKU = "com.torriro.smashycity.store.zombie",
                amazonUGSKU = "com.torriro.smashycity.store.zombieug",
                displayName = "Zombie",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitybear",
                androidSKU = "com.torriro.smashycity.store.bear",
                iOSSKU = "com.torriro.smashycity.store.bear",
                amazonSKU = "com.torriro.smashycity.store.bearamz",
                amazonUGSKU = "com.torriro.smashycity.store.bear",
                displayName = "Bear",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityelephant",
                androidSKU = "com.torriro.smashycity.store.elephant",
                iOSSKU = "com.torriro.smashycity.store.elephant",
                amazonSKU = "com.torriro.smashycity.store.elephantamz",
                amazonUGSKU = "com.torriro.smashycity.store.elephant",
                displayName = "Elephant",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitysandworm",
                androidSKU = "com.torriro.smashycity.store.sandworm",
                iOSSKU = "com.torriro.smashycity.store.sandworm",
                amazonSKU = "com.torriro.smashycity.store.sandwormamz",
                amazonUGSKU = "com.torriro.smashycity.store.sandworm",
                displayName = "Sandworm",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityshark",
                androidSKU = "com.torriro.smashycity.store.shark",
                iOSSKU = "com.torriro.smashycity.store.shark",
                amazonSKU = "com.torriro.smashycity.store.sharkamz",
                amazonUGSKU = "com.torriro.smashycity.store.shark",
                displayName = "Shark",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityunicorn",
                androidSKU = "com.torriro.smashycity.store.unicorn",
                iOSSKU = "com.torriro.smashycity.store.unicorn",
                amazonSKU = "com.torriro.smashycity.store.unicornamz",
                amazonUGSKU = "com.torriro.smashycity.store.unicorn",
                displayName = "Unicorn",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityblackknight",
                androidSKU = "com.torriro.smashycity.store.blackknight",
                iOSSKU = "com.torriro.smashycity.store.blackknight",
                amazonSKU = "com.torriro.smashycity.store.blackknight2",
                amazonUGSKU = "com.torriro.smashycity.store.blackknight",
                displayName = "Black Knight",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymammoth",
                androidSKU = "com.torriro.smashycity.store.mamoth",
                iOSSKU = "com.torriro.smashycity.store.mammoth",
                amazonSKU = "com.torriro.smashycity.store.mamoth2",
                amazonUGSKU = "com.torriro.smashycity.store.mammoth",
                displayName = "Mammoth",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityzebra",
                androidSKU = "com.torriro.smashycity.store.zebra",
                iOSSKU = "com.torriro.smashycity.store.zebra",
                amazonSKU = "com.torriro.smashycity.store.zebra2",
                amazonUGSKU = "com.torriro.smashycity.store.zebra",
                displayName = "Zebra",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitydemon",
                androidSKU = "com.torriro.smashycity.store.demon",
                iOSSKU = "com.torriro.smashycity.store.demon",
                amazonSKU = "com.torriro.smashycity.store.demon2",
                amazonUGSKU = "com.torriro.smashycity.store.demon",
                displayName = "Demon",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitynutcracker",
                androidSKU = "com.torriro.smashycity.store.smashycitynutcracker",
                iOSSKU = "com.torriro.smashycity.store.smashycitynutcracker",
                amazonSKU = "com.torriro.smashycity.store.smashycitynutcracker",
                amazonUGSKU = "com.torriro.smashycity.store.smashycitynutcracker",
                displayName = "Nutcracker",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitycaterpillar",
                androidSKU = "com.torriro.smashycity.store.caterpillar",
                iOSSKU = "com.torriro.smashycity.store.caterpillar",
                amazonSKU = "com.torriro.smashycity.store.caterpillar2",
                amazonUGSKU = "com.torriro.smashycity.store.caterpillar",
                displayName = "Caterpillar",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycityeyeball",
                androidSKU = "com.torriro.smashycity.store.eyeball",
                iOSSKU = "com.torriro.smashycity.store.eyeball",
                amazonSKU = "com.torriro.smashycity.store.eyeball2",
                amazonUGSKU = "com.torriro.smashycity.store.eyeball",
                displayName = "Eyeball",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymudman",
                androidSKU = "com.torriro.smashycity.store.mudman",
                iOSSKU = "com.torriro.smashycity.store.musman",
                amazonSKU = "com.torriro.smashycity.store.mudman2",
                amazonUGSKU = "com.torriro.smashycity.store.mudman",
                displayName = "MudMan",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitypolarbear",
                androidSKU = "com.torriro.smashycity.store.polarbear",
                iOSSKU = "com.torriro.smashycity.store.polarbear",
                amazonSKU = "com.torriro.smashycity.store.polarbear2",
                amazonUGSKU = "com.torriro.smashycity.store.polarbear",
                displayName = "Polar Bear",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitygriffin",
                androidSKU = "com.torriro.smashycity.store.griffin",
                iOSSKU = "com.torriro.smashycity.store.griffin",
                amazonSKU = "com.torriro.smashycity.store.griffin",
                amazonUGSKU = "com.torriro.smashycity.store.griffin",
                displayName = "Griffin",
                consumable = false, price = "BUY"},
            new PluginInterface.AVIAP()
            {
                name = "smashycitymedievilmode",
                androidSKU = "com.torriro.smashycity.store.medievilmode",
                iOSSKU = "com.torriro.smashycity.store.medievilmode",
                amazonSKU = "com.torriro.smashycity.store.medievilmode",
                amazonUGSKU = "com.torriro.smashycity.store.medievilmode",
                displayName = "medievil mode",
                consumable = false, price = "BUY"},
        };
}
