/*
 * Connects the on-screen controls to the Player's input flags and shows the score, coin and life
 * counts. Each frame it looks up the virtual d-pad by name until it exists, then sets the left and
 * right flags from it. The down, jump and fire buttons follow one pattern. Pressing sets a
 * short-lived Down flag and a held Press flag and shows the active sprite, an Invoke clears Down
 * after a fraction of a second, and Release clears Press and restores the idle sprite. It also
 * blinks a hint hand, shows or hides the fire button, and on replay reloads or advances the level.
 */
using System.Collections;
using com.ootii.Messages;
using UnityEngine;

public class HudManager : MonoBehaviour
{
    private Player playerInputController;

    public tk2dSlicedSprite spriteRight;
    public tk2dSlicedSprite spriteLeft;
    public tk2dSlicedSprite spriteJump;
    public tk2dSlicedSprite spriteFire;

    public tk2dSlicedSprite spriteDown;
    public tk2dUIItem buttonDown;

    public GameObject buttonFire;
    public GameObject hand;

    public tk2dTextMesh score;
    public tk2dTextMesh coin;
    public tk2dTextMesh life;

    private VCDPadBase dpad;
    public Camera cam;
    // Use this for initialization
    void Start()
    {
        // The Player is cached once here, and every input handler writes to this reference.
        playerInputController = GameManager.Instance.Player;
    }

    // Update is called once per frame
    void Update()
    {
        // GetInstance is retried every frame until a d-pad named "dpad" exists.
        if (dpad == null)
        {
            dpad = VCDPadBase.GetInstance("dpad");
        }
        if (dpad)
        {
            // Left takes priority when both sides read true. Up leaves the left and right flags as
            // they were on the previous frame, while Down or no input clears both.
            if (dpad.Left)
            {
                playerInputController.keyLeftDown = true;
                playerInputController.keyRightDown = false;
            }
            else if (dpad.Right)
            {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = true;
            }
            else if (dpad.Up)
            {

            }
            else if (dpad.Down)
            {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            }
            else
            {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            }
        }
    }

    // User pressed replay game
    public void OnReplayClick()
    {
        // A win moves the saved level on and resets lives before loading, so winning level 3 saves
        // 4 and loads Level4. A loss reloads the same level without changing any saved values
        // here.
        if (GameManager.Instance.IsWin)
        {
            int nextLevel = PrefManager.GetCurrentLevel() + 1;
            PrefManager.SaveCurrentLevel(nextLevel);
            PrefManager.ResetLife();
            Application.LoadLevel("Level" + nextLevel);
        }
        else
        {
            Application.LoadLevel("Level" + PrefManager.GetCurrentLevel());
        }
    }

    public void OnDownClick()
    {
        playerInputController.keyDownPress = true;
    }
    public void OnDownDown()
    {
        // OnDownAutoUp clears Down 0.1 s later, so it acts as a pulse, while Press stays set until
        // OnDownRelease.
        playerInputController.keyDownDown = true;
        playerInputController.keyDownPress = true;
        spriteDown.SetSprite("control_circle_down_act");
        Invoke("OnDownAutoUp", 0.1f);

    }
    public void OnDownUp()
    {
    }
    public void OnDownRelease()
    {
        playerInputController.keyDownPress = false;
        spriteDown.SetSprite("control_circle_down");
    }
    private void OnDownAutoUp()
    {
        playerInputController.keyDownDown = false;
    }

    public void OnUpClick()
    {
        playerInputController.keyUpPress = true;
    }
    public void OnUpDown()
    {
        playerInputController.keyUpDown = true;
        playerInputController.keyUpPress = true;
        // Up uses a 0.05 s pulse with no sprite change, and OnUpUp can clear the pulse sooner.
        Invoke("OnUpAutoUp", 0.05f);
    }
    public void OnUpUp()
    {

        playerInputController.keyUpDown = false;

    }
    public void OnUpRelease()
    {

        playerInputController.keyUpPress = false;
    }
    private void OnUpAutoUp()
    {
        playerInputController.keyUpDown = false;

    }

    public void OnCtrl1Click()
    {

    }
    public void OnCtrl1Down()
    {
        playerInputController.keyJumpDown = true;
        playerInputController.keyJumpPress = true;
        spriteJump.SetSprite("control_circle_act");

        // Jump Down is a 0.05 s pulse, and lifting the finger in OnCtrl1Up can end it earlier. If
        // the pulse has already ended, that assignment has no effect.
        Invoke("OnCtrl1AutoUp", 0.05f);
    }
    public void OnCtrl1Up()
    {
        playerInputController.keyJumpDown = false;

    }
    public void OnCtrl1Release()
    {
        playerInputController.keyJumpPress = false;
        spriteJump.SetSprite("control_circle");
    }
    private void OnCtrl1AutoUp()
    {
        playerInputController.keyJumpDown = false;

    }

    public void OnCtrl2Click()
    {
    }
    public void OnCtrl2Down()
    {
        playerInputController.keyFireDown = true;
        playerInputController.keyFirePress = true;
        spriteFire.SetSprite("control_circle_fire_active");
        Invoke("OnCtrl2AutoUp", 0.05f);
    }
    public void OnCtrl2Up()
    {

    }
    public void OnCtrl2Release()
    {
        playerInputController.keyFirePress = false;
        spriteFire.SetSprite("control_circle_fire");
    }
    private void OnCtrl2AutoUp()
    {
        playerInputController.keyFireDown = false;

    }

    public void OnPauseClick()
    {
        SoundManager.Instance.playSfx("click");
        Utils.ShowPause();
    }

    public void BlinkHand()
    {
        // The hand blinks in 5 steps, each 0.5 s apart.
        StartCoroutine(StartBlink(5));
    }

    public void ShowFireButton()
    {
        buttonFire.SetActive(true);
    }

    public void HideFireButton()
    {
        buttonFire.SetActive(false);
    }

    /// <summary>
    /// With time 5 the hand is shown, hidden, shown, hidden and shown at 0.5 s intervals, then
    /// hidden for good after 2.5 s.
    /// </summary>
    private IEnumerator StartBlink(int time)
    {
        bool isActive = true;
        while (time > 0)
        {
            yield return new WaitForSeconds(0.5f);
            hand.SetActive(isActive);
            isActive = !isActive;
            time--;
        }
        hand.SetActive(false);
        yield return null;
    }

    public void UpdateScore(int score)
    {
        // The score is shown with a label, so 120 displays as "Score 120", while coin and life
        // show only the number.
        this.score.text = "Score " + score;
    }

    public void UpdateCoin(int coin)
    {
        this.coin.text = coin.ToString();
    }

    public void UpdateLife(int life)
    {
        this.life.text = life.ToString();
    }
}
