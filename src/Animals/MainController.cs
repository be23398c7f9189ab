/*
 * Serves as a scene singleton found on first use that holds the controller list and hands out
 * controllers by type through GetController.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals
{
    public class MainController : MonoBehaviour
    {
        static MainController _instance;
        public static MainController instance
        {
            get
            {
                // Searches the scene only while no instance is cached, then caches the first
                // MainController found.
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<MainController>();
                }
                return _instance;
            }
        }



        public List<Controller> controllers;

        public void isHaveDepandancies(string[] dependencies)
        {

        }


        /// <summary>
        /// Returns the first list entry assignable to T, subclasses included, or null when none
        /// matches; callers use the result without checking it.
        /// </summary>
        public T GetController<T>() where T : Controller
        {
            foreach (Controller controller in controllers)
            {
                if (controller is T)
                {
                    return controller as T;
                }
            }
            return null;
        }
    }

}
