// Stands in for the Unity engine: scene loading. LoadScene takes effect at the end of the frame:
// every root not kept by DontDestroyOnLoad is destroyed, the active scene takes the name, and
// sceneLoaded is raised so that the host can build that scene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0
	}

	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName; }
		}
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName)
		{
			Engine.sceneToLoad = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Engine.sceneName);
		}

		internal static void RaiseLoaded(Scene scene)
		{
			sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			sceneLoaded = null;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0>
	{
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call)
		{
			listeners += call;
		}

		public void Invoke(T0 arg0)
		{
			listeners?.Invoke(arg0);
		}
	}
}
