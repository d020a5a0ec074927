using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
	public GameObject MenuPause;

	public SettingsMenu()
	{

	}

	public void Resume()
	{
		MenuPause.SetActive(false);
	}

	/// <summary>
	/// Disconnect and drop the persisted settings object, online or solo, so the menu starts
	/// without it.
	/// </summary>
	public void ReturnMenu()
	{
		PhotonNetwork.Disconnect();
		Application.LoadLevel("MenuGame");
		if (GameObject.Find("NetworkSettings") != null)
			Destroy(GameObject.Find("NetworkSettings"));
		else
			Destroy(GameObject.Find("BehaviorSolo"));
	}

	public void LeaveGame()
	{
		Application.Quit();
	}


	void Update () {
		// Each Cancel press flips the pause panel between shown and hidden.
		if(Input.GetButtonDown("Cancel"))
		{
			if (MenuPause.activeSelf)
				MenuPause.SetActive(false);
			else
				MenuPause.SetActive(true);
		}
	}
}
