/*
 * Spins each wheel transform about one chosen local axis every frame, at a rate proportional to
 * the NPC's movementForce.
 */
using UnityEngine;
using System.Collections.Generic;
using Animals;

namespace Animals
{
    public class WheelRotator : MonoBehaviour
    {
        private NPC car;
        public float localSpeed = 5;

        public enum Axis
        {
            X,
            Y,
            Z
        }

        public List<Transform> wheels;
        public Axis axisToRotate;
        private Vector3 tmpAngle;

        void Start()
        {
            car = GetComponent<NPC>();
        }

        void Update()
        {
            foreach (var item in wheels)
            {
                tmpAngle.x = item.localEulerAngles.x;
                tmpAngle.y = item.localEulerAngles.y;
                tmpAngle.z = item.localEulerAngles.z;
                // This is degrees per frame: movementForce 10, localSpeed 5 and deltaTime 0.02
                // give 1 degree. A zero movementForce leaves the wheels still.
                float rotate = car.movementForce * localSpeed * Time.deltaTime;
				switch (axisToRotate)
				{
					case Axis.X:
						item.Rotate(Vector3.right, rotate);
					break;

					case Axis.Y:
						item.Rotate(Vector3.up, rotate);
					break;

					case Axis.Z:
						item.Rotate(Vector3.forward, rotate);
					break;
				}
            }
        }
    }
}
