/*
 * Defines a list of car sprites per mission as an asset created from Unity's Create menu.
 */
using UnityEngine;

namespace Animals
{
    [CreateAssetMenu]
    public class CarsInfo : ScriptableObject
    {
        public CarInfo[] missionCar;
    }

    [System.Serializable]
    public class CarInfo
    {
        public Sprite carSprite;
    }
}
