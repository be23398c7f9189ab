/*
 * Stores an experience amount, set in the Inspector, on objects that also carry a DmgTaker.
 */
using UnityEngine;

namespace Animals
{
    [RequireComponent(typeof(DmgTaker))]
    public class ExpSource : MonoBehaviour
    {
        public int expForKilling = 15;
    }
}
