using UnityEngine;

/// <summary>
/// Escape pauses the game by stopping time and shows the pause screen; Escape again resumes. The
/// player's death shows the death screen.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public static bool Paused = false;

    public GameObject pauseMenuUI;
    public GameObject deathScreenUI;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Paused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        Paused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        Paused = true;
    }

    public void DeathScreen()
    {
        deathScreenUI.SetActive(true);
    }
}
