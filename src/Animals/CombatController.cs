/*
 * Holds scene-wide lists of registered damage dealers and takers, which those components fill and
 * empty themselves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals
{
    public class CombatController : Controller
    {
        public  List<DmgDealer> dmgDealers = new List<DmgDealer>(); 
        public  List<DmgTaker> dmgTakers = new List<DmgTaker>();
    }
}
