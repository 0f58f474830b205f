using UnityEngine;

public class GameManager : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Escape quits the built game. Application.Quit does nothing in the editor.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
	}
}
