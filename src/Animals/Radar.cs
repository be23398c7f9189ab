/*
 * Draws nearby NPCs and items as dots on a rotating UI radar. A coroutine started in Start
 * rebuilds the dots every updateInterval seconds until GUIController reports a restart. Each
 * refresh hides every point, then reuses the pooled radarPoints in the order the physics overlap
 * returns colliders, and colours each one by relation to the player. Objects beyond the pool size
 * get no dot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Animals {
public class Radar : MonoBehaviour {
    private Animals.Player player;
    public float radius;
    public List<RectTransform> radarPoints;
    public float updateInterval = 0.05f;
    public float scale = 2f;

    void Start() {
        StartCoroutine(cr_update_positions());
    }

    private IEnumerator cr_update_positions() {
        // Stops once a restart, next level or menu change begins, so it does not keep polling
        // controllers while the scene is being left.
        while (!Animals.MainController.instance.GetController<Animals.GUIController>().isRestarting) {
            RefreshAllNPCsInRange();
            yield return new WaitForSeconds(updateInterval);
        }

    }
    private Vector3 tmpPos;
    private int currentIndex;
    /// <summary>
    /// When there is no current player nothing is touched, so the dots from the last refresh stay
    /// visible.
    /// </summary>
    private void RefreshAllNPCsInRange() {
        player = Animals.MainController.instance.GetController<Animals.AnimalController>().currentPlayer;
        if (player != null) {
            Collider[] col = Physics.OverlapSphere(player.transform.position, radius);
            currentIndex = 0;
            // Points are cleared and currentIndex reset first, so only objects found in this pass
            // are shown.
            TurnOffAllPoints();
            foreach (Collider c in col) {
                Animals.NPC npc = c.GetComponent<Animals.NPC>();
                Animals.Item item = c.GetComponent<Animals.Item>();
                if (npc != null) {
                    if (currentIndex < radarPoints.Count) {
                        // The world offset is scaled and laid flat: x stays x, z becomes the UI y,
                        // and the point keeps its own z. An NPC 5 m along x and 3 m along z, at
                        // scale 2, lands at (10, 6).
                        tmpPos = (c.transform.position - player.transform.position) * scale;
                        radarPoints[currentIndex].localPosition = new Vector3(tmpPos.x, tmpPos.z, radarPoints[currentIndex].localPosition.z);
                        radarPoints[currentIndex].gameObject.SetActive(true);
                        Image currentImage = radarPoints[currentIndex].GetComponent<Image>();
                        // Base colour comes from the damage type: gray neutral, green ally, red
                        // enemy or aggressor. An NPC without DmgTaker keeps the point's previous
                        // colour.
                        if (npc.GetComponent<Animals.DmgTaker>()) {
                            switch (npc.GetComponent<Animals.DmgTaker>().type) {
                                case Animals.DmgTaker.Type.neutral:
                                    currentImage.color = Color.gray;
                                    break;
                                case Animals.DmgTaker.Type.ally:
                                    currentImage.color = Color.green;
                                    break;
                                case Animals.DmgTaker.Type.enemy:
                                    currentImage.color = Color.red;
                                    break;
                                case Animals.DmgTaker.Type.agressor:
                                    currentImage.color = Color.red;
                                    break;
                            }
                        }

                        // Later checks override earlier ones. Members of the player's squad or
                        // family turn green, and possible family members end cyan whatever came
                        // before.
                        if (player.GetComponent<Animals.SquadLeader>()
                        && npc.GetComponent<Animals.SquadMember>()
                        && npc.GetComponent<Animals.SquadMember>().squadLeader == player.GetComponent<Animals.SquadLeader>()) {
                            currentImage.color = Color.green;

                        }
                        if (player.GetComponent<Animals.FamilyLeader>()
                        && npc.GetComponent<Animals.FamilyMember>()
                        && npc.GetComponent<Animals.FamilyMember>().squadLeader == player.GetComponent<Animals.FamilyLeader>()) {
                            currentImage.color = Color.green;
                        }
                        if (npc.GetComponent<Animals.PossibleFamilyMember>()) {
                            currentImage.color = Color.cyan;
                        }
                        currentIndex++;
                    }
                }
                // Checked separately from NPC, so a collider carrying both components uses two
                // points.
                if (item != null) {
                    if (currentIndex < radarPoints.Count) {
                        tmpPos = (c.transform.position - player.transform.position) * scale;
                        radarPoints[currentIndex].localPosition =
                            new Vector3(tmpPos.x, tmpPos.z, radarPoints[currentIndex].localPosition.z);
                        radarPoints[currentIndex].gameObject.SetActive(true);
                        Image currentImage = radarPoints[currentIndex].GetComponent<Image>();
                        currentImage.color = Color.yellow;

                        currentIndex++;
                    }
                }
            }
            // Rotating the whole radar by the player's yaw keeps the dots turning with the
            // player's heading.
            GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, player.transform.localEulerAngles.y);
        }
    }

    public void OnClickPlus() {
        // Each click steps the scale by 0.2, e.g. 2 to 2.2, which spreads the dots further from
        // the centre.
        scale += 0.2f;
    }
    public void OnClickMinus() {
        scale -= 0.2f;
    }

    private void TurnOffAllPoints() {
        foreach (Transform radarPoint in radarPoints) {
            radarPoint.gameObject.SetActive(false);
        }
    }
}
}
