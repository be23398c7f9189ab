/*
 * Specific-kill task whose count comes from amount instead of the number of listed targets.
 */
using UnityEngine;

namespace Animals {
public class TaskKillSpecificAmounted : TaskKillSpecific {
    public int amount;
    public override void Init(){
        base.Init();

        initialAmount = amount;
        repeatAmount = amount;
        
    }

}

}
