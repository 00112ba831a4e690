/*
 * The AVSettingsData namespace that LoadingScene and IOSShifter import. Nothing in it is used by
 * the scripts, so it is declared empty: that is enough for the using lines.
 */

namespace AVSettingsData
{
}
