/*
 * Shows a start-of-level countdown and hands control to the player when it ends. Awake finds the
 * player's InputControl. Start then runs a coroutine that steps 4, 3, 2, 1, 0 with a 1.3 second
 * wait before each step, which is about 6.5 seconds in all. At 0 it connects the joystick's start,
 * move and end events to InputControl, plays a randomly chosen go sound and hides the text, so the
 * player cannot move before the count finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Reciprocal : MonoBehaviour
{
    private InputControl inputControl;
    private int reciprocalNum;
    private Text reciprocalText;

    private void Awake()
    {
        // Done in Awake so the reference is ready before Start starts the coroutine. "FPS Main"
        // must be active, because GameObject.Find skips inactive objects.
        inputControl = GameObject.Find("FPS Main").transform.FindChild("FPS Player").GetComponent<InputControl>();
    }

    private void Start()
    {
        reciprocalText = transform.FindChild("Text").GetComponent<Text>();
        reciprocalNum = 4;
        StartCoroutine(Countdown());
    }

    private IEnumerator Countdown()
    {
        while (reciprocalNum >= 0)
        {
            yield return new WaitForSeconds(1.3f);
            if (reciprocalNum == 4)
            {
                reciprocalText.text = reciprocalNum.ToString();
                SoundsManager.Instance.PlayAudioEffect("Ghost_Count_4");
            }
            else if (reciprocalNum == 3)
            {
                reciprocalText.text = reciprocalNum.ToString();
                SoundsManager.Instance.PlayAudioEffect("Ghost_Count_3");
            }
            else if (reciprocalNum == 2)
            {
                reciprocalText.text = reciprocalNum.ToString();
                SoundsManager.Instance.PlayAudioEffect("Ghost_Count_2");
            }
            else if (reciprocalNum == 1)
            {
                reciprocalText.text = reciprocalNum.ToString();
                SoundsManager.Instance.PlayAudioEffect("Ghost_Count_1");
            }
            else if (reciprocalNum < 1)
            {
                reciprocalText.text = reciprocalNum.ToString();
                SoundsManager.Instance.PlayAudioEffect("Ghost_Count_1");
                ControllerPanel._Instance.Joystick.onMoveStart.AddListener(inputControl.OnMoveDown);
                ControllerPanel._Instance.Joystick.onMove.AddListener(inputControl.OnMove);
                ControllerPanel._Instance.Joystick.onMoveEnd.AddListener(inputControl.OnMoveUp);
                // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1
                // and each go sound has an even chance.
                var go = Random.Range(0, 2);
                if (go == 0)
                    SoundsManager.Instance.PlayAudioEffect("go");
                else
                    SoundsManager.Instance.PlayAudioEffect("go2");
                reciprocalText.gameObject.SetActive(false);
            }
            reciprocalNum--;
        }
    }

    private void Update()
    {
    }
}
