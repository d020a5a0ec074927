using UnityEngine;          //Import des fonctionnalités de Unity
using System.Collections;   //Permet l'utilisation de collections
using UnityEngine.UI;       //Import des fonctions d'affichage

/// <summary>
/// Classe ó choice pour changer de map
/// </summary>
public class ChoiceMap : MonoBehaviour
{
    public Image MapShow;               //Affichage de l'image de la map
    public Text MapText;                //Affichage du nom de la map
    public Sprite[] SpriteElemMap;      //Liste d'image pour les maps
    public string[] TextElemMap;        //Liste des nom des maps
    public int NumberElem;              //Nombre de maps

    private NetworkSettings Script;
    private SoloSettings SoloScript;
    private int Choice;     

    /// <summary>
    /// Bouton pour gauche, affichage de la map gauche dans la liste
    /// </summary>
    public void ButtonLeft()
    {
        // Same wrap rule as the car picker: indices run 0..NumberElem inclusive.
        Choice--;
        if (Choice < 0)
        {
            Choice = NumberElem;
        }
        if (Script != null)
        {
            // The map index is stored together with its name.
            Script.SetLevelName(Choice, TextElemMap[Choice]);
        }
        else
        {
            SoloScript.SetLevelName(Choice, TextElemMap[Choice]);
        }
        MapShow.sprite = SpriteElemMap[Choice];
        MapText.text= TextElemMap[Choice];
    }

    /// <summary>
    /// These buttons use SoloScript only, so they apply to the solo menu.
    /// </summary>
    public void ReturnMenu()
    {
        SoloScript.ReturnMenu();
    }

    public void ReturnCar()
    {
        SoloScript.CarMenu();
    }

    public void StartRace()
    {
        SoloScript.StartLevel(); 
    }

    /// <summary>
    /// Bouton pour droite, affichage de la map droite dans la liste
    /// </summary>
    public void ButtonRight()
    {
        Choice++;
        if(Choice > NumberElem)
        {
            Choice = 0;
        }
        if (Script != null)
        {
            Script.SetLevelName(Choice, TextElemMap[Choice]);
        }
        else
        {
            SoloScript.SetLevelName(Choice, TextElemMap[Choice]);
        }
        MapShow.sprite = SpriteElemMap[Choice];
        MapText.text= TextElemMap[Choice];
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
