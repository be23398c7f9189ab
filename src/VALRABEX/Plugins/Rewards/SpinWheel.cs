/*
 * Animates the fortune wheel to a preselected slot. StartSpin picks a random duration and a slot
 * from GetRandItem. A coroutine then turns this RectTransform along an animation curve while a
 * second curve drives the spin sound's pitch. When it stops, the slot is passed to
 * RewardSpinScript and the UI handler shows the prize and adds the gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    public class SpinWheel : MonoBehaviour
    {
        private bool spinning;
        private float anglePerItem;
        private int randomTime;
        private int itemNumber;

        [Header("Звук вращения")]
        public AudioSource soundWheel;

        [Header("Кривая анимации")]
        public bool useRandom;
        public AnimationCurve animationCurveSound;
        public AnimationCurve animationCurve;
        public List<AnimationCurve> animationCurves;

        [Header("Объект который вращаем")]
        RectTransform transform;

        private static SpinWheel _instance;
        public static SpinWheel instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<SpinWheel>();
                return _instance;
            }
        }

        void Start()
        {
            transform = GetComponent<RectTransform>();
            _instance = this;
            SetupWheel();
        }

        void SetupWheel()
        {
            spinning = false;
            // Both operands are integers, so the angle is truncated: 8 slots give 45 and 7 give
            // 51, while an empty list throws.
            anglePerItem = 360 / RewardSpinScript.instance.spinWheelSetup.rewardsList.Length;
        }

        public void StartSpin()
        {
            // Calls made during a spin are ignored.
            if (!spinning)
            {
                // This is the integer Range, so spinDurationMax itself is never picked.
                randomTime = Random.Range(
                 RewardSpinScript.instance.spinWheelSetup.spinDurationMin,
                 RewardSpinScript.instance.spinWheelSetup.spinDurationMax);

               

                itemNumber = RewardSpinScript.instance.spinWheelSetup.GetRandItem();
           
                // Full turns plus the slot's angle: speed 2, time 3 and slot 2 at 45 degrees give
                // 2160+90=2250 over 15 seconds.
                float maxAngle = RewardSpinScript.instance.spinWheelSetup.speed * 360 * randomTime + itemNumber * anglePerItem;

                StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
            }
        }

        IEnumerator SpinTheWheel(float time, float maxAngle)
        {
            spinning = true;

            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            // Subtracting the start angle makes the wheel end at the absolute maxAngle, wherever
            // it began.
            maxAngle = maxAngle - startAngle;

            int animationCurveNumber = Random.Range(0, animationCurves.Count);

            if (useRandom)
            {
                Debug.Log("Animation Curve №" + animationCurveNumber);
            }

            AnimationCurve animCurve = useRandom ? animationCurves[animationCurveNumber] : animationCurve;

            if (soundWheel)
            {
                soundWheel.loop = true;
                soundWheel.Play();
            }

            Vector3 tempEulerAngles = Vector3.zero;

            while (timer < time)
            {
                // The curve maps 0 to 1 progress onto a fraction of the turn, and the assignment
                // after the loop snaps to the exact target.
                float angle = maxAngle * animCurve.Evaluate(timer / time);
                tempEulerAngles.z = angle + startAngle;
                transform.eulerAngles = tempEulerAngles;
                timer += Time.deltaTime;

                if (soundWheel)
                {
                    soundWheel.pitch = animationCurveSound.Evaluate(timer / time);
                }

                yield return 0;
            }

            tempEulerAngles.z = maxAngle + startAngle;
            transform.eulerAngles = tempEulerAngles;
            spinning = false;

            if (soundWheel)
            {
                soundWheel.Stop();
            }

            RewardPlayer();
        }

        void RewardPlayer()
        {
            // Set before rewardCount is read, since rewardCount looks up this slot.
            RewardSpinScript.instance.itemNumber = itemNumber;

            Debug.Log(string.Format("Вы выйграли приз №{0}: {1}", itemNumber, RewardSpinScript.instance.rewardCount));

            // The popup is shown before the gold is added and the money label refreshed.
            RewardSpinUIHandler.Instance.SpinCompleted();

            RewardSpinUIHandler.Instance.AddMoney(RewardSpinScript.instance.rewardCount);
        }


    }
}
