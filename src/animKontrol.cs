/*
 * Drives menu animations through the GUIAnimator system. Start sets its global speed to 1.05 and
 * turns off automatic animation, so panels move only when one of the public methods calls MoveIn
 * on every GEAnim in its group.
 */
using UnityEngine;
using GUIAnimator;

public class animKontrol : MonoBehaviour
{
    public GEAnim[] anaMenu;
    public GEAnim[] bolgeSecme;
    public GEAnim[] levelMenu;
    public GEAnim[] challengeMenu;
    public GEAnim[] ortakMenu;
    public GEAnim ayarlarOBJ;

    void Start()
    {
        GUIAnimSystem.Instance.m_GUISpeed = 1.05f;
        GUIAnimSystem.Instance.m_AutoAnimation = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void anaMenuMoveIN()
    {
        // An empty group makes the call do nothing.
        for (int i = 0; i < anaMenu.Length; i++)
        {
            anaMenu[i].MoveIn();
        }
    }

    public void bolgeSecmeMoveIN()
    {
        for (int i = 0; i < bolgeSecme.Length; i++)
        {
            bolgeSecme[i].MoveIn();
        }
    }

    public void levelMenuMoveIN()
    {
        for (int i = 0; i < levelMenu.Length; i++)
        {
            levelMenu[i].MoveIn();
        }
    }

    public void challengeMenuMoveIN()
    {
        for (int i = 0; i < challengeMenu.Length; i++)
        {
            challengeMenu[i].MoveIn();
        }
    }

    public void ortakMenuMenuMoveIN()
    {
        for (int i = 0; i < ortakMenu.Length; i++)
        {
            ortakMenu[i].MoveIn();
        }
    }

    public void ayarlarCalis()
    {
        ayarlarOBJ.MoveIn();
    }
}
