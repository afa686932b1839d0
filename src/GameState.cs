/*
 * Game phase: Ready or Fight.
 */
namespace DANGO
{
    public enum GameState { Ready, Fight }
}
