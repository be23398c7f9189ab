/*
 * Eating task counting down from amount; hasFoodType reports whether a food type appears in
 * foodToEat, and is false when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals {
public class TaskEat : Task {
    public List<Food.FoodType> foodToEat;
    public int amount;

    public bool hasFoodType(Food.FoodType foodType){
        foreach (Food.FoodType f in foodToEat) {
            if (f.Equals(foodType)) {
                return true;
            }
        }
        return false;
    }
    void Start () {
        repeatAmount = amount;
    }
}
}
