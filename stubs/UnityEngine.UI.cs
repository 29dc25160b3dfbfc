// Stands in for Unity's UI, scene and TextMesh Pro modules, which are not rebuilt.
namespace UnityEngine.UI
{
    public class Image : Component { public float fillAmount = 1; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text = ""; }
}
