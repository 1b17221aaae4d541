// Stand-in for UnityEngine.AsyncOperation: returned by Application.LoadLevelAsync (the game only keeps it).
namespace UnityEngine
{
	public class AsyncOperation
	{
	}
}
