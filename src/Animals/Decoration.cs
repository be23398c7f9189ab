/*
 * Tags a scene object with decoration categories, kept as an inspector-editable list of enum
 * values so one object can carry several.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals
{
    public class Decoration : MonoBehaviour
    {
        public enum TypeOfDecoration { Object, Trafficlight, Fence, Graveyard, Tree, Bush, Trash, Hydrant, Bench, PoliceCar, Bus, Tank, AmbulanceCar, DestroyableTree };

        public List<TypeOfDecoration> decorationsArray = new List<TypeOfDecoration>();
    }
} 
