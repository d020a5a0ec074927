using UnityEngine;      //Import des fonctionnalités de Unity
using System.Collections;   //Permet l'utilisation de collections

/// <summary>
/// Classe principal du menu principal
/// </summary>
public class MenuGameScript : MonoBehaviour 
{
    /// <summary>
    /// Load la scene solo
    /// </summary>
    public void LoadSoloScene()
    {
        Application.LoadLevel("MenuCarSelectionSolo");
    }

    /// <summary>
    /// Load la scene multi
    /// </summary>
    public void LoadMultiScene()
    {
        Application.LoadLevel("MenuCarSelection");
    }

    /// <summary>
    /// Fermeture du jeux
    /// </summary>
    public void LeaveGame()
    {
        Application.Quit();
    }
}
