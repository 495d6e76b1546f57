/// <summary>
/// Enemy animation states numbered in order, Ide = 0 through Die = 4.
/// </summary>
enum EnemyAnimation
{
	Ide = 0,
	Walk,
	Run,
	Hit,
	Die
}
