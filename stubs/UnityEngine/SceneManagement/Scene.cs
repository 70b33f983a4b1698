// Part of the Unity stand-in: a handle on a loaded (or unknown) scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public string name
        {
            get { return sceneName; }
        }

        public bool isLoaded
        {
            get { return sceneName != null && SceneManager.IsLoaded(sceneName); }
        }

        public GameObject[] GetRootGameObjects()
        {
            return SceneManager.RootsOf(sceneName);
        }
    }
}
