using UnityEngine;

namespace Example
{
    static class GameScene
    {
        public static void Build(string sceneName)
        {
        }
    }
}
