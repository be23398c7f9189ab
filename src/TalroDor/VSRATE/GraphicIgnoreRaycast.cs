/*
 * Makes its UI graphic transparent to pointer raycasts: returning false for every point lets
 * clicks reach what lies beneath, and each tested point is logged.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class GraphicIgnoreRaycast : MonoBehaviour,ICanvasRaycastFilter
    {

        #region ICanvasRaycastFilter implementation

        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            print("screenPoint = " + screenPoint);
            return false;
        }

        #endregion
    }
}
