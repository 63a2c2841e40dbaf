/*
 * Scrolls every child left at 200 units per second and wraps any child that reaches world x -200
 * back to x 1100, so the clouds loop endlessly.
 */
using UnityEngine;

//Random cloud animation
public class CloudAnimation : MonoBehaviour {
    #region Fields
    private Vector3 pos;
    #endregion

    #region Update Method
    private void Update () {
        for (int counter = 0; counter < this.transform.childCount; counter++) {
            this.transform.GetChild (counter).Translate (Vector3.left * Time.deltaTime * 200F);

            if (this.transform.GetChild (counter).position.x <= -200F) {
                pos = this.transform.GetChild (counter).position;
                pos.x = 1100F;

                this.transform.GetChild (counter).position = pos;
            }
        }
    }
    #endregion
}
