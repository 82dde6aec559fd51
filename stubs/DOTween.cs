// Stand-in for DOTween (placeholder while it is written).
namespace DG.Tweening
{
	public static class DOTween
	{
		internal static void Update (float deltaTime) { }
		internal static void Reset () { }
	}
}
