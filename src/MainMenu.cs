/*
 * Loads the next scene in build order or exits the application, for menu buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame(){
        //next scene in the build index
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame(){
        Debug.Log("Quit");
        // Application.Quit is ignored inside the editor.
        Application.Quit();
    }

    
}
