// Stand-in for UnityEngine.AsyncOperation: returned by Application.LoadLevelAsync; done once the level is loaded.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
