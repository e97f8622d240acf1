/*
 * Names sound effects for actions and events; members get implicit values from 0 in declaration
 * order, so inserting one renumbers every member after it.
 */
namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    public enum SoundAction
    {
        a_generic_move_01,
        a_generic_jump_01,
        a_generic_shoot_01,
        a_generic_hit_01,
        a_generic_fall,
        a_generic_explosion_01,
        d_food_pickup_01,
        d_gem_pickup_01,
        d_generic_pickup_01,
        d_crystal_break_01,
        d_generic_interaction_01,
        d_jump_pad_01,
        d_spikes,
        d_water_jump_01,
        d_fire,
        a_swim,
        a_buy_item,
        
        a_rocket_explode_01,
    }
}
