using UnityEngine;          //Import des fonctionnalités de Unity
using System.Collections;   //Permet l'utilisation de collections
using UnityEngine.UI;       //Import des fonctions d'affichage

/// <summary>
/// Classe รณ Choice pour changer de voiture
/// </summary>
public class ChoiceCars : MonoBehaviour 
{
    public Image CarShow;               //Affichage de l'image de la voiture
    public Text CarText;                //Affichage du nom de la voiture
    public Sprite[] SpriteElem;         //Liste d'images des voiture
    public string[] TextElem;           //Liste des nom des voitures
    public int NumberElem;              //Nombre de voiture

    private NetworkSettings Script;
    private SoloSettings SoloScript;
    private int Choice;                 

    /// <summary>
    /// Bouton pour gauche, affichage de la voiture gauche dans la liste
    /// </summary>
    public void ButtonLeft()
    {
        // Wraps to NumberElem, so it is used as the last valid index. The arrays need NumberElem+1
        // entries.
        Choice--;
        if (Choice < 0)
        {
            Choice = NumberElem;
        }
        // Online mode writes to NetworkSettings, otherwise to SoloSettings. One of them is set by
        // Start.
        if (Script != null)
        {
            Script.SetCarsName(TextElem[Choice]);
        }
        else
        {
            SoloScript.SetCarsName(TextElem[Choice]);
        }
        CarShow.sprite = SpriteElem[Choice];
        CarText.text = TextElem[Choice];
    }

    /// <summary>
    /// Bouton pour droite, affichage de la voiture droite dans la liste
    /// </summary>
    public void ButtonRight()
    {
        Choice++;
        // Going past NumberElem wraps to 0, which means NumberElem itself is a valid choice.
        if (Choice > NumberElem)
        {
            Choice = 0;
        }
        if (Script != null)
        {
            Script.SetCarsName(TextElem[Choice]);
        }
        else
        {
            SoloScript.SetCarsName(TextElem[Choice]);
        }
        CarShow.sprite = SpriteElem[Choice];
        CarText.text = TextElem[Choice];
    }

    // Use this for initialization
    void Start ()       //Au début
	{
        if (GameObject.Find("NetworkSettings") == null)
        {
            SoloScript = GameObject.Find("BehaviorSolo").GetComponent<SoloSettings>();
        }
        else
        {
            Script = GameObject.Find("NetworkSettings").GetComponent<NetworkSettings>();
        }
    }


}
