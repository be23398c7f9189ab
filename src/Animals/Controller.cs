/*
 * Base for controllers that MainController finds by type; Init caches the MainController instance
 * in a private field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals
{
    public class Controller : MonoBehaviour
    {
        public List<string> dependencies;

        MainController master;
        public virtual void Init()
        {
            master = MainController.instance;
        }
    }

}
