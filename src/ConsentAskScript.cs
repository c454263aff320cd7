/*
 * Stores the player's consent answer in PlayerPrefs as "true" or "false", then loads the MainMenu
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConsentAskScript : MonoBehaviour
{
    [SerializeField] GameObject AcceptPanel;

    private void Start()
    {

        // A stored answer of either value skips the question on later launches.
        if (PlayerPrefs.HasKey("GDPR_CONSENT"))
            UserChoosed();
    }

    public void OnCLickYes()
    {
        PlayerPrefs.SetString("GDPR_CONSENT", "true");
        UserChoosed();
    }

    public void OnCLickNo()
    {
        PlayerPrefs.SetString("GDPR_CONSENT", "false");
        UserChoosed();
    }

    public void OnClickPrivacyPolicy()
    {
        Application.OpenURL("https://privacy.example/about/");
    }

    void UserChoosed()
    {

        SceneManager.LoadScene("MainMenu");
    }
}
