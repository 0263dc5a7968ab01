// Stand-in for the tween library: LevelController only names its namespace, so it is empty.
namespace DG.Tweening
{
}
