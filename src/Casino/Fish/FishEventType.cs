/*
 * Names the fish game's events for fish, towers, weapon changes, boss arrival and tower
 * animations, numbered from zero.
 */
namespace Casino.Fish
{
    public enum FishEventType
    {
        ADD_FISH,
        KILL_FISH,
        REMOVE_FISH,
        ADD_TOWER,
        UPDATE_TOWER,
        REMOVE_TOWER,
        CHANGE_WEAPON_TYPE,
        CHANGE_WEAPON_MULTIPLE,
        BOSS_COMMING,
        TOWER_SHOW_ANI,
        TOWER_ANI_END
    }
}
