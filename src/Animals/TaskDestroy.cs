/*
 * Destroy task whose count starts from amount; isTypeAllowed accepts a decoration if any one of
 * its types is in allowedTypes, and returns false for an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals {
public class TaskDestroy : Task {
    public int amount;
    public List<Decoration.TypeOfDecoration> allowedTypes;
    [HideInInspector]
    public NavigationArrow navArrow;
    public bool isTypeAllowed(Decoration.TypeOfDecoration[] type){
        for (int ii = 0; ii < type.Length; ii++) {
            if (allowedTypes.Contains(type[ii])) {
                return true;
            }
        }
        return false;
    }
    void Start () {
        repeatAmount = amount;
    }

    public override void Init(){
        base.Init();
    }
}
}
