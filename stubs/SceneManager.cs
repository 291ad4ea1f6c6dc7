// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) and the empty Unity.VisualScripting namespace the scripts import.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Set by the host, which knows how each scene is built: it replaces the live objects by the named scene's.
        /// </summary>
        public static Action<string> loader;

        public static void LoadScene(string sceneName)
        {
            loader(sceneName);
        }
    }
}

namespace Unity.VisualScripting
{
}
