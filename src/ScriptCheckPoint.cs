using UnityEngine;          //Import des fonctionnalités de Unity
using System.Collections;   //Permet l'utilisation de collections

/// <summary>
/// Classe pour la gestion des collisions entre des check point
/// </summary>
public class ScriptCheckPoint : MonoBehaviour                   
{
    /// <summary>
    /// Lap counting: checkpoints must be entered in order. The start line counts a lap only after
    /// the last checkpoint, NumberCheckPoint.
    /// </summary>
    public bool StartLigne;
    public int NumberCheckPoint;
    public int PointNumber;

    /// <summary>
    /// Verification si une voiture a passé le check point pour changer d'état
    /// </summary>
    /// <param name="other">Collider d'objet</param>
    void OnTriggerEnter(Collider other)
    {
        // Only the collider named "corp" counts. Its grandparent must carry Cars.
        if (other.name == "corp")
        {
            if (StartLigne)
            {
                if (other.gameObject.transform.parent.parent.GetComponent<Cars>().CurrentCheckPoint == NumberCheckPoint)
                {
                    other.gameObject.transform.parent.parent.GetComponent<Cars>().Turn++;
                    // After a lap, the car is set back to expecting checkpoint 2 next; PointNumber
                    // 1 is treated as already passed.
                    other.gameObject.transform.parent.parent.GetComponent<Cars>().CurrentCheckPoint = 1;
                }
            }
            else
            {
                // Only the next checkpoint in order advances the car, so skipping or re-entering
                // one has no effect.
                if (other.gameObject.transform.parent.parent.GetComponent<Cars>().CurrentCheckPoint + 1 == PointNumber)
                {
                    other.gameObject.transform.parent.parent.GetComponent<Cars>().CurrentCheckPoint++;
                }
            }
        }
    }
}
