/*
 * Drives a Rigidbody creature: callers push it with Move, turn it with Rotate or RotateToTarget,
 * launch it with Jump and halt it with Stop, while coroutines apply the physics steps and timers.
 * Move, Rotate and Jump do nothing while an attached PunchTarget reports isPunched, and isGround
 * clears that flag once the target allows landing. A jump shares currentJumpCD between two
 * coroutines: one counts it down in 0.25 second steps, the other keeps pushing until it falls to
 * half. Animator booleans stay exclusive because all are reset before one is set, and the walking
 * loop sound plays only for a Player.
 */
using System.Collections;
using UnityEngine;

namespace Animals
{
    [RequireComponent(typeof(Rigidbody))]
    public class Entity : MonoBehaviour
    {
        public Animator animator;

        [Header("Movement")]
        public float rotationSpeed;
        public float movementForce;
        public float jumpSpeed;
        public LayerMask groundLayer;
        /// <summary>
        /// Length of the downward ray cast by isGround; OnDrawGizmos draws it in green.
        /// </summary>
        public float raycastLength;

        public Rigidbody rb;

        Vector3 rotation;
        Vector3 xRotation;

        private bool isJumping;
        /// <summary>
        /// Cleared while a cr_move step is pending, so Move starts at most one movement coroutine
        /// at a time.
        /// </summary>
        private bool canMove;
        /// <summary>
        /// Holds the last direction passed to Move, not a position; zero marks the entity as idle.
        /// </summary>
        private Vector3 lastPosition;

        RaycastHit hit;

        public float jumpCD;
        /// <summary>
        /// Remaining jump cooldown in seconds; Jump needs it to be exactly zero.
        /// </summary>
        public float currentJumpCD;

        void Awake()
        {
            rb = GetComponent<Rigidbody>();
            canMove = true;
        }

        public void RotateToTarget(Transform target)
        {
            var targetDir = target.position - transform.position;
            // Flattening y keeps the turn on the horizontal plane.
            targetDir.y = 0;
            var lookRot = Quaternion.LookRotation(targetDir);
            // Slerp by deltaTime times rotationSpeed covers a fraction of the remaining angle per
            // call, so repeated calls ease in; with rotationSpeed 5 and a 0.02 s frame that is
            // 10%.
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * rotationSpeed);
        }

        public void Move(Vector3 dir)
        {
            if (GetComponent<PunchTarget>() == null || GetComponent<PunchTarget>() != null && !GetComponent<PunchTarget>().isPunched)
            {
                NPC npc = GetComponent<NPC>();
                Player player = GetComponent<Player>();
                SoundController sc = MainController.instance.GetController<SoundController>();

                // Starts the looped walking sound only on the change from idle to a nonzero
                // direction, and only for a Player.
                if (lastPosition.Equals(Vector3.zero) && !dir.Equals(Vector3.zero) && player)
                {
                    sc.PlayMonoSoundForNPC(player.animalType, SoundController.npsSoundType.walking, true);
                }

                if (canMove)
                {
                    StartCoroutine(cr_move(dir));
                }
                // Recorded even when canMove skipped the step, so the idle test sees the latest
                // request.
                lastPosition = dir;
            }
        }

        public void Rotate(float speed)
        {
            if (GetComponent<PunchTarget>() == null || GetComponent<PunchTarget>() != null && !GetComponent<PunchTarget>().isPunched)
            {
                rotation = gameObject.transform.eulerAngles;
                // speed is added to the yaw in degrees per call, not scaled by frame time.
                rotation.y += speed;
                gameObject.transform.eulerAngles = rotation;
            }
        }

        public void Stop()
        {
            // Stop does nothing in the air, so a jump keeps its momentum.
            if (isGround()) {
                if (rb != null)
                {
                    // Switching isKinematic on and back off is used to halt the body's current
                    // motion.
                    rb.isKinematic = true;
                    rb.isKinematic = false;
                }

                ResetAnimation();

                NPC npc = GetComponent<NPC>();
                Player player = GetComponent<Player>();
                SoundController sc = MainController.instance.GetController<SoundController>();
                if (player) {
                    sc.StopLoopedSound(player.animalType, SoundController.npsSoundType.walking);
                }
                // Marks the entity idle so the next nonzero Move restarts the walking sound.
                lastPosition = Vector3.zero;
            }
        }

