// Stand-in for Unity's scene loading: the host builds the scene named here after the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager {
    public static string loading;
    public static void LoadScene (string name) => loading = name;
}
