/*
 * Hides a pickup when Sleep is called and reactivates it sleepTime seconds later; munitions is the
 * amount ObjectManager grants.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int munitions = 10;
    public int sleepTime = 3;

    void Start()
    {
    }

    void Update()
    {

    }

    public void Sleep()
    {
        Invoke("Respawn", sleepTime);
        gameObject.SetActive(false);
    }

    void Respawn()
    {
        gameObject.SetActive(true);
    }
}