        public bool Jump(Vector3 dir)
        {
            if (GetComponent<PunchTarget>() == null || GetComponent<PunchTarget>() != null && !GetComponent<PunchTarget>().isPunched)
            {
                // Exact comparison works because cr_Jump_CD sets the value to 0 when it finishes.
                if (currentJumpCD == 0 && isGround())
                {
                    isJumping = true;
                    currentJumpCD = jumpCD;

                    StartCoroutine(cr_Jump_Force(dir));
                    StartCoroutine(cr_Jump_CD());
                    return true;
                }
            }

            return false;
        }

        public bool isGround() {
            // Besides testing, this clears isJumping and may clear the PunchTarget's isPunched
            // flag, so each call has side effects.
            isJumping = false;
            if (GetComponent<PunchTarget>() && GetComponent<PunchTarget>().isPunched && GetComponent<PunchTarget>().isCanGroud) {
                GetComponent<PunchTarget>().isPunched = false;
            }
            return Physics.Raycast(transform.position, new Vector3(0, -1, 0), raycastLength, groundLayer);
        }


        #region Private Methods

        IEnumerator cr_Jump_Force(Vector3 dir)
        {
            // Pushes every 0.05 s while the cooldown is above half; with jumpCD 1 the countdown
            // reaches 0.5 after 0.5 s, giving roughly ten upward impulses plus the dir force.
            while (currentJumpCD > jumpCD / 2) {
                if (rb != null)
                {
                    rb.AddForce(Vector3.up * jumpSpeed, ForceMode.Impulse);
                    rb.AddForce(dir);
                }
                ResetAnimation();
                yield return new WaitForSeconds(0.05f);
            }
        }

        IEnumerator cr_Jump_CD() {
            while (currentJumpCD > 0)
            {
                yield return new WaitForSeconds(0.25f);
                currentJumpCD -= 0.25f;
            }
            // A jumpCD that is not a multiple of 0.25 ends the loop below zero; this sets it back
            // to exactly zero for Jump's test.
            currentJumpCD = 0;
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, transform.position + Vector3.down * raycastLength);
        }

        IEnumerator cr_move(Vector3 dir)
        {

            if (rb != null)
            {
                canMove = false;
                // Moves dir times movementForce per second of physics time, so dir's length scales
                // speed; length 1, force 5 and fixedDeltaTime 0.02 move 0.1 units.
                rb.MovePosition(this.transform.position + dir * movementForce * Time.fixedDeltaTime);
                if (animator != null)
                {
                    animator.SetFloat("speed", movementForce);
                    SetAnimation("isWalking");
                }

                xRotation = transform.localEulerAngles;
                transform.localEulerAngles = xRotation;

                // The short wait resumes on a later frame at the earliest, so Move steps about
                // once per frame.
                yield return new WaitForSeconds(0.001f);
                canMove = true;
            }
        }

        #region Animation

        /// <summary>
        /// Clearing first leaves only the requested boolean true.
        /// </summary>
        public void SetAnimation(string animationName)
        {
            ResetAnimation();
            if (animator != null)
            {
                animator.SetBool(animationName, true);
            }
        }

        public void ResetAnimation()
        {
            if (animator != null)
            {
                animator.SetBool("isAttack", false);
                animator.SetBool("isWalking", false);
                animator.SetBool("isEat", false);
                animator.SetFloat("speed", 0);
            }
        }

        /// <summary>
        /// The attack flag lasts one second; cr_ResetAttack then clears every flag, including any
        /// walking set meanwhile.
        /// </summary>
        public void Attack()
        {
            SetAnimation("isAttack");
            StartCoroutine(cr_ResetAttack());
        }

        #endregion

        IEnumerator cr_ResetAttack()
        {
            yield return new WaitForSeconds(1f);
            ResetAnimation();
        }

        #endregion

    }
} 
