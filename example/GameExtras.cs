// The game scenes' props, effects and the objects for the editor tools. Layout only.
using Animals;
using UnityEngine;
using static Example.Build;

namespace Example
{
    static partial class GameScene
    {
        static void Extras()
        {
        }
    }
}
