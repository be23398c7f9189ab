/*
 * Base for a bar-style stat that drains over time and calls ValueIsZero once it empties. Start
 * loads the upgrade level, keeps the Inspector maximum as defMaxValue, adds the upgrade bonus,
 * fills the value, and only then turns on the zero check and starts the drain coroutine.
 * Subclasses set what happens at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public abstract class Parameter : Upgradeble
    {
        [Header("Parameter options")]
        public GUIIndicator indicator;
        
        [HideInInspector]
        public int defMaxValue;
        
        public int maxValue;
        
        /// <summary>
        /// Stays false until Start has filled the value, so assignments made earlier cannot trigger
        /// ValueIsZero.
        /// </summary>
        private bool TimeToCheck;
        
        private int _currentValue;

        public int currentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                _currentValue = value;
                if (indicator)
                {
                    // The indicator gets the raw assigned value before the clamps below, so it can
                    // briefly show a value under zero or over the maximum.
                    indicator.barValue = (float)value / maxValue;
                }

                // On reaching zero the drain is stopped, the subclass handler runs, and the value
                // is clamped to 0.
                if (_currentValue <= 0 && TimeToCheck)
                {
                    StopCoroutine("cr_LowValue");
                    ValueIsZero();
                    _currentValue = 0;
                }
                // Upper clamp; a refill or a large gain never goes past maxValue.
                if (_currentValue > maxValue)
                {
                    _currentValue = maxValue;
                }
            }
        }

        public int interval;
        public int barDrainerVal;

        public new void Start()
        {
            base.Start();
            defMaxValue = maxValue;
            
            if (valuePerLevel.Count > 0)
            {
                maxValue = defMaxValue + statValue;
            }

            // Fills the bar while TimeToCheck is still false, so a maximum of 0 does not end the
            // run here.
            currentValue = maxValue;

            TimeToCheck = true;
            
            StartCoroutine("cr_LowValue");
        }        
        /// <summary>
        /// Started by name so that the name-based StopCoroutine calls below can stop it.
        /// </summary>
        public void OnEnable()
        {
            StartCoroutine("cr_LowValue");
        }

        public void OnDestroy()
        {
            StopCoroutine("cr_LowValue");
        }
        public void OnDisable()
        {
            StopCoroutine("cr_LowValue");
        }

        private IEnumerator cr_LowValue()
        {
            // Subtracts first, then waits. Example: 100 with drain 5 and interval 2 reaches zero
            // on the twentieth tick, 38 seconds after start.
            while (currentValue > 0)
            {
                currentValue -= barDrainerVal;
                yield return new WaitForSeconds(interval);
            }
        }

        public abstract void ValueIsZero();

    }
}
