/*
 * Quits on ClickResult(0), which is Answer.Yes; any other value just hides this dialog.
 */
using UnityEngine;

//Closes the application
public class ExitGame : MonoBehaviour {
    public enum Answer { Yes, No }

    public void ClickResult(int answer) {
        if (answer == (int)Answer.Yes) {
            Application.Quit();
        } else {
            this.gameObject.SetActive(false);
        }
    }
}
