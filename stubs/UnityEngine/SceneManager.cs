// Stand-in for UnityEngine.SceneManagement.SceneManager: loads a scene that the host registered, by build
// index or name, at the end of the frame; LoadSceneAsync reaches 0.9 and then waits for activation.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestLoad(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Host.RequestLoad(Host.SceneIndex(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Host.RequestLoadAsync(sceneBuildIndex);
        }
    }
}
