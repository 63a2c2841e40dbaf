/*
 * Plays GUI Animator move-in animations for groups of in-game panels on demand. Start sets the
 * shared animation speed to 1.05 and turns automatic animation off, so no panel moves in until one
 * of the public methods is called. Each method runs MoveIn on the GEAnim elements it owns, looping
 * over the whole array where there is one.
 */
using UnityEngine;
using GUIAnimator;

public class AnimKontrolOyun : MonoBehaviour {
    public GEAnim[] oyunIcı;
    public GEAnim[] bitisMenuLevel;
    public GEAnim[] bitisMenuSonsuz;
    public GEAnim[] PauseMenu;
    public GEAnim[] basariliPanel;
    public GEAnim ayarlarOBJ;
    public GEAnim dokunma;
	// Use this for initialization
	void Start () {
        GUIAnimSystem.Instance.m_GUISpeed = 1.05f;
        GUIAnimSystem.Instance.m_AutoAnimation = false;
    }

    public void oyunIcıMoveIN()
    {
        for (int i = 0; i < oyunIcı.Length; i++)
        {
            oyunIcı[i].MoveIn();
        }
    }

    public void bitisMenuLevelMoveIN()
    {
        for (int i = 0; i < bitisMenuLevel.Length; i++)
        {
            bitisMenuLevel[i].MoveIn();
        }
    }
    public void bitisMenuSonsuzMoveIN()
    {
        for (int i = 0; i < bitisMenuSonsuz.Length; i++)
        {
            bitisMenuSonsuz[i].MoveIn();
        }
    }
    public void PauseMenuMoveIN()
    {
        for (int i = 0; i < PauseMenu.Length; i++)
        {
            PauseMenu[i].MoveIn();
        }
    }

    public void ayarlarCalis()
    {
        ayarlarOBJ.MoveIn();
        
    }

    public void basariliCalis()
    {
        // Needs at least two entries in basariliPanel; entries after the second are never animated
        // here.
        basariliPanel[0].MoveIn();
        basariliPanel[1].MoveIn();
    }
    public void dokunmaCalis()
    {
        dokunma.MoveIn();
    }
}
