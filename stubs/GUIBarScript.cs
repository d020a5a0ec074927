// Stand-in for the HUD bar asset GUIBarScript: keeps the filled share (0 to 1) that the scripts
// set; it draws nothing.
using UnityEngine;

public class GUIBarScript : MonoBehaviour
{
    public float Value;
}
