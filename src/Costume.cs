/*
 * The first collision with a Player-tagged object hides this object and activates the player's
 * child of the same name.
 */
using UnityEngine;

public class Costume : MonoBehaviour
{
    private Transform costumePlace;
    private bool isPicked;
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player" && !isPicked)
        {
            isPicked = true;
            string myName = gameObject.name;
            gameObject.SetActive(false);
            Debug.Log(myName);
            // Find with a plain name searches only direct children.
            other.transform.Find(myName).gameObject.SetActive(true);
        }
    }
}
