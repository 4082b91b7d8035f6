// Stands in for TextMeshPro's label and Unity's scene manager, with only the members that this
// project calls.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // Keeps the build index of the scene in force; a requested one takes over at the end of the
    // frame. Scenes themselves are not loaded.
    public static class SceneManager
    {
        static Scene active;
        static int? requested;

        public static void LoadSceneAsync(int sceneBuildIndex) => requested = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        internal static void Switch()
        {
            active.buildIndex = requested ?? active.buildIndex;
            requested = null;
        }
    }
}
