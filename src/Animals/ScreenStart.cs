/*
 * Declares the start screen as a Screen subclass with no behaviour of its own.
 */
using UnityEngine;

namespace Animals
{
    public class ScreenStart : Screen
    {

    }
}
