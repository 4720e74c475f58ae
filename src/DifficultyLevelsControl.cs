/*
 * Routes show and hide calls to three DifficultyLevel cards. It deactivates all three whenever
 * this component is disabled, so none is still open when it is enabled again.
 */
using UnityEngine;

public class DifficultyLevelsControl : MonoBehaviour
{
    [SerializeField] private DifficultyLevel heaven;
    [SerializeField] private DifficultyLevel hell;
    [SerializeField] private DifficultyLevel inferno;

    public void ShowHeaven()
    {
        heaven.Show();
    }

    public void HideHeaven()
    {
        heaven.Hide();
    }

    public void ShowHell()
    {
        hell.Show();
    }
    public void HideHell()
    {
        hell.Hide();

    }

    public void ShowInferno()
    {
        inferno.Show();
    }
    public void HideInferno()
    {
        inferno.Hide();
    }

    private void OnDisable()
    {
        // Deactivates the objects directly, which is the same effect Hide has.
        heaven.gameObject.SetActive(false);
        hell.gameObject.SetActive(false);
        inferno.gameObject.SetActive(false);
    }
}
