using UnityEngine;

namespace Example
{
    static class MainMenuScene
    {
        public static void Build()
        {
        }
    }
}
