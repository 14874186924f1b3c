/*
 * Keeps the leaf and socket counters, draws the leaf count as digit sprites and ends the game when
 * either counter reaches zero. Placement code lowers or raises both counters and then calls
 * setLeaves, which redraws the digits and checks for game over. When the game is over,
 * triggerGameOver turns roots, filaments and the plant brown and shows only the new-game prompt. A
 * click on this object in that state reloads scene 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeavesScript : MonoBehaviour
{
    public int leaves;
    public int sockets;
    public Sprite brownSprite;
    public GameObject GreenPlant;
    public GameObject BrownPlant;
    public List<SpriteRenderer> one;
    public List<SpriteRenderer> ten;
    public List<SpriteRenderer> hundred;
    public Blink newGameBlink;

    /// <summary>
    /// Each list shows as many sprites as its decimal digit, so 137 shows 7 ones, 3 tens and 1
    /// hundred. A negative count gives negative digits, which hides every sprite.
    /// </summary>
    public void setLeaves(int leaves)
    {
        this.leaves = leaves;
        for (int count = 0, val = this.leaves % 10; count < one.Count; count++)
        {
            one[count].gameObject.SetActive(count < val);
        }
        for (int count = 0, val = this.leaves / 10 % 10; count < ten.Count; count++)
        {
            ten[count].gameObject.SetActive(count < val);
        }
        for (int count = 0, val = this.leaves / 100 % 10; count < hundred.Count; count++)
        {
            hundred[count].gameObject.SetActive(count < val);
        }
        if (this.leaves <= 0 || sockets <= 0)
        {
            triggerGameOver();
        }
    }

    public void triggerGameOver()
    {
        RootScript[] roots = GameObject.FindObjectsOfType<RootScript>();
        for (int i = 0; i < roots.Length; i++)
        {
            RootScript rs = roots[i];
            if (rs != null && rs.endings != null)
            {
                // Roots that set ignoreGameOver keep their current ending sprites.
                rs.endings.ForEach(sr =>
                {
                    if (sr == null) return;
                    if (rs.ignoreGameOver) return;
                    sr.sprite = rs.brownSprite;
                });
            }
        }
        RootFilamentScript[] filaments = GameObject.FindObjectsOfType<RootFilamentScript>();
        foreach (RootFilamentScript rfs in filaments)
        {
            rfs.thisRoot.spriteShape = rfs.brown;
        }
        GreenPlant.SetActive(false);
        BrownPlant.SetActive(true);
        // The search only finds active blinks, and it runs before newGameBlink is switched on, so
        // the prompt is not hidden straight away.
        Blink[] blinks = GameObject.FindObjectsOfType<Blink>();
        foreach (Blink blink in blinks)
        {
            blink.gameObject.SetActive(false);
        }
        newGameBlink.gameObject.SetActive(true);
    }

    private void OnMouseDown()
    {
        if (leaves <= 0 || sockets <= 0)
        {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Brings the display and the game-over check in line with the leaves value set in the
    /// inspector.
    /// </summary>
    void Start()
    {
        setLeaves(leaves);
    }
}
