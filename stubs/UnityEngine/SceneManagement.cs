// Stand-in for UnityEngine.SceneManagement (the Unity engine is not rebuilt): the scripts import
// the namespace but call nothing in it; the player builds the one scene itself.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
