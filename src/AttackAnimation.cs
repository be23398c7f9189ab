/*
 * An empty StateMachineBehaviour, so attaching it to an animator state adds no callbacks.
 */
using UnityEngine;

public class AttackAnimation : StateMachineBehaviour
{
}
