/*
 * Ground tile trigger that reports the player entering and leaving it to the game controller,
 * which counts overlapping snares.
 */
using System;
using UnityEngine;

[Serializable]
public class GroundSquareController : MonoBehaviour
{
    GameController gameController;
    public virtual void Start()
    {
        // Takes the first object tagged Game, so Start throws if none exists.
        gameController = (GameController)GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController");
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            gameController.Snare(true);
        }
    }

    public virtual void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            gameController.Snare(false);
        }
    }

    public virtual void Main()
    {
    }
}
