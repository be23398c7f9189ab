/*
 * An animator state behaviour with no overrides; it runs no code of its own on state events.
 */
using UnityEngine;

public class EatAnimation : StateMachineBehaviour
{
}
