/*
 * A popup with three game-mode choices. Each choice starts the matching new game on the main menu
 * controller, then hides the view.
 */
using UnityEngine;

public class SelectGameModePopup : MonoBehaviour
{
	[SerializeField] private MainMenuController _MainMenu;
	[SerializeField] private GameObject _View;

	public void Open()
	{
		_View.SetActive(true);
	}
	
	public void Close()
	{
		_View.SetActive(false);
	}

	public void PlayTutorial()
	{
		_MainMenu.newGameTutorial();
		Close();
	}

	public void PlayScenario()
	{
		_MainMenu.newGameScenario();
		Close();
	}

	public void PlayArchitect()
	{
		_MainMenu.newGameArchitect();
		Close();
	}
}
