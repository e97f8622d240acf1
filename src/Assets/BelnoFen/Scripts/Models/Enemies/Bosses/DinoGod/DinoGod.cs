/*
 * Declares a boss type that adds nothing of its own to BossModel.
 */
namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class DinoGod: BossModel
    {
    }
}
