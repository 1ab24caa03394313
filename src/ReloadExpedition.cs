/*
 * Pressing F2 reloads, by name, the scene that was active at Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadExpedition : MonoBehaviour {
    Scene currentScene;

    private void Awake() {
        currentScene = SceneManager.GetActiveScene();
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.F2)) {
            SceneManager.LoadScene(currentScene.name);
        }

    }
}
